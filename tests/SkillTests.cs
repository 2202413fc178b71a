/*
 * Exercises the hero's controls through clicks, stick input and damage messages sent to the Model
 * object. It covers the auto/manual switch, skills with stamina and cooldowns, dodge, potions with
 * their achievements, and the masks.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SkillTests : GameTest
{
	[Fact]
	public void AutoBattleButtonSwitchesToTheJoystickAndBack()
	{
		StartLevel();
		Run("click AutoBattle");
		Assert.Equal(1, PlayerPrefs.GetInt(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, 0));
		Assert.Equal("manual", Get<Image>("AutoBattle").sprite.name);
		Assert.False(Find("AutoPanel").activeSelf);
		Assert.True(Find("ManualPanel").activeSelf);
		Assert.True(Find("Walls").activeSelf);

		float x = Find("Hero").transform.position.x;
		Run("stick 1 0", "wait 1", "stick 0 0");
		// Full right stick for one second moves the hero 8 units along x.
		Assert.Equal(x + 8f, Find("Hero").transform.position.x, 1);

		Run("click AutoBattle", "wait 2");
		Assert.False(Find("Walls").activeSelf);
		Assert.True(Vector3.Distance(Find("Hero").transform.position, Find("Wave1_Enemy1").transform.position) < 2.1f);

		// Escape opens the options panel, and a second Escape closes it.
		Run("key Escape");
		Assert.True(Find("OptionsPanel").activeSelf);
		Run("key Escape");
		Assert.False(Find("OptionsPanel").activeSelf);
	}

	[Fact]
	public void SkillSpendsStaminaDealsDamageAndLocksUntilTheCooldownEnds()
	{
		StartLevel();
		Run("wait 2");
		var enemy = Hp("Wave1_Enemy1");
		enemy.SetHitpoints(100);
		Run("click Skill0", "wait 0.6");
		Assert.Equal("skill0", Get<Animator>("Model").state);
		// Setting the enemy to 100 makes the skill's two hits, 0.1 and 0.2, show as exactly 99.7.
		Assert.Equal(100 - 0.1 - 0.2, enemy.GetHitPoints(), 5);
		Assert.False(Get<Button>("Skill0").interactable);
		Run("wait 0.9");
		// Timing from the click: the timer reads 6 s at 1.5 seconds, the button is still locked at
		// 7.9 seconds and open again at 8.1 seconds.
		Assert.Equal("6 s", Text("Skill0Timer"));

		Run("wait 6.4");
		Assert.False(Get<Button>("Skill0").interactable);
		Run("wait 0.2");
		Assert.True(Get<Button>("Skill0").interactable);
		Assert.Equal("", Text("Skill0Timer"));
		Assert.Equal(1f, Get<Slider>("Skill0Slider").value);
		Run("click DirectSkill", "wait 0.1");
		Assert.Equal("skill1", Get<Animator>("Model").state);
	}

	[Fact]
	public void ASkillWithoutEnoughStaminaDoesNothing()
	{
		StartLevel();
		Get<MStaminaManager>("StaminaManager").regenPerSecond = 0;
		// With regeneration off, Skill1, Skill0 and Dodge drain the stamina; after the cooldown
		// Skill0 looks ready, but a click does not start it.
		Run("click Skill1", "click Skill0", "click Dodge", "wait 12.5");
		Assert.True(Get<Button>("Skill0").interactable);
		Run("click Skill0");
		Assert.True(Get<Button>("Skill0").interactable);
		Assert.NotEqual("skill0", Get<Animator>("Model").state);
	}

	[Fact]
	public void DodgeTurnsHitsAsideUntilItsDurationEnds()
	{
		PlayerPrefs.SetInt(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, 1);
		StartLevel();
		Run("click Dodge");
		Hit("Hero", 1);
		Assert.Equal(10, Hp("Hero").GetHitPoints());
		Run("wait 3.5");
		Assert.False(MMaskManager.Instance.isPlayerDodging);
		Hit("Hero", 1);
		// After 3.5 seconds the dodge is over, so a hit of 1 lands.
		Assert.Equal(9, Hp("Hero").GetHitPoints(), 5);
	}

	[Fact]
	public void PotionHealsFortyPercentOnceAndThenDoesNothing()
	{
		PlayerPrefs.SetInt(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, 1);
		StartLevel();
		Hit("Hero", 5);
		Run("click Potion");
		Assert.Equal(9, Hp("Hero").GetHitPoints(), 5);
		Assert.Equal("0", Text("PotionLabel"));
		Assert.Equal(1, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_ESTUS_USE_COUNT, 0));
		Assert.Equal("heal", Get<Animator>("Model").state);

		Run("wait 10.5");
		Hit("Hero", 5);
		Run("click Potion");
		// The 10.5-second wait regenerates to 10 and a hit of 5 leaves 5; with no potions left,
		// the click heals nothing.
		Assert.Equal(5, Hp("Hero").GetHitPoints(), 5);
		Assert.Equal(1, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_ESTUS_USE_COUNT, 0));
	}

	[Theory]
	[InlineData(0, 1)]
	[InlineData(9, 2)]
	[InlineData(24, 3)]
	public void PotionUsesReportTheReachedAchievements(int usedBefore, int reported)
	{
		PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_ESTUS_USE_COUNT, usedBefore);
		StartLevel();
		Run("click Potion");
		// Thresholds at 1, 10 and 25 uses: one use from 0, 9 or 24 reaches the first, second or
		// third, and every threshold reached so far is reported.
		Assert.Equal(new[] { "ACHIEVEMENT_ID_ESTUS_1", "ACHIEVEMENT_ID_ESTUS_10", "ACHIEVEMENT_ID_ESTUS_25" }[..reported], PlayGamesManager.Instance.reported);
	}

	[Fact]
	public void LifeStealMaskHealsOnEveryHitUntilItEnds()
	{
		PlayerPrefs.SetInt(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, 1);
		StartLevel();
		Run("wait 1");
		Hit("Hero", 2);
		Run("click MaskLifeSteal");
		// An ApplyDamage message to the Model counts as an attack hit; with the mask on it heals
		// 0.1, taking 8 to 8.1.
		Find("Model").SendMessage("ApplyDamage", null, SendMessageOptions.DontRequireReceiver);
		Assert.Equal(8.1, Hp("Hero").GetHitPoints(), 5);
		Run("wait 10.1");
		Hit("Hero", 2);
		Find("Model").SendMessage("ApplyDamage", null, SendMessageOptions.DontRequireReceiver);
		Assert.Equal(8, Hp("Hero").GetHitPoints(), 5);
	}

	[Fact]
	public void TripleDamageMaskTriplesBothAttacksAndSkills()
	{
		StartLevel();
		Run("wait 2", "click MaskTripleDamage");
		var enemy = Hp("Wave1_Enemy1");
		enemy.SetHitpoints(100);
		Find("Model").SendMessage("ApplyDamage", null, SendMessageOptions.DontRequireReceiver);
		Find("Model").SendMessage("ApplyDamageByType", 1, SendMessageOptions.DontRequireReceiver);
		// Tripled, the attack's 0.1 and the type-1 hit's 0.2 become 0.3 and 0.6.
		Assert.Equal(100 - 0.3 - 0.6, enemy.GetHitPoints(), 5);
	}
}
