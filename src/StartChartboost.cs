using UnityEngine;

// Attach this to any empty gameObject.
public class StartChartboost : MonoBehaviour {
	// Use this for initialization
	void Start () {
      Debug.Log("CHARTBOOST START");
      // Init precedes showing; the next interstitial is cached right after so a later show needn't
      // wait.
      Chartboost.init("YOUR_CHARTBOOST_APP_ID",     "YOUR_CHARTBOOST_APP_SIGNATURE", "", "", true);
      Chartboost.showInterstitial ();
    Chartboost.cacheInterstitial();
   }
}
