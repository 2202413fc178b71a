/*
 * Runs two reward chests whose pending state is saved as PlayerPrefs flags, so an unclaimed chest
 * reappears when Start runs again. Start subscribes to the video ad manager's completion event and
 * OnDestroy removes it. The gold chest pays a bonus based on the larger of the two upgrade costs,
 * either at once or later from the GOLD_BONUS ad callback, with bonusGold held in between. The
 * weapon chest shuffles icons through repeated Invoke calls and scales the last pick by the
 * current level. It compares that weapon with both equipped hands, then saves it as JSON and
 * spawns it into the hand whose toggle is on.
 */
using System;
using Newtonsoft.Json;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using UnityEngine.Events;
using BRIVEVEL;

public class NKChestManager : MonoBehaviour {
    public GameObject weaponChestGO;
    public GameObject goldChestGO;
    public GameObject UIRandomWeaponDialog;
    public Image randomWeaponImage;
    public Sprite[] weaponImageList;
    public WeaponModel[] weaponList;
    public GameObject UIStatsGroup;
    public Toggle toggleEquipLeft;
    public Toggle toggleEquipRight;
    public Text nameLabel;
    public Text damageLabel;
    public Text criticalLabel;
    public Text oldLeftDamageLabel;
    public Text oldRightDamageLabel;
    public Text newLeftDamageLabel;
    public Text newRightDamageLabel;
    public GameObject BtnRandomWeaponConfirm;
    public Button BtnRecievedWeaponConfirm;
    public GameObject BtnReRollWeapon;

    /// <summary>
    /// Index of the last icon the shuffle showed; ShowStatsUI uses the same index into weaponList,
    /// so the two arrays must line up entry for entry.
    /// </summary>
    private int randomItemIndex;
    private WeaponModel weaponAcquired;
    /// <summary>
    /// Set in OnGetBonusGoldPressed and read again in the GOLD_BONUS ad callback, so it must
    /// survive until the video finishes.
    /// </summary>
    private double bonusGold;
    /// <summary>
    /// Counts shuffle ticks and is reset to 0 when the shuffle ends, so the next roll starts from
    /// zero.
    /// </summary>
    private int randomCounter;

    void Start(){
        if (MVideoAdsManager.Instance) {
            MVideoAdsManager.Instance.onVideoComplete += OnVideoAdPlaybackResult;
        }

        initComponents();
        checkChestStates();
    }

