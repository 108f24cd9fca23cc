// Stand-in for the Android native plug-ins. Billing logs each purchase request and buys nothing.
// Analytics logs each event.
using UnityEngine;

public class AndroidInAppPurchaseManager
{
	public static readonly AndroidInAppPurchaseManager instance = new AndroidInAppPurchaseManager();

	public void purchase(string SKU)
	{
		Debug.Log("Billing: purchase of " + SKU + " requested; not paid, nothing bought");
	}
}

public class AndroidGoogleAnalytics
{
	public static readonly AndroidGoogleAnalytics instance = new AndroidGoogleAnalytics();

	public void SendEvent(string category, string action, string label, long value)
	{
		Debug.Log("Analytics: " + category + " / " + action + " / " + label + " / " + value);
	}
}
