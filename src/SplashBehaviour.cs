using UnityEngine;

/// <summary>
/// Splash scene: turns sound and music on by default, then goes straight to the menu in scene 1.
/// </summary>
public class SplashBehaviour : MonoBehaviour {

    // Use this for initialization
    void Start () {
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
        GlobalInfo.MainGameInfo.soundFlag = true;
        GlobalInfo.MainGameInfo.musicFlag = true;
        Application.LoadLevel(1);
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