    void checkChestStates(){
        // A flag is pending only when it equals 1; any other stored value hides that chest.
        int hasWeaponChest = PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_PENDING_WEAPON, 0);
        int hasGoldChest = PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_PENDING_GOLD, 0);

        weaponChestGO.SetActive( hasWeaponChest == 1);
        goldChestGO.SetActive(hasGoldChest == 1);
    }

    void OnDestroy(){
        if (MVideoAdsManager.Instance) {
            MVideoAdsManager.Instance.onVideoComplete -= OnVideoAdPlaybackResult;
        }
    }

    void initComponents(){
        // Checking one hand unchecks the other, but unchecking never checks the other one, so both
        // can be off at the same time.
        toggleEquipLeft.onValueChanged.AddListener(delegate(bool isChecked) {
            if (isChecked) {
                toggleEquipRight.isOn = false;
            }
        });

        toggleEquipRight.onValueChanged.AddListener(delegate(bool isChecked) {
            if (isChecked) {
                toggleEquipLeft.isOn = false;
            }
        });
    }

    /// <summary>
    /// UI Confirm button for the Weapon Dialog
    /// </summary>
    public void checkIfEitherEquipIsSelected() {
        if (toggleEquipLeft.isOn || toggleEquipRight.isOn) {
            BtnRecievedWeaponConfirm.interactable = true;
        } else {
            BtnRecievedWeaponConfirm.interactable = false;
        }
    }

    /// <summary>
    /// Unlock the weapon chest
    /// </summary>
    public void ShowWeaponChest(){
        weaponChestGO.SetActive(true);
        PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_PENDING_WEAPON, 1);
        // Punches the scale by 0.5 over 0.5 seconds with vibrato 10, then forces localScale back
        // to one.
        weaponChestGO.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 10, 1.0f).OnComplete(delegate() {
            weaponChestGO.transform.localScale = Vector3.one;
        });
    }

    /// <summary>
    /// Unlock the gold chest
    /// </summary>
    public void ShowGoldChest(){
        goldChestGO.SetActive(true);
        PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_PENDING_GOLD, 1);
        goldChestGO.transform.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.5f, 10, 1.0f).OnComplete(delegate() {
            goldChestGO.transform.localScale = Vector3.one;
        });
    }

    /// <summary>
    /// Play Video before Bonus Gold can be claimed
    /// </summary>
    public void OnGetBonusGoldPressed(){
        // The flag is cleared before any payout, so the chest is used up whether the gold comes
        // now or later from the ad callback.
        PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_PENDING_GOLD, 0);

        double wCost = NKPlayerUpgradeManager.Instance.GetWeaponUpgradeCost();
        double aCost = NKPlayerUpgradeManager.Instance.GetArmorUpgradeCost();
        bonusGold = 0.0f;

        bool canShowVideo = false;
        // Example: wCost 200 and aCost 150 with no video ready gives 200 * 5 = 1000 at once; with
        // a video ready it gives 200 * 8 = 1600, paid only when GOLD_BONUS completes.
        int bonusMultiplier = 5;

        if (MVideoAdsManager.Instance != null && MVideoAdsManager.Instance.IsVideoReady()) {
            canShowVideo = true;
            bonusMultiplier = 8;
        }

        if (wCost >= aCost) {
            bonusGold = wCost * bonusMultiplier;
        } else {
            bonusGold = aCost * bonusMultiplier;
        }

        if (canShowVideo) {
            MVideoAdsManager.Instance.ShowRewardedVideoAd(MVideoAdsManager.VIDEO_TYPE.GOLD_BONUS, string.Format("Play a Video Ad to claim {0} souls?", NKNumber.format(bonusGold)));
        } else {
            NKPlayerManager.Instance.addPlayerGold(bonusGold);
            NKFXManager.Instance.ShowCoinFX();
        }
    }

    /// <summary>
    /// Initial Dialog Prompt
    /// </summary>
    public void ShowRandomWeaponDialog(){
        PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_PENDING_WEAPON, 0);

        UIRandomWeaponDialog.SetActive(true);
        // A zero delay still defers the first tick to Unity's invoke processing instead of running
        // it inside this call.
        Invoke("showRandomImages", 0.0f);
    }

    /// <summary>
    /// Shuffle the Icons for random weapon effect
    /// </summary>
    void showRandomImages(){
        // Thirty ticks, each rescheduled 0.05 seconds apart, give roughly a 1.5 second shuffle;
        // only the index chosen on the final tick decides the weapon.
        if (randomCounter < 30) {
            //Disable Buttons
            if (BtnRandomWeaponConfirm.activeSelf) {
                BtnRandomWeaponConfirm.SetActive(false);
            }

            if (BtnRecievedWeaponConfirm.IsInteractable()) {
                BtnRecievedWeaponConfirm.interactable = false;
            }

            randomCounter++;
            // Range with int bounds excludes the upper bound, so the index stays within
            // weaponImageList.
            randomItemIndex = UnityEngine.Random.Range(0, weaponImageList.Length);
            randomWeaponImage.sprite = weaponImageList[randomItemIndex];
            Invoke("showRandomImages", 0.05f);
        } else {
            CancelInvoke("showRandomImages");
            randomCounter = 0;
            ShowStatsUI();
        }
    }

    /// <summary>
    /// Setting the randomized weapon and showing the Stats UI
    /// </summary>
    void ShowStatsUI() {
        // Fields are copied into a new instance so that scaling the damage below leaves the
        // template in weaponList untouched for later rolls.
        WeaponModel template = weaponList[randomItemIndex];
        weaponAcquired = new WeaponModel();
        weaponAcquired.name = template.name;
        weaponAcquired.minDamage = template.minDamage;
        weaponAcquired.maxDamage = template.maxDamage;
        weaponAcquired.criticalRating = template.criticalRating;
        weaponAcquired.description = template.description;
        weaponAcquired.weaponResource = template.weaponResource;

        //Calculate Damage Score
        double scaledMinDamage = weaponAcquired.minDamage * NKLevelManager.Instance.GetCurrentLevel();
        double scaledMaxDamage = weaponAcquired.maxDamage * NKLevelManager.Instance.GetCurrentLevel();

        double leftOldMin = MMaskManager.Instance.leftWeapon.weaponData.minDamage;
        double leftOldMax = MMaskManager.Instance.leftWeapon.weaponData.maxDamage;

        double rightOldMin = MMaskManager.Instance.rightWeapon.weaponData.minDamage;
        double rightOldMax = MMaskManager.Instance.rightWeapon.weaponData.maxDamage;

        //Show Delta (Compare New and Old Stats)
        weaponAcquired.minDamage = scaledMinDamage;
        weaponAcquired.maxDamage = scaledMaxDamage;

        Color leftHandColor = Color.white;
        Color rightHandColor = Color.white;

        // Only max damage decides the colour: green if the new weapon is higher than that hand's
        // max, red if lower, white if equal.
        if (scaledMaxDamage > leftOldMax) {
            leftHandColor = Color.green;
        } else if(scaledMaxDamage < leftOldMax) {
            leftHandColor = Color.red;
        }

        if (scaledMaxDamage > rightOldMax){
            rightHandColor = Color.green;
        } else if(scaledMaxDamage < rightOldMax) {
            rightHandColor = Color.red;
        }

        // The old labels show the equipped weaponData values as stored, which are already scaled
        // from when they were equipped.
        oldLeftDamageLabel.text = string.Format("Physical: {0} ~ {1}", leftOldMin, leftOldMax);
        oldRightDamageLabel.text = string.Format("Physical: {0} ~ {1}", rightOldMin, rightOldMax);

        newLeftDamageLabel.text = string.Format("Physical: {0} ~ {1}", scaledMinDamage, scaledMaxDamage);
        newLeftDamageLabel.color = leftHandColor;

        newRightDamageLabel.text = string.Format("Physical: {0} ~ {1}", scaledMinDamage, scaledMaxDamage);
        newRightDamageLabel.color = rightHandColor;

        nameLabel.text = weaponAcquired.name;
        damageLabel.text = string.Format("Physical: {0} ~ {1}", weaponAcquired.minDamage, weaponAcquired.maxDamage);
        criticalLabel.text = string.Format("Critical: {0}%", weaponAcquired.criticalRating);

        UIStatsGroup.SetActive(true);
        BtnRandomWeaponConfirm.SetActive(true);
        BtnReRollWeapon.SetActive(true);
    }

    /// <summary>
    /// Setting the new weapon from the random outcome
    /// </summary>
    public void HideRandomWeaponDialog(){
        // If neither toggle is on, the method returns early and the dialog stays open. Otherwise
        // the JSON saved to PlayerPrefs and the live weaponData get the same values.
        string weaponJsonString = JsonConvert.SerializeObject(weaponAcquired);

        if (toggleEquipLeft.isOn) {
            PlayerPrefs.SetString(VALDANIXConstants.LEFT_WEAPON_MODEL, weaponJsonString);

            // The hand takes this instance itself; the next roll builds a fresh WeaponModel, so
            // this equipped one is not changed afterwards.
            MMaskManager.Instance.leftWeapon.weaponData = weaponAcquired;
            MMaskManager.Instance.leftWeaponHandler.SpawnWeapon(weaponAcquired.weaponResource);
        } else if (toggleEquipRight.isOn) {
            PlayerPrefs.SetString(VALDANIXConstants.RIGHT_WEAPON_MODEL, weaponJsonString);

            MMaskManager.Instance.rightWeapon.weaponData = weaponAcquired;
            MMaskManager.Instance.rightWeaponHandler.SpawnWeapon(weaponAcquired.weaponResource);
        }else{
            return;
        }

        ResetRandomWeaponUIComponents();
    }

    /// <summary>
    /// Hide UI on dialog close
    /// </summary>
    public void ResetRandomWeaponUIComponents(){
        // Turning the toggles off fires their listeners, which act only on checked values, so
        // nothing else changes here.
        toggleEquipLeft.isOn = false;
        toggleEquipRight.isOn = false;

        UIStatsGroup.SetActive(false);
        BtnRandomWeaponConfirm.SetActive(false);
        BtnReRollWeapon.SetActive(false);
        UIRandomWeaponDialog.SetActive(false);
    }

    /// <summary>
    /// Weapon chest reroll with video
    /// </summary>
    public void OnReRollRandomWeaponPressed(){
        // When no video is ready, pressing reroll does nothing and the current roll stays on
        // screen.
        if (MVideoAdsManager.Instance != null && MVideoAdsManager.Instance.IsVideoReady()) {
            MVideoAdsManager.Instance.ShowRewardedVideoAd(MVideoAdsManager.VIDEO_TYPE.WEAPON_REROLL, "Play a Video Ad and re-roll a better weapon?");
        }
    }

    /// <summary>
    /// Rerolling Callback
    /// </summary>
    public void OnReRollVideoComplete(){
        // Resetting first hides the old stats and confirm buttons; ShowRandomWeaponDialog then
        // clears the pending flag again and restarts the shuffle.
        ResetRandomWeaponUIComponents();
        ShowRandomWeaponDialog();
    }

    /// <summary>
    /// You can use a switch to determine which chest has been played for
    /// </summary>
    /// <param name="type">Type.</param>
    void OnVideoAdPlaybackResult(MVideoAdsManager.VIDEO_TYPE type) {
        // Any other video type is ignored. The gold case pays the bonusGold stored when the ad was
        // requested.
        switch(type){
        case MVideoAdsManager.VIDEO_TYPE.WEAPON_REROLL:
            OnReRollVideoComplete();
            break;
        case MVideoAdsManager.VIDEO_TYPE.GOLD_BONUS:
            NKPlayerManager.Instance.addPlayerGold(bonusGold);
            NKFXManager.Instance.ShowCoinFX();
            NKFXManager.Instance.ShowCoinFX();
            break;
        }
    }
}

/// <summary>
/// Holds one damage value with a default crit chance of 5 and a crit multiplier of 1.5.
/// </summary>
public class DamageModel {
    public double damage;
    public float critChance = 5.0f;
    public float critMultiplier = 1.5f;
}

/// <summary>
/// JsonConvert in HideRandomWeaponDialog writes these public fields. ShowStatsUI copies each one by
/// hand, so a new field also needs a matching copy line there.
/// </summary>
[Serializable]
public class WeaponModel {
    public string name;
    public string description;
    public double minDamage;
    public double maxDamage;
    public float criticalRating = 5.0f;
    public string weaponResource = "cadalbog";
}
