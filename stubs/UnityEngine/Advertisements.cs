// Stand-in for the Unity Ads service (UnityEngine.Advertisements), plain: a shown video counts as watched.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		/// <summary>Host-only setter: false on a device without ads.</summary>
		public static bool isSupported = true;
		public static bool isInitialized { get; private set; }

		static Advertisement() { EngineLoop.OnReset += () => isInitialized = false; }

		public static void Initialize(string gameId, bool testMode) { isInitialized = true; }
		public static bool IsReady(string zoneId) { return isInitialized; }

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Ad video played: " + zoneId);
			if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
		}
	}
}
