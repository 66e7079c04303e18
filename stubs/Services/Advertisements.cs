// Stand-in for Unity Ads (no ad network here): no ad is ready unless a test's own call readies one.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Failed, Skipped, Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback;
	}

	// For tests only (the host must not expose it): the next Show reports this result.
	public static class AdTestHooks
	{
		public static void ReadyAd(ShowResult result) { Advertisement.ready = result; }
	}

	public static class Advertisement
	{
		internal static ShowResult? ready;
		public static void Initialize(string gameId) { }
		public static bool IsReady(string placementId = null) { return ready.HasValue; }
		public static void Show(string placementId = null, ShowOptions options = null)
		{
			if (!ready.HasValue) return;
			var result = ready.Value;
			ready = null;
			if (options != null && options.resultCallback != null) options.resultCallback(result);
		}
	}
}
