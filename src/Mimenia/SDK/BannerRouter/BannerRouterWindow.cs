/*
 * Fills a fixed set of banner buttons from the router's banner list. It refreshes on enable and on
 * every Updated event while enabled, hiding all buttons before reassigning them.
 */
using UnityEngine;
using Mimenia.SDK.BannerRouter;
using System.Collections.Generic;
using Mimenia.SDK.Networking;

namespace Mimenia.SDK.BannerRouter {
    public class BannerRouterWindow : MonoBehaviour
    {
        public BannerButton[] buttons;
        List<LoadedFile> banners;


        public  void UpdateBanners(bool hasNew) {
            foreach (BannerButton b in buttons) {
                b.gameObject.SetActive(false);
            }
            
            banners = BannerRouter.banners;
            int j = 0;
            int i = 0;
            // Pairs buttons and banners in order; with 3 buttons and 5 banners, only the first 3
            // banners are shown and no button stays hidden.
            while (i < buttons.Length && j < banners.Count) {
                buttons[i++].init(banners[j++]);
            }
        }


        void OnEnable() {
            BannerRouter.Updated += UpdateBanners;
            UpdateBanners(true);
        }

        void OnDisable()
        {
            BannerRouter.Updated -= UpdateBanners;
        }
    }
    
}
