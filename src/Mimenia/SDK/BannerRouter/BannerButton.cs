using UnityEngine;
using Mimenia.SDK.Networking;

namespace Mimenia.SDK.BannerRouter {
    /// <summary>
    /// One banner of a BannerRouterWindow; a tap reports the click and opens the banner's link.
    /// </summary>
    public class BannerButton : MonoBehaviour
    {
        public UITexture texture;
        LoadedFile file;

        public void init(LoadedFile pFile) {
            file = pFile;
            texture.mainTexture = file.asTexture;
            gameObject.SetActive(true);
        }

        void OnClick() {
            BannerRouter.click(file);
        }
    }
}
