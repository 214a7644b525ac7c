using UnityEngine;

// Attach this to any empty gameObject.
public class StartAdmob : MonoBehaviour {
    /// <summary>
    /// Runs once when the scene loads; init must come before createBanner.
    /// </summary>
    void Start () {
        Debug.Log("ADMOB START");
		AdMobAndroid.init("YOUR_ADMOB_AD_UNIT_ID");
		AdMobAndroid.createBanner(AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomLeft);
	}
    
	void Update () {
}
}
