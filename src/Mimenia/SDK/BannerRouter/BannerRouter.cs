/*
 * Keeps a list of banner pictures in step with a server and reports player events to it. One
 * surviving instance restores its saved file list from PlayerPrefs and queues a first-run or login
 * event, which is sent after a delay. The server's reply to that delayed send is a tab-separated
 * table that becomes the new config text. Each row of the table becomes a picture entry downloaded
 * through the FileLoader, and stale entries are removed. Newly loaded pictures are added to the
 * banner list, announced through Updated and saved back to PlayerPrefs, while click and disable
 * events are sent at once.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Mimenia.SDK.Networking;
using Prime31;
using System.Linq;
using System.Text;
using System.IO;


namespace Mimenia.SDK.BannerRouter {

	public class BannerRouter : MonoBehaviour {

		/// <summary>
		/// Set by the first Awake; the static members SetEvent, send and banners reach the router's
		/// state through it, so an instance has to exist before they are called.
		/// </summary>
		public static BannerRouter instance;
		FileLoader files;
		Mimenia.SDK.Networking.LoadedFile config;

        /// <summary>
        /// Built in Awake as config URL + platform + "/" + bundle identifier + "/". It is the
        /// endpoint for events and also the base for relative download URLs.
        /// </summary>
        static string serverAddress = String.Empty;

        /// <summary>
        /// Pending events, with one value per event kind; a later SetEvent of the same kind
        /// overwrites the earlier value.
        /// </summary>
        static Dictionary<RouterEvent, string> _events = new Dictionary<RouterEvent, string>();
        

		/// <summary>
		/// Later copies destroy themselves, so only the first router survives scene loads and owns
		/// the static state.
		/// </summary>
		void Awake() {
			if (instance == null) {
				DontDestroyOnLoad(gameObject);
				instance = this;
                serverAddress = BannerRouterConfig.serverURL + Game.platform + "/" + CurrentBundle.identifier + "/";
				files = new FileLoader ("twist", this, serverAddress);
			} else
				Destroy (gameObject);
		}

        /// <summary>
        /// Raised with true when CheckChangesWhenLoaded adds at least one banner.
        /// </summary>
        public static Action<bool> Updated;
        List<LoadedFile> _banners = new List<LoadedFile>();

        /// <summary>
        /// Set by Deserialize to true when PlayerPrefs held no saved list; Start uses it to choose
        /// between the FIRST and LOGIN events.
        /// </summary>
        bool isFirstLoad = true;

        void Start()
        {            
            // Restoring first lets getFile find the saved config entry instead of adding a second
            // one.
            Deserialize();
            config = files.getFile("config", FileType.SETTINGS);
            if (isFirstLoad) {
                SetEvent(RouterEvent.FIRST);
            }else {
                SetEvent(RouterEvent.LOGIN);
            }
        }

        void OnDisable()
        {
            // NONE cancels the pending delayed send and sends anything still queued right away.
            SetEvent(RouterEvent.NONE);
        }

        /// <summary>
        /// Turns one config row into a picture entry by matching cells to header names, trimmed and
        /// case-insensitive. A row whose cell count differs from the header is dropped, and it is
        /// logged only when some cell is non-empty, so blank lines pass silently. For headers
        /// name/checksum/link/art and a row Sale/ab12/&lt;link&gt;/&lt;art&gt;, the entry is named
        /// ab12 and described as Sale.
        /// </summary>
        void prepareFiled(string[] columns, string[] data) {
            string name = String.Empty, checksum = String.Empty, link = String.Empty, art = String.Empty;
            if (columns != null && data != null && columns.Length == data.Length)
            {
                for (int i = 0; i < columns.Length; i++)
                {
                    switch (columns[i].Trim().ToLower()) {
                        case "name":
                            name = data[i].Trim();
                            break;
                        case "checksum":
                            checksum = data[i].Trim();
                            break;
                        case "link":
                             link = data[i].Trim();
                             break;
                        case "art":
                            art = data[i].Trim();
                        break;

                        default:
                            Debug.LogError("unknown column name [" + columns[i].Trim().ToLower() + "]");
                            break;
                    }
                }
            }else {
                if (data != null && data.Length > 0) {
                    string row = string.Empty;
                    bool have = false;

                    foreach (string s in data) {
                          row += s +"|";
                        if (!string.IsNullOrEmpty(s))
                            have = true;
                    }
                    if (have)
                    Debug.LogError("error parcing " + row);
                }
                return;
            }
            
            if (string.IsNullOrEmpty(name)) {
                Debug.LogError("empty name");
                return;
            }

            if (string.IsNullOrEmpty(checksum)) {
                Debug.LogError("empty checksum for "+name);
                return;
            }

            // The checksum becomes the entry's file name on disk, so path characters and the dot
            // names are rejected.
            if (checksum.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || checksum == "." || checksum == "..") {
                Debug.LogError("invalid checksum for " + name);
                return;
            }

            if (string.IsNullOrEmpty(link))
            {
                Debug.LogError("empty link for " + name);
                return;
            }

            if (string.IsNullOrEmpty(art))
            {
                Debug.LogError("empty art for " + name);
                return;
            }

            var file = files.getFile(checksum, FileType.PICTURE);
            
            // A new entry, or one whose checksum changed, loses its cached file and gets the art
            // URL so it is downloaded again. A matching checksum keeps the cached picture.
            if (file.check != checksum) {
                file.Clear();
                file.url = art;
            }
            
            file.name = checksum;
            file.link = link;
            file.check = checksum;
            file.description = name;

            // Marks the entry so it survives the DelNonActual sweep that follows the parse.
            file.fileActual = true;
        }

        /// <summary>
        /// First marks every entry stale and takes the first line as the header. Each later line
        /// then refreshes or creates an entry, and entries that no row marked are cleared and
        /// removed. Missing files are downloaded with CheckChangesWhenLoaded as the progress
        /// callback, and the direct call publishes pictures already loaded.
        /// </summary>
        void WhenConfigFileLoaded ()
        {  
            files.Actualize(false);

            string[] rows = config.asString.Split('\n');
            string[] columns = null;

            foreach (string s in rows) {
                string[] data = s.Split('\t');

                if (columns == null) {
                    columns = data;
                    continue;
                }
                
                prepareFiled(columns, data);
            }
            
            files.DelNonActual();
            files.UpdateFiles(CheckChangesWhenLoaded);
            CheckChangesWhenLoaded(false);
        }

        /// <summary>
        /// Appends every loaded picture not yet listed, since entries are only ever appended here,
        /// and saves the file list on each call.
        /// </summary>
        void CheckChangesWhenLoaded(bool isFinished)
        {
            bool changed = false;
            foreach (LoadedFile file in files.files)
            {
                if (file.type == FileType.PICTURE && file.loaded && !_banners.Contains(file)) {
                    _banners.Add(file);
                    changed = true;
                }                
            }

            if (changed && Updated != null)
                Updated(true);

            Serialize();
        }

        /// <summary>
        /// Stores {"list": &lt;text&gt;} under the twist key. The file list is already JSON text,
        /// so it is nested as a string and decoded twice on load.
        /// </summary>
        void Serialize() {            
            JsonObject data = new JsonObject ();
            data ["list"] = files.Serialize ();                                   
            PlayerPrefs.SetString ("twist", Json.encode (data));
        }
        
        void Deserialize() {
            
            string data = (!PlayerPrefs.HasKey ("twist")) ? string.Empty : PlayerPrefs.GetString("twist");
            isFirstLoad = string.IsNullOrEmpty(data);

            if (!string.IsNullOrEmpty (data)) {
                JsonObject json = Json.decode(data) as JsonObject;
                if (json != null && json.ContainsKey ("list")) {
                    files.Deserialize (json["list"].ToString());
                }
            }
        }


        /// <summary>
        /// The one delayed send in flight, shared by every SetEvent call; it is null when none is
        /// pending.
        /// </summary>
        static Coroutine _coroutine;

        /// <summary>
        /// Each call first cancels the pending delayed send. NONE sends the queue at once if it
        /// holds anything, and CLICK adds its value and sends at once. Any other event is queued
        /// with a send scheduled ten seconds later, so events raised within ten seconds of each
        /// other go out in one request. Immediate sends do not read the reply and empty the queue
        /// without waiting.
        /// </summary>
        public static void SetEvent(RouterEvent pEvent, string pValue = "") {
            Debug.Log(" ------- "+pEvent.ToString());            

            if (_coroutine != null) {
                instance.StopCoroutine(_coroutine);
                _coroutine = null;
            }

            if (pEvent == RouterEvent.NONE) {
                if (_events.Count > 0)
                {
                    makeRequest();
                    _events.Clear();
                }
            }else if (pEvent == RouterEvent.CLICK) {
                _events[pEvent] = pValue;
                makeRequest();
                _events.Clear();
            }else {
                _events[pEvent] = pValue;
                _coroutine = instance.StartCoroutine(send(10f));
            }
        }

        /// <summary>
        /// Joins queued events as &lt;numeric value&gt;|&lt;value&gt;^; for example, an event with
        /// underlying value 3 and value ab12 gives 3|ab12^.
        /// </summary>
        static string StringEvents {

            get {
                string events = string.Empty;
                foreach (KeyValuePair<RouterEvent, string> pair in _events) {
                    events += ((byte)pair.Key).ToString() + "|" + pair.Value + "^";
                }
                
                return events;
            }
        }

        /// <summary>
        /// Posts the device id, the encoded events, the current language and the app version to
        /// serverAddress. The request starts when constructed and is returned without being
        /// awaited.
        /// </summary>
        static WWW makeRequest() {
            WWWForm form = new WWWForm();
            form.AddField("udid", SystemInfo.deviceUniqueIdentifier);
            form.AddField("event", StringEvents);
            form.AddField("lang", Language.curLang.ToLower());
            form.AddField("ver", CurrentBundle.version.ToString());
            
            return new WWW(serverAddress, form);
        }
        
        /// <summary>
        /// Waits, sends the queue and clears it on success; on error the events stay queued for the
        /// next send. A reply longer than five characters is taken as the new config table, and
        /// assigning asString writes it to disk before it is parsed.
        /// </summary>
        static IEnumerator send(float waitTime) {
            if (waitTime > 0) {
                yield return new WaitForSeconds(waitTime);
            }
            
            WWW www = makeRequest();
            yield return www;
            
            while (!www.isDone && string.IsNullOrEmpty(www.error)) {
                yield return null;
            }
            
            if (string.IsNullOrEmpty(www.error))
            {
                _events.Clear();
                if (!string.IsNullOrEmpty(www.text) && www.text.Length > 5)
                {
                    instance.config.asString = www.text;
                    instance.WhenConfigFileLoaded();
                }
            }
            _coroutine = null;
        }               

        
      
        /// <summary>
        /// Rescans the loader when nothing is listed yet, then returns the live list, which later
        /// scans keep appending to.
        /// </summary>
        public static List<LoadedFile> banners { 
            get {
                if (instance._banners.Count < 1)
                    instance.CheckChangesWhenLoaded(true);
                return instance._banners; 
            } 
        }

        /// <summary>
        /// Reports the click with the banner's checksum before opening its link.
        /// </summary>
        public static void click(LoadedFile pFile) {
            SetEvent(RouterEvent.CLICK, pFile.check);
            Application.OpenURL(pFile.link);
        }


	}
}
