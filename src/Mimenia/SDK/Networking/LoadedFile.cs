/*
 * Caches files fetched over HTTP on local storage and keeps their metadata as JSON. LoadedFile
 * holds one file's metadata and lazily reads its text or PNG picture from a path built from its
 * folder, name and type; assigning content writes it back to disk. FileLoader owns a list of these
 * under the app's persistent data folder and finds or creates entries by name and type. It
 * downloads unloaded entries one after another, re-queues failures in later rounds, and supports
 * mark-and-sweep removal. ServerConfig supplies the timeouts those downloads use.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;
using Prime31;
using System.IO;


namespace Mimenia.SDK.Networking {

    /// <summary>
    /// Metadata goes through Serialize and Deserialize, while the content lives on disk at fullPath
    /// and is cached in memory after first access.
    /// </summary>
    [Serializable]
    public class LoadedFile : ScriptableObject, ISerializable<JsonObject>
    {
        public string name;        
        public FileType type;
        public string check;
        public string description;
        public string link;        
        private string _string;
        private Texture2D _texture;        
        /// <summary>
        /// Disk folder set only by the constructor and not serialized, so restored entries take the
        /// loader's folder.
        /// </summary>
        private string basePath;

        public string url;
        public int width;
        public int height;
        /// <summary>
        /// Mark flag read by the loader's Actualize/DelNonActual sweep.
        /// </summary>
        public bool fileActual = true;

        /// <summary>
        /// Optional override for fileName, which is appended to the server URL when url is empty.
        /// </summary>
        string _fname;

        public LoadedFile(string pName, string pFolder, FileType pType) {
            name = pName;
            basePath = pFolder;
            type = pType;
        }

        public string resourcePath {
            get {
                return basePath + "/" + name;
            }
        }

        /// <summary>
        /// Pictures use .png and other types use .txt; picture ab12 in folder P maps to P/ab12.png.
        /// </summary>
        public string fullPath {
            get {
                return this.resourcePath + (this.type != FileType.PICTURE ? ".txt" : ".png");
            }
        }

        public string fileName {
            get{
                if (string.IsNullOrEmpty(_fname))
                return name + (this.type != FileType.PICTURE ? ".txt" : ".png");
                return _fname;
            }            set { _fname = value; }
        }


        /// <summary>
        /// Missing keys leave fields as they are, except width and height, which reset to 0. An
        /// unparsable type or size yields 0 because TryParse outputs 0 on failure.
        /// </summary>
        public void Deserialize(JsonObject data)
        {            
            
            if (data.ContainsKey("n"))
                name = data["n"].ToString();

            int x = 0;
            if (data.ContainsKey("t")) {
                int.TryParse(data["t"].ToString(), out x);
                type = (FileType)((byte)x);
            }

            width = 0;
            if (data.ContainsKey("w"))
                int.TryParse(data["w"].ToString(), out width);

            height = 0;
            if (data.ContainsKey("h"))
                int.TryParse(data["h"].ToString(), out height);

            if (data.ContainsKey("d"))
                description = data["d"].ToString();

            if (data.ContainsKey("l"))
                link = data["l"].ToString();

            if (data.ContainsKey("u"))
                url = data["u"].ToString();

            if (data.ContainsKey("c"))
                check = data["c"].ToString();
        }

        /// <summary>
        /// Omits empty strings and zero sizes, and always writes the type as an int. Sizes are
        /// written as strings, which Deserialize parses back through ToString and TryParse.
        /// </summary>
        public JsonObject Serialize()
        {
            var json = new JsonObject();
            if (!string.IsNullOrEmpty(name))
                json.Add("n", name);

            json.Add("t", ((int)type));
            
            if (!string.IsNullOrEmpty(description))
                json.Add("d", description);

            if (!string.IsNullOrEmpty(link))
                json.Add("l", link);

            if (!string.IsNullOrEmpty(url))
                json.Add("u", url);

            if (width > 0)
                json.Add("w", width.ToString());

            if (height > 0)
                json.Add("h", height.ToString());

            if (!string.IsNullOrEmpty(check))
                json.Add("c", check);

            return json;
        }
        
        
        
        /// <summary>
        /// The getter decodes the PNG from disk once and caches it; LoadImage replaces the 2x2
        /// placeholder's size. The setter records the size and writes a PNG, while null zeroes the
        /// size and leaves any disk file in place.
        /// </summary>
        public Texture2D asTexture {
            get{
                if (_texture == null && File.Exists(fullPath)) {
                    
                    _texture = new Texture2D(2, 2, TextureFormat.ARGB32, false);
                    _texture.LoadImage(File.ReadAllBytes(fullPath));
                }
                return _texture;
            }
            set {
                _texture = value;

                if (_texture != null) {
                    width = _texture.width;
                    height = _texture.height;
                }
                else {
                    width = 0;
                    height = 0;
                }

                #region saving

                if (!Directory.Exists(basePath))
                    Directory.CreateDirectory(basePath);

                if (_texture != null)
                {
                    _texture.Apply();
                    File.WriteAllBytes(this.fullPath, _texture.EncodeToPNG());
                }

                #endregion
            }
        }
        
        /// <summary>
        /// The getter reads the file when the cached text is empty. The setter writes only
        /// non-empty text, so assigning empty clears memory but not the disk.
        /// </summary>
        public string asString {
            get{
                if (string.IsNullOrEmpty(_string) && File.Exists(this.fullPath)) {
                    if (!Directory.Exists(basePath))
                        Directory.CreateDirectory(basePath);
                    
                    _string = File.ReadAllText(this.fullPath);
                }
                return _string;
            }
            set {
                _string = value;
                
                if (!Directory.Exists(basePath))
                    Directory.CreateDirectory(basePath);

                if (!string.IsNullOrEmpty(_string))
                    File.WriteAllText(this.fullPath, _string);
            }
        }

        
        /// <summary>
        /// Either accessor may read from disk, so this check can load the file into memory.
        /// </summary>
        public bool loaded {
            get{
                return !string.IsNullOrEmpty(asString) || asTexture != null;
            }
        }
        
        
        /// <summary>
        /// Deletes the disk file explicitly, because the empty and null setters below reset only
        /// memory and the size.
        /// </summary>
        public void Clear() {
            if (File.Exists(this.fullPath))
                File.Delete(this.fullPath);
            
            this.asString = String.Empty;
            this.asTexture = null;
        }
        
    }
    
    //---------------------------------------------------------------------------------------------------------------------
    
    public class FileLoader : ISerializable<string> {
        
        /// <summary>
        /// basePath combines persistentDataPath, this folder and the given folder; folder twist
        /// gives &lt;persistentDataPath&gt;/Loaded/twist.
        /// </summary>
        private readonly string baseFolder = "/Loaded/";
        string folder = string.Empty;
        
        public List<LoadedFile> files = new List<LoadedFile>();
        private MonoBehaviour owner;
        
        string serverURL = string.Empty;
        
        /// <summary>
        /// Serialization cache: changed is set when an entry is added, and Serialize rebuilds only
        /// when it is set or the cache is empty.
        /// </summary>
        bool changed = true;
        string serialized = string.Empty;
        
        public FileLoader(string pFolder, MonoBehaviour pOwner, string pServerURL) {
            owner = pOwner;
            
            if (!string.IsNullOrEmpty(pFolder))
                folder = pFolder;
            
            serverURL = pServerURL;
        }
        
        public string basePath {
            get{
                
                return Application.persistentDataPath + baseFolder + folder;
            }
        }
        
        /// <summary>
        /// Matches on both type and name and creates a registered entry when none exists, so it
        /// never returns null; one name with two types gives two entries.
        /// </summary>
        public LoadedFile getFile(string pName, FileType pType = FileType.PICTURE) {
            foreach (LoadedFile file in files)
                if (file.type == pType && file.name == pName)
                    return file;
            
            LoadedFile outp = new LoadedFile(pName, basePath, pType);
            files.Add(outp);
            
            changed = true;
            

            
            return outp;
        }
        
        /// <summary>
        /// Appends without checking for an existing entry of the same name and type.
        /// </summary>
        private void addFile(JsonObject data) {
            
            LoadedFile file = new LoadedFile(string.Empty, basePath, FileType.NONE);
            file.Deserialize(data);
            files.Add(file);
            
            changed = true;
        }
        
        /// <summary>
        /// One download with no queue and no retry.
        /// </summary>
        public void DownloadFile(LoadedFile pFile, Action<bool> loaded = null)
        {
            owner.StartCoroutine (loader (pFile, loaded, 0));
        }

        /// <summary>
        /// Queue of pending downloads and the completion callback, both kept across download
        /// rounds.
        /// </summary>
        List<LoadedFile> needUpdate; 
        
        Action<bool> _isDone;
        
        /// <summary>
        /// Queues every entry not yet loaded and starts the chain through WhenLoaded when the queue
        /// is non-empty, then reports whether nothing was pending. Passing null keeps the earlier
        /// callback, which the chain relies on when it calls back here.
        /// </summary>
        public void UpdateFiles(Action<bool> pIsDone = null)
        {
            if (pIsDone != null)
                _isDone = pIsDone;
            
            foreach (LoadedFile f in files) {
                if (!f.loaded) {
                    if (needUpdate == null) needUpdate = new List<LoadedFile>();
                    needUpdate.Add(f);
                }
            }

            bool done = needUpdate == null || needUpdate.Count < 1;
            if (!done)
                WhenLoaded(true);
            
            if (_isDone != null) {
                _isDone(done);
            }
        }
        
        /// <summary>
        /// Pops the next queued file and downloads it with itself as the callback, so files load
        /// one at a time. When the queue is empty it calls UpdateFiles again, which re-queues
        /// anything still unloaded; the stored callback gets true only once nothing remains.
        /// </summary>
        private void WhenLoaded(bool isLoaded)
        {
            if (needUpdate.Count > 0) {
                LoadedFile f = needUpdate[0];
                needUpdate.Remove(f);

                if (isLoaded)
                    owner.StartCoroutine(loader(f, WhenLoaded, 1));
                else
                    owner.StartCoroutine(loader(f, WhenLoaded, ServerConfig.REPEAT_TIMEOUT));
            }else
                UpdateFiles(null);
        }
        
        private IEnumerator loader (LoadedFile pFile, Action<bool> loaded = null, float waitTime = 0)
        {
            float loadingTime = 0;
            
            string pURL = pFile.url;
            
            // An empty url falls back to serverURL plus fileName, and a url without http is
            // treated as relative to serverURL.
            if (string.IsNullOrEmpty(pURL))
            pURL = serverURL + pFile.fileName;
            else
            if (!pURL.Contains("http"))
                pURL = serverURL + pURL;
            
            // Appends a tick-based rand parameter, joined with & when a query already exists, so
            // each request has a distinct URL.
            if (pURL.Contains("?"))
            pURL += "&rand=" + DateTime.Now.Ticks.ToString();
            else
            pURL += "?rand=" + DateTime.Now.Ticks.ToString();
            
            Debug.Log ("ask " + pURL);
            
            WWW www = new WWW (pURL);
            yield return www;
            
            // Polls every half second until the request finishes, fails, or LOADING_TIMEOUT is
            // used up; at 10 that is 20 polls.
            while (!www.isDone && (loadingTime < ServerConfig.LOADING_TIMEOUT && string.IsNullOrEmpty(www.error))) {
                Debug.Log ("Waiting for loading from server [" + pFile.name + "] ...");
                loadingTime += 0.5f;
                yield return new WaitForSeconds (0.5f);
            }
            
            // On failure it reports false after a five-second pause. On success it stores the body
            // as a texture or text, which also writes the file to disk.
            if (!string.IsNullOrEmpty (www.error)) {
                Debug.LogError (www.error);
                yield return new WaitForSeconds(5);
                if (loaded != null)
                    loaded (false);
            } else {
                if (pFile.type == FileType.PICTURE)
                    pFile.asTexture = www.texture;
                else
                    pFile.asString = www.text;
                
                if (loaded != null)
                    loaded (true);
            }
        }
        
        /// <summary>
        /// Together with DelNonActual this forms a mark-and-sweep: the caller clears every mark,
        /// re-marks the entries it still wants, then sweeps.
        /// </summary>
        public void Actualize(bool pActual)
        {
            foreach (LoadedFile f in files) {
                f.fileActual = pActual;
            }
        }
        
        /// <summary>
        /// Collects first and removes afterwards, because removing from the list inside its foreach
        /// would break the enumeration.
        /// </summary>
        public void DelNonActual()
        {
            List<LoadedFile> del = new List<LoadedFile>();
            
            foreach (LoadedFile f in files) {
                if (!f.fileActual) {
                    
                    Debug.Log("del file " + f.name);
                    f.Clear();
                    del.Add(f);
                }
            }
            
            foreach (LoadedFile d in del) {
                files.Remove(d);
                GameObject.Destroy(d);
            }
        }
        
        /// <summary>
        /// Encodes a JSON array of each entry's object.
        /// </summary>
        public string Serialize() {
            
            if (changed || string.IsNullOrEmpty(serialized))
            {
                
                JsonArray json = new JsonArray ();
                foreach (LoadedFile f in files) {
                    json.Add (f.Serialize ());
                }
                
                serialized = Json.encode(json);
                
                changed = false;
            }
            
            return serialized;
        }
        
        /// <summary>
        /// Appends the decoded entries to the current list rather than replacing it, and skips null
        /// elements.
        /// </summary>
        public void Deserialize(string pData) {
            if (!string.IsNullOrEmpty(pData)) {
                JsonArray json = Json.decode(pData) as JsonArray;
                
                foreach (JsonObject j in json) {
                    if (j != null)
                        this.addFile(j);
                }
            }
            
        }
        
    }
    /// <summary>
    /// Shared server paths, storage flags and timing values; loader polls up to LOADING_TIMEOUT,
    /// and WhenLoaded passes REPEAT_TIMEOUT after a failure.
    /// </summary>
    public static class ServerConfig {
        
        public const string EDITOR_SERVER_FOLDER_FORMAT = "/Resources/Islands/";

        public static string uServer = "https://farmtown-fb.example/clash/";
        public static string uProfile = "profiles/";   
        public static string uStatistic = "statistic/";   
        public static string uOffers = "offers/";   
        public static string uPayCheck = string.Empty;

        public static bool storeProfileOnServer = true;
        public static bool storeLocalProfile = true;

        private const string TEST_ENEMY_ID = "0";

        public static readonly float LOADING_TIMEOUT = 10f;
        public static readonly float REPEAT_TIMEOUT = 5f;
        public static string Sole = "SALT_PLACEHOLDER";
    }
}
