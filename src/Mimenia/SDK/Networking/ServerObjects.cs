/*
 * Byte-backed codes for server request modes, request parameter names and file kinds, each with
 * NONE at 0.
 */
#region Enums
namespace Mimenia.SDK.Networking
{
    #region Streaming
    public enum ServerModeName : byte
    {
        NONE,
        SAVE,
        PROFILE,
        DROP,
        FILE,
    }
    public enum StoreParamName : byte
    {
        NONE,
        /// <summary>
        /// ToString gives these member names with their exact mixed casing.
        /// </summary>
        userID,
        MODE,
        FOLDER,
        Bundle,
        Platform,
        AppVersion,
        URL,
    }
    #endregion
    #region File
    public enum FileType : byte
    {
        NONE,
        TEXT,
        PICTURE,
        SETTINGS,
    }
    #endregion
}
#endregion
