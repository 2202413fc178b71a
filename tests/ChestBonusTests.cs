/*
 * Drives the chest and daily-bonus features end to end. Each test seeds PlayerPrefs, starts a
 * level, feeds scripted clicks and waits to Run, then checks which objects are active, what the
 * labels read and what was stored. The constructor runs before every test and stores today's date
 * under DateKey. That keeps the daily dialog shut unless a test deletes or backdates the key.
 */
using System;
using BRIVEVEL;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ChestBonusTests : GameTest
{
	/// <summary>
	/// Streak position of the daily bonus: a stored n makes the dialog show Day(n+1), no key shows
	/// Day1, and each claim advances it.
	/// </summary>
	const string ProgressKey = "_key_daily_progress_bonus";
	/// <summary>
	/// Date of the last claim as MM/dd/yyyy: today's date blocks a claim, yesterday's allows one.
	/// </summary>
	const string DateKey = "_key_last_bonus_claimed_date";

	public ChestBonusTests()
	{
		// A claim made yesterday keeps the daily dialog closed unless a test asks for it.
		PlayerPrefs.SetString(DateKey, DateTime.Today.ToString("MM/dd/yyyy"));
	}

	[Theory]
	[InlineData(false, 1000)]
	[InlineData(true, 1600)]
	public void PendingGoldChestPaysFiveTimesOrEightThroughTheVideo(bool ads, int gold)
	{
		Advertisement.isSupported = ads;
		PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_PENDING_GOLD, 1);
		// Advertisement.isSupported is static, so the finally puts it back even if StartLevel
		// throws, keeping later tests unaffected.
		try { StartLevel(); } finally { Advertisement.isSupported = true; }
		Assert.True(Find("GoldChest").activeSelf);
		Run("click GoldChest");
		Assert.False(Find("GoldChest").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_PENDING_GOLD, 1));
		if (ads)
		{
			Assert.Equal("Play a Video Ad to claim 1.6K souls?", Text("VideoMessage"));
			Run("click VideoConfirm");
		}
		Assert.Equal(gold, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_GOLD, 0));
		Assert.Equal(NKNumber.format(gold), Text("GoldLabel"));
	}

	[Fact]
	public void DecliningTheVideoClosesTheDialogWithoutAReward()
	{
		PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_PENDING_GOLD, 1);
		StartLevel();
		Run("click GoldChest", "click VideoDecline");
		Assert.False(Find("VideoDialog").activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_GOLD, 0));
	}

	[Fact]
	public void AnArcLandedChestStaysPendingAcrossStarts()
	{
		StartLevel();
		NKFXManager.Instance.ShowBossChestFX();
		Run("wait 1");
		Assert.True(Find("WeaponChest").activeSelf);
		EngineLoop.Reset();
		StartLevel();
		Assert.True(Find("WeaponChest").activeSelf);
		Assert.False(Find("GoldChest").activeSelf);
	}

	[Fact]
	public void WeaponRollShufflesComparesAndEquipsTheChosenHand()
	{
		PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_PENDING_WEAPON, 1);
		PlayerPrefs.SetInt(VALDANIXConstants.CURRENT_LEVEL, 2);
		StartLevel();
		// With the right weapon at 0 ~ 100, the rolled weapon shows red against the right hand and
		// green against the left.
		MMaskManager.Instance.rightWeapon.weaponData.maxDamage = 100;
		// At 0.5 seconds the roll is still shuffling and the stats are hidden; by 2.5 seconds they
		// show.
		Run("click WeaponChest", "wait 0.5");
		Assert.False(Find("StatsGroup").activeSelf);
		Run("wait 2");
		Assert.True(Find("StatsGroup").activeSelf);
		Assert.Equal(Color.green, Get<Text>("NewLeftDamage").color);
		Assert.Equal(Color.red, Get<Text>("NewRightDamage").color);
		Assert.Equal("Physical: 0 ~ 100", Text("OldRightDamage"));
		Assert.False(Get<Button>("WeaponConfirm").interactable);

		// Confirm unlocks once a hand is picked, and picking the other hand unticks the first.
		Run("click EquipLeft");
		Assert.True(Get<Button>("WeaponConfirm").interactable);
		Run("click EquipRight");
		Assert.False(Get<Toggle>("EquipLeft").isOn);
		string name = Text("WeaponName");
		Run("click WeaponConfirm");
		Assert.False(Find("WeaponDialog").activeSelf);
		// The chosen weapon is saved as JSON, and the hero's right weapon becomes a clone of its
		// weaponResource, hence the (Clone) suffix.
		var saved = JsonConvert.DeserializeObject<WeaponModel>(PlayerPrefs.GetString(VALDANIXConstants.RIGHT_WEAPON_MODEL, null));
		Assert.Equal(name, saved.name);
		Assert.Equal(string.Format("Physical: {0} ~ {1}", saved.minDamage, saved.maxDamage), Text("NewRightDamage"));
		Assert.Equal(name, MMaskManager.Instance.rightWeapon.weaponData.name);
		Assert.Equal(saved.weaponResource + "(Clone)", MMaskManager.Instance.rightWeapon.name);
	}

	[Fact]
	public void RerollThroughTheVideoRollsAgain()
	{
		PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_PENDING_WEAPON, 1);
		StartLevel();
		// Rerolling through the video clears the chosen hand and hides the stats until the new
		// shuffle ends.
		Run("click WeaponChest", "wait 2.5", "click EquipLeft", "click Reroll", "click VideoConfirm");
		Assert.False(Find("StatsGroup").activeSelf);
		Assert.False(Get<Toggle>("EquipLeft").isOn);
		Run("wait 2.5");
		Assert.True(Find("StatsGroup").activeSelf);
		Assert.True(Find("WeaponDialog").activeSelf);
	}

	[Fact]
	public void DailyBonusClaimAddsTheDaysSoulsOncePerDay()
	{
		PlayerPrefs.DeleteKey(DateKey);
		// Worked case: 50 souls plus the first day's 100 gives 150, and the streak goes from no
		// key to 1.
		PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_GOLD, 50);
		StartLevel();
		Assert.True(Find("DailyBonusDialog").activeSelf);
		Assert.True(Find("Day1").activeSelf);
		Assert.False(Find("Day2").activeSelf);
		// The video dialog opened before the claim pays nothing more once the day is claimed.
		Run("click DoubleBonus", "click ClaimBonus", "click DailyVideoConfirm", "wait 1");
		Assert.Equal(150, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_GOLD, 0));
		Assert.Equal(1, PlayerPrefs.GetInt(ProgressKey, 0));
		Assert.Equal("you  got  100 soul chest!", Text("PointsLabel"));
		Assert.Equal(100f, Find("PointsNotice").transform.position.y, 3);
		Assert.True(Find("GoldChest").activeSelf);

		EngineLoop.Reset();
		StartLevel();
		Assert.False(Find("DailyBonusDialog").activeSelf);
		// A direct claim on a later start pays nothing, because today's date is already stored.
		DailyBonusManager.Instance.onClaimTodayBonus(false);
		Assert.Equal(150, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_GOLD, 0));
	}

	[Theory]
	[InlineData(3, 800, 4, "weapon roll", 1)]
	[InlineData(6, 1400, 0, "healing potion", 2)]
	public void DailyBonusDoublesThroughItsVideoAndGivesTheDaysReward(int day, int souls, int next, string reward, int potions)
	{
		PlayerPrefs.SetInt(ProgressKey, day);
		PlayerPrefs.SetString(DateKey, DateTime.Today.AddDays(-1).ToString("MM/dd/yyyy"));
		StartLevel();
		Assert.True(Find("Day" + (day + 1)).activeSelf);
		Run("click DoubleBonus", "click DailyVideoConfirm", "wait 1");
		Assert.False(Find("DailyBonusDialog").activeSelf);
		Assert.Equal(souls, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_GOLD, 0));
		Assert.Equal(next, PlayerPrefs.GetInt(ProgressKey, -1));
		Assert.EndsWith(reward + "!", Text("PointsLabel"));
		Assert.Equal(day == 3, Find("WeaponChest").activeSelf);
		Assert.Equal(potions, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_POTION_COUNT, 0));
		Assert.Equal(potions.ToString(), Text("PotionLabel"));
	}

	[Fact]
	public void ClearResetsTheStreakAndPotions()
	{
		PlayerPrefs.SetInt(ProgressKey, 4);
		PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_POTION_COUNT, 5);
		StartLevel();
		// Clearing deletes both daily keys and sets the potion count to 1, whatever it held.
		Run("click ClearBonus");
		Assert.False(PlayerPrefs.HasKey(ProgressKey));
		Assert.False(PlayerPrefs.HasKey(DateKey));
		Assert.Equal(1, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_POTION_COUNT, 0));
	}
}
