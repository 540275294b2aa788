// Stand-in for Unity Ads (UnityEngine.Advertisements): no ad service is reached. An ad is always
// ready, and showing one only says so.
namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static bool IsReady()
		{
			return true;
		}

		public static void Show()
		{
			Debug.Log("Advertisement shown (Unity Ads stand-in)");
		}
	}
}
