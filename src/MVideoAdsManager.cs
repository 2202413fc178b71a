using UnityEngine;

using UnityEngine.Advertisements;
using UnityEngine.UI;

public class MVideoAdsManager : MonoBehaviour {
	public static MVideoAdsManager Instance;

	public enum VIDEO_TYPE {
		ACEND_BOOST,
		WEAPON_REROLL,
		SKIPPABLE_VIDEO,
		GOLD_BONUS
	};

	public delegate void OnVideoComplete(VIDEO_TYPE type);
	public event OnVideoComplete onVideoComplete;

	public bool testAds;

	public GameObject UIVideoAds;
	public GameObject UIBlackOverlay;

	public Text LabelMessage;

	private ShowOptions optionsRewarded;
	private ShowOptions optionsSkippable;

	private VIDEO_TYPE pendingType = VIDEO_TYPE.SKIPPABLE_VIDEO;
	private string gameId = "YOUR_UNITY_ADS_GAME_ID";
	private string zoneId = "rewardedVideo";
	private string skippableZoneId = "video";

	private void Awake() {
		if (Instance == null) {
			DontDestroyOnLoad (this);
			Instance = this;
		} else {
			DestroyObject(gameObject);
		}
	}

	// Use this for initialization
	void Start () {
		#if UNITY_IOS
			gameId = "YOUR_UNITY_ADS_IOS_GAME_ID";
		#else
			gameId = "YOUR_UNITY_ADS_GAME_ID";
		#endif
		OnInit ();
	}

	private void OnInit() {
		if (Advertisement.isSupported) {
			if(!Advertisement.isInitialized){
				Advertisement.Initialize (gameId, testAds);
			}
		}
		
		optionsRewarded = new ShowOptions ();
		optionsRewarded.resultCallback = HandleShowResult;

		optionsSkippable = new ShowOptions ();
		optionsSkippable.resultCallback = HandleSkippableResult;
	}

	void HandleShowResult (ShowResult result)
	{
		switch(result)
		{
		case ShowResult.Finished:

			UIBlackOverlay.SetActive (false);
			
			if (onVideoComplete != null) {
				onVideoComplete(pendingType);
			}

			break;
		case ShowResult.Skipped:
			UIBlackOverlay.SetActive (false);
			break;
		case ShowResult.Failed:
			UIBlackOverlay.SetActive (false);
			break;
		}
	}

	void HandleSkippableResult (ShowResult result)
	{
		switch(result)
		{
		case ShowResult.Finished:
			
			UIBlackOverlay.SetActive (false);
			
			break;
		case ShowResult.Skipped:
			UIBlackOverlay.SetActive (false);
			
			break;
		case ShowResult.Failed:
			UIBlackOverlay.SetActive (false);
			
			break;
		}
	}

	public bool IsVideoReady(bool skippable = false){
		if (skippable) {
			return Advertisement.isInitialized && Advertisement.IsReady (skippableZoneId);
		}

		return Advertisement.isInitialized && Advertisement.IsReady (zoneId);
	}

	public void ShowRewardedVideoAd(VIDEO_TYPE type, string message) {
		pendingType = type;
		ShowAdsDialog (message);
	}

	private void LogAdsPlayback() {
		string typeStr = "SKIPPABLE_VIDEO";
		switch (pendingType) {
		case VIDEO_TYPE.ACEND_BOOST:
			typeStr = "ACEND_BOOST";
			break;
		case VIDEO_TYPE.GOLD_BONUS:
			typeStr = "GOLD_BONUS";
			break;
		case VIDEO_TYPE.SKIPPABLE_VIDEO:
			typeStr = "SKIPPABLE_VIDEO";
			break;
		case VIDEO_TYPE.WEAPON_REROLL:
			typeStr = "WEAPON_REROLL";
			break;
		default:
			break;
		}

		MAnalytics.Instance.LogEvent ("ADS", "PLAY", typeStr);
	}

	public void ShowSkippableVideoAd(){
		pendingType = VIDEO_TYPE.SKIPPABLE_VIDEO;

		UIBlackOverlay.SetActive (true);
		LogAdsPlayback ();
		Advertisement.Show(skippableZoneId, optionsSkippable);
	}

	public void OnConfirmPressed() {
		UIVideoAds.SetActive (false);
		UIBlackOverlay.SetActive (true);
		LogAdsPlayback ();
		Advertisement.Show (zoneId, optionsRewarded);
	}
	
	public void OnDeclinePressed() {
		LabelMessage.text = string.Empty;
		UIVideoAds.SetActive (false);
	}
	
	private void ShowAdsDialog(string message) {
		LabelMessage.text = message;
		UIVideoAds.SetActive (true);
	}
}
