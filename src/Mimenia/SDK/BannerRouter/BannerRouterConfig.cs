/*
 * Holds the banner server base URL and the banner folder name.
 */
using UnityEngine;

namespace Mimenia.SDK.BannerRouter
{
    public static class BannerRouterConfig
    {
        public static string serverURL = "http://twist.example/content/";
        public static readonly string folderName = "twist";
    }
}
