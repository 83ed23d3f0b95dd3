// Stand-in for the Unity engine: Screen (its size is set by the host), SystemInfo and QualitySettings
// (what this machine reports, nothing more).
using System;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Screen
	{
		// The host sets the size of the screen it pretends to have.
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
		public static float dpi { get; set; } = 160f;
	}

	public static class SystemInfo
	{
		static string uniqueIdentifier;

		// Stays the same on this machine for this user, from run to run.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (uniqueIdentifier == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					uniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return uniqueIdentifier;
			}
		}

		// e.g. "Unix 6.8.0.0": the system's name and version.
		public static string operatingSystem
		{
			get { return Environment.OSVersion.ToString(); }
		}
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; }
	}
}
