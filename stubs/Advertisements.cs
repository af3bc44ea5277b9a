// Stand-in for Unity's ad network, which can't be had here. No ad is ready; only a test's own
// call may make one ready. A shown ad plays to its end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions 
	{
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement 
	{
		public static bool ready;

		public static bool IsReady (string placementId) 
		{
			return ready;
		}
		public static void Show (string placementId, ShowOptions options) 
		{
			options.resultCallback (ShowResult.Finished);
		}
	}
}
