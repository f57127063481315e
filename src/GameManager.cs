/*
 * Handles the UI buttons for ads, sound settings, the leaderboard and scene loads. Most buttons go
 * through ButtonWait, which waits 0.18 s and then acts on the given name. Two statics survive
 * scene reloads: fullscreenadCount counts restarts, and disabledAd holds the saved number of
 * ad-free restarts.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

[Serializable]
public class GameManager : MonoBehaviour {
	public Toggle MusicToggle;
	public Toggle VolumeToggle;
	public AudioSource Music;
	public AudioSource Click;
	public GameObject temp;
	[NonSerialized]
	public static int fullscreenadCount;
	[NonSerialized]
	public static int disabledAd;

	public virtual void Awake () {
		HZIncentivizedAd.fetch("");
		// This value is read from PlayerPrefs every time a scene wakes, so a reward that was
		// earned earlier still applies after the game is relaunched.
		disabledAd = PlayerPrefs.GetInt("AdlessRewardQuote",0);

		if(Application.loadedLevelName == "MainMenu"){
			HZBannerAd.hide();
			Invoke("ActivatePlayService",1);
		}
		if(Application.loadedLevelName == "MainGameScene")
			HZBannerAd.show( HZBannerAd.POSITION_BOTTOM );
	}
	
	public virtual void ActivatePlayService(){
		SocialWrapper.Activate();
		Authenticate();
	}

	public virtual void Start () {
		Debug.Log("Count is " + fullscreenadCount);

		// For example, seven restarts without ad-free credit raise the count from 0 to 7. The next
		// scene start then shows the interstitial and resets the count.
		if(fullscreenadCount == 7){
			HZInterstitialAd.show("");
			fullscreenadCount = 0;
		}
		
		Music = GameObject.Find("Music Manager").GetComponent<AudioSource>();
		if(Application.loadedLevelName == "MainMenu")
		{
			// A saved 1 means muted (see ToggleVolume), so the toggle being on means the sound is
			// off.
			if(PlayerPrefs.GetInt("sound") == 0)
				VolumeToggle.isOn = false;
			else
				VolumeToggle.isOn = true;
			if(PlayerPrefs.GetInt("music") == 0)
				MusicToggle.isOn = false;
			else
				MusicToggle.isOn = true;
		}
	}

	public virtual void RewardVideo(){
		// Only a video watched to the end grants ad-free restarts, from the next restart on.
		HZIncentivizedAd.show("", delegate(bool completed) {
			if(completed){
				disabledAd = 5;
				PlayerPrefs.SetInt("AdlessRewardQuote",disabledAd);
				temp.GetComponent<PlayerBehaviour>().ShowRewardDialog();
			}
		});
	}
	
	public virtual void BouncyFlyerShare(){
		Application.OpenURL ("http://play.google.com/store/apps/details?id=com.galsavex.bouncyflyer");
	}
	
	public virtual void ShareEveryWhere(){
		Share.CallShare("Share via","Zigzag Line: Addictive Game","I challenge you to beat my Highscore " +(PlayerPrefs.GetFloat("BestScore" , 0)) + " in this game \nZigzag Line \nhttp://play.google.com/store/apps/details?id=com.galsavex.amazingzigzag ");
	}

	public virtual void RestartLevel(){
		StartCoroutine(ButtonWait("RestartLevel"));
	}
	
	public virtual void LoadMainGameScene(){
		StartCoroutine(ButtonWait("LoadMainGameScene"));
	}
	/// <summary>
	/// The name must match one of four cases exactly; any other string only waits and does nothing.
	/// </summary>
	public virtual IEnumerator ButtonWait(string Fname){
		yield return new WaitForSeconds(.18f);
		if(Fname == "LoadMainGameScene"){
			Application.LoadLevel("MainGameScene");
		}
		else if(Fname =="ShowLeaderboard"){
			SocialWrapper.ShowLeaderboardUI();
		}
		else if(Fname == "LoadHomeScene"){
			fullscreenadCount = 0;
			Application.LoadLevel("MainMenu");
		}
		else if(Fname =="RestartLevel")
		{
			// disabledAd is read only in Awake, so each credited restart lowers the saved quota by
			// one, for example from 5 to 4, and the reload picks up the new value. At 0, restarts
			// count toward the interstitial instead.
			if(disabledAd == 0)	
				fullscreenadCount++;
			else
				PlayerPrefs.SetInt("AdlessRewardQuote",PlayerPrefs.GetInt("AdlessRewardQuote")-1);
			
			Application.LoadLevel(Application.loadedLevel);
		}
	}
	
	public virtual void LoadHomeScene(){
		StartCoroutine(ButtonWait("LoadHomeScene"));
	}
	
	public virtual void ToggleMusic(){
		// The toggle being on means the music is off: playback stops and 1 is saved.
		if(MusicToggle.isOn){
			Music.Stop();
			PlayerPrefs.SetInt("music", 1);
		}
		else{
			Music.Play();
			PlayerPrefs.SetInt("music", 0);
		}
	}
	
	public virtual void ToggleVolume(){
		if(VolumeToggle.isOn){
			AudioListener.volume = 0;
			PlayerPrefs.SetInt("sound",1);
		}
		else{
			AudioListener.volume = 1;
			PlayerPrefs.SetInt("sound", 0);
		}
	}

	public virtual void ClickSound(){
		Click.Play();
	}
	
	public virtual void Rating(){
		Application.OpenURL ("http://play.google.com/store/apps/details?id=com.galsavex.amazingzigzag");
	}


	public virtual void Authenticate () {
		Social.localUser.Authenticate(delegate (bool success) {
			if (success) {
			}
		});
	}

	public virtual void ShowLeaderboard(){
		StartCoroutine(ButtonWait("ShowLeaderboard"));
	}

	public virtual void PostToLB(){
		// The best time is stored in seconds with two decimals, so multiplying by 100 gives an
		// integer score, for example 12.34 becomes 1234.
		Social.ReportScore((long)(PlayerPrefs.GetFloat("BestScore", 0) * 100),"YOUR_LEADERBOARD_ID", delegate(bool success) {
			if(success){
				SocialWrapper.ShowLeaderboardUI();
			}
		});
	}
}
