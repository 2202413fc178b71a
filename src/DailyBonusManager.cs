/*
 * Runs a daily reward streak kept in PlayerPrefs: the streak index, the last claim date as
 * MM/dd/yyyy text, and the running souls total. initDailyBonus loads that state, reveals the day
 * tiles reached so far, and opens the panel only when canClaimToday allows it. onClaimTodayBonus
 * then pays the reward for the current index, plays its effect or grants a potion, saves today's
 * date, and advances the index, wrapping after the last entry. The doubled path goes through
 * onDoubleBonusVideoComplete, which closes the panel before claiming.
 */
using UnityEngine;

using System;
using DG.Tweening;
using DG.Tweening.Plugins.Options;
using UnityEngine.UI;

public class DailyBonusManager : MonoBehaviour {
	public static DailyBonusManager Instance;

	public GameObject UIContainer;

	public GameObject UIUnityDialog;

	public GameObject[] goDailyBonusList;

	public int[] dailyBonusPoints;

	public GameObject pointsContainer;
	public Text pointsLabel;

	private int completedDayCount;

	private int[] currentDay = new int[3];
	private int[] lastClaimedDay = new int[3];

	private string lastBonusDateClaimed;

	private const string DATE_FORMAT = "MM/dd/yyyy";

	private string DAILY_BONUS_PROGRESS_KEY = "_key_daily_progress_bonus";
	private string LAST_BONUS_CLAIMED_DATE_KEY = "_key_last_bonus_claimed_date";
	private string SOULS_COLLECTED_KEY = "_souls_collected";

	// Use this for initialization

	private void Awake() {
		// The first instance becomes the shared Instance, and later ones leave it unchanged.
		if (Instance == null) {
			Instance = this;
		}
	}

	void Start () {
		initDailyBonus ();
	}
	
	public void initDailyBonus() {
		lastBonusDateClaimed = PlayerPrefs.GetString (LAST_BONUS_CLAIMED_DATE_KEY, null);

		DateTime t = DateTime.Today;
		currentDay[0] = t.Month;
		currentDay[1] = t.Day;
		currentDay[2] = t.Year;

		completedDayCount = PlayerPrefs.GetInt (DAILY_BONUS_PROGRESS_KEY, 0);

		// Tiles 0 through completedDayCount are switched on, so index 2 shows three tiles; tiles
		// above it are not switched off here.
		for (int i = 0; i < goDailyBonusList.Length; i++) {
			if (i <= completedDayCount) {
				goDailyBonusList[i].SetActive(true);
			}
		}

		UIContainer.SetActive (canClaimToday ());
	}

	public bool isShowing() {
		return UIContainer.activeSelf;
	}

