// Stand-ins for the AdMob and Chartboost plug-ins: no network; each call writes one console line
// with what it was given.
using System;

public enum AdMobAndroidAd { smartBanner }
public enum AdMobAdPlacement { BottomLeft }

static public class AdMobAndroid
{
	static public void init(string adUnitId) { Console.WriteLine("AdMob init: " + adUnitId); }
	static public void createBanner(AdMobAndroidAd kind, AdMobAdPlacement placement) { Console.WriteLine("AdMob banner: " + kind + " " + placement); }
}

static public class Chartboost
{
	static public void init(string appId, string appSignature, string other1, string other2, bool flag)
	{
		Console.WriteLine("Chartboost init: " + appId + " " + appSignature);
	}

	static public void showInterstitial() { Console.WriteLine("Chartboost interstitial shown"); }
	static public void cacheInterstitial() { Console.WriteLine("Chartboost interstitial cached"); }
}