	public void onClaimTodayBonus(bool isDoubleValue) {
		if (canClaimToday ()) {
			DateTime t = DateTime.Today;

			lastBonusDateClaimed = t.ToString(DATE_FORMAT);
			PlayerPrefs.SetString (LAST_BONUS_CLAIMED_DATE_KEY, lastBonusDateClaimed);

			int storedValue = PlayerPrefs.GetInt (SOULS_COLLECTED_KEY, 0);
			// completedDayCount indexes dailyBonusPoints directly, so that array needs an entry
			// for every index the streak can reach.
			int bonusValue = dailyBonusPoints[completedDayCount];

			// Doubling happens before the notification and before the stored total is added: 50
			// stored plus a doubled 20 saves 90.
			if(isDoubleValue){
				bonusValue += bonusValue;
			}

			string resultStr = "soul chest";

			Debug.Log("Day count: " + completedDayCount);

			switch(completedDayCount) {
			case 3: // weapon chest
				resultStr = "weapon roll";
				BRIVEVEL.NKFXManager.Instance.ShowBossChestFX();
				break;				
			case 6: // heal potion
				resultStr = "healing potion";

				int totalPotRewardCount = PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_TOTAL_REWARDED_POTION_COUNT, 0);
				int totalPotCount = PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_TOTAL_POTION_COUNT, 0);
				totalPotRewardCount += 1;
				// The incremented reward count is added to the total count and saved under
				// PLAYER_POTION_COUNT, so reward count 0 and total 1 give 1 and 2.
				totalPotCount += totalPotRewardCount;
				PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_TOTAL_REWARDED_POTION_COUNT, totalPotRewardCount);
				PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_POTION_COUNT, totalPotCount);

				MMaskManager maskManager = GameObject.FindObjectOfType<MMaskManager>();
				if(maskManager){
					maskManager.OnResetPots();
				}

				break;
			default:
				resultStr = "soul chest";
				BRIVEVEL.NKFXManager.Instance.ShowGoldChestFX();
				break;
			}

			showPointsNotif("you  got  " + bonusValue + " " + resultStr + "!");
			
			bonusValue += storedValue;
			
			PlayerPrefs.SetInt(SOULS_COLLECTED_KEY, bonusValue);
						
			// With seven entries, claiming index 6 resets the streak to 0 instead of moving to 7.
			if (completedDayCount < (dailyBonusPoints.Length - 1)) {
				completedDayCount ++;
			} else {
				completedDayCount = 0;
			}
			
			PlayerPrefs.SetInt(DAILY_BONUS_PROGRESS_KEY, completedDayCount);
		} 
	}

	public void onDoubleTodaysBonus(){
	}

	public void onDoubleBonusVideoComplete(){
		UIContainer.SetActive (false);
		onClaimTodayBonus (true);
	}

	private bool canClaimToday() {
		
		bool canClaim = false;

		// A missing or unparseable saved date counts as claimable, so a first run always shows the
		// panel.
		if (!string.IsNullOrEmpty (lastBonusDateClaimed)) {
			DateTime result;
			
			if(DateTime.TryParseExact(lastBonusDateClaimed, DATE_FORMAT, null, System.Globalization.DateTimeStyles.None, out result)) {
				lastClaimedDay[0] = result.Month;
				lastClaimedDay[1] = result.Day;
				lastClaimedDay[2] = result.Year;

				// Dates become year*10000 + month*100 + day, so month 3 day 7 of year Y is Y*10000
				// + 307, and later days compare greater across month and year ends too.
				int currentDayValue = currentDay[2] * 10000 + currentDay[0] * 100 + currentDay[1];
				int lastClaimedDayValue = lastClaimedDay[2] * 10000 + lastClaimedDay[0] * 100 + lastClaimedDay[1];

				if(currentDayValue > lastClaimedDayValue) {
					// On a new day, any streak index within the list can claim.
					if(completedDayCount < goDailyBonusList.Length) {
						canClaim = true;
					}
				}
			} else {
				canClaim = true;
			}
		} else {
			canClaim = true;
		}
		
		return canClaim;
	}

	///	Shows the points notification
	///	
	public void showPointsNotif(string message){
		pointsLabel.text = message;

		// The label rises to world y 100 in 0.4 s, holds for 2 s, then drops to y -100, about 2.8
		// s in all; each call starts its own sequence.
		Sequence label_seq = DOTween.Sequence ();
		label_seq.Append (pointsContainer.transform.DOMoveY (100f, 0.4f).SetEase(Ease.Linear));
		label_seq.AppendInterval(2f);
		label_seq.Append (pointsContainer.transform.DOMoveY (-100f, 0.4f).SetEase(Ease.OutExpo));
		label_seq.OnComplete(()=>{

		});
	}

	///	Used for deleting the rewards to avoid cheating
	///	
	public void tmpClear(){
		PlayerPrefs.SetInt (VALDANIXConstants.PLAYER_TOTAL_POTION_COUNT, 1);
		PlayerPrefs.SetInt (VALDANIXConstants.PLAYER_POTION_COUNT, 1);
		PlayerPrefs.DeleteKey (DAILY_BONUS_PROGRESS_KEY);
		PlayerPrefs.DeleteKey (LAST_BONUS_CLAIMED_DATE_KEY);
	}

	///	Used for displaying the Double Rewards from Video Ads
	///	
	public void onDoubleRewardByVideo(){
		UIUnityDialog.SetActive (true);
	}
}
