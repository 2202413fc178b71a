/*
 * Checks combat in the running game: targeting, level completion and loading, enemy hit-point
 * scaling, armor, regeneration and death. The scene is steered only with prefs, waits and direct
 * hits.
 */
using System.Linq;
using BRIVEVEL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : GameTest
{
	[Fact]
	public void HeroRunsToTheNearestEnemyKillsItAndSeeksTheNext()
	{
		StartLevel();
		Run("wait 2");
		var hero = Find("Hero").transform.position;
		Assert.InRange(Vector3.Distance(hero, Find("Wave1_Enemy1").transform.position), 0f, 2.1f);
		Assert.True(Hp("Wave1_Enemy1").GetHitPoints() < Hp("Wave1_Enemy1").GetTotalHitPoints());

		Run("wait 5");
		Assert.False(Find("Wave1_Enemy1").activeSelf);
		Assert.NotNull(Find("CoinArc(Clone)"));
		Assert.Equal(Find("Wave1_Enemy2").transform, Get<HeroAnimationController>("Hero").target);
	}

	[Fact]
	public void ClearingTheLastGroupCompletesTheLevelAndStartsTheNext()
	{
		StartLevel();
		// Polls in half-second steps for up to 40 seconds until the label reads "Level Complete.",
		// so the test does not depend on how long the wave takes.
		for (int i = 0; i < 80 && Text("StateLabel") != "Level Complete."; i++) Run("wait 0.5");
		Assert.Equal(1, NKLevelManager.Instance.LevelLoadCount);
		Run("wait 4");
		Assert.Equal(2, PlayerPrefs.GetInt(VALDANIXConstants.CURRENT_LEVEL, 0));
		Assert.Equal(2, NKLevelManager.Instance.LevelLoadCount);
		Assert.True(Find("Hero").activeSelf);
		Assert.Equal(Hp("Hero").GetTotalHitPoints(), Hp("Hero").GetHitPoints());
		Assert.True(Find("Wave1_Enemy1").activeSelf);
		// Level 2 enemies have 0.5 × 1.15 × 1.15 = 0.66125 hit points.
		Assert.Equal(0.5 * 1.15 * 1.15, Hp("Wave1_Enemy1").GetTotalHitPoints(), 4);

		// The respawned hero heals once per potion, not once per spawn.
		Hit("Hero", 5);
		Run("click Potion");
		// Worked case: from 10 hit points, a hit of 5 leaves 5, and one potion adds 4 to reach 9.
		Assert.Equal(9, Hp("Hero").GetHitPoints(), 5);
	}

	[Fact]
	public void EveryThirdLevelFliesInAGoldChest()
	{
		StartLevel();
		// Ninety seconds clears levels 1 to 3; reaching level 4 leaves a gold chest pending.
		Run("wait 90");
		Assert.Equal(4, PlayerPrefs.GetInt(VALDANIXConstants.CURRENT_LEVEL, 0));
		Assert.True(Find("GoldChest").activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_PENDING_GOLD, 0));
	}

	[Fact]
	public void EnemiesWearTheHeroDownUntilGameOver()
	{
		PlayerPrefs.SetInt(VALDANIXConstants.CURRENT_LEVEL, 10);
		StartLevel();
		Run("wait 4");
		Assert.True(Hp("Hero").GetHitPoints() < 10);
		Assert.True(Get<Slider>("HealthBar").value < 1f);
		Run("wait 60");
		Assert.True(Hp("Hero").isDead);
		Assert.True(Find("GameOver").activeSelf);
		Assert.Equal("death", Get<Animator>("Model").state);
		Assert.Equal(6, PlayerPrefs.GetInt(VALDANIXConstants.CURRENT_LEVEL, 0));
		Assert.Equal(1, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_DEATH_COUNT, 0));
		Assert.Contains("ACHIEVEMENT_TESTER_KILLER_ID", PlayGamesManager.Instance.reported);
		Assert.Contains("PLAYER/DEATH/Death on 6", MAnalytics.Instance.events);
	}

	[Theory]
	[InlineData(10, 6)]
	[InlineData(3, 1)]
	[InlineData(12, 11)]
	[InlineData(0, 1)]
	public void DeathPicksTheRestartLevel(int level, int restart)
	{
		PlayerPrefs.SetInt(VALDANIXConstants.CURRENT_LEVEL, level);
		StartLevel();
		Hit("Hero", 1000);
		Assert.Equal(restart, PlayerPrefs.GetInt(VALDANIXConstants.CURRENT_LEVEL, 0));
	}

	[Theory]
	[InlineData(3, 0, 1.520875)]
	[InlineData(6, 0, 5.0272)]
	[InlineData(5, 0, 2.011357)]
	[InlineData(5, 60, 150.8518)]
	public void EnemyHitPointsScaleWithTheLevel(int level, int weaponLevel, double multiplier)
	{
		PlayerPrefs.SetInt(VALDANIXConstants.CURRENT_LEVEL, level);
		PlayerPrefs.SetInt(VALDANIXConstants.WEAPON_UPGRADE_LEVEL, weaponLevel);
		StartLevel();
		Assert.Equal(0.5 * multiplier, Hp("Wave1_Enemy1").GetTotalHitPoints(), 3);
	}

	[Theory]
	[InlineData(0, 1.0, 1.0)]
	[InlineData(18, 1.0, 0.23)]
	[InlineData(4, 0.21, 0.23)]
	public void ArmorLowersDamageButNeverBelowTheFloor(int armorLevel, double damage, double taken)
	{
		PlayerPrefs.SetInt(VALDANIXConstants.ARMOR_UPGRADE_LEVEL, armorLevel);
		// Stores the control mode that the AutoBattle button saves, so only the scripted hits
		// change the hit points.
		PlayerPrefs.SetInt(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, 1);
		StartLevel();
		var hp = Hp("Hero");
		double before = hp.GetHitPoints();
		Hit("Hero", damage);
		Assert.Equal(taken, before - hp.GetHitPoints(), 5);
	}

	[Fact]
	public void HitPointsRegenerateTwoSecondsAfterAHitOutOfCombat()
	{
		PlayerPrefs.SetInt(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, 1);
		StartLevel();
		Run("wait 1");
		Hit("Hero", 3);
		Run("wait 1.5");
		// Worked case: 1.5 seconds after a hit of 3 the hero still has 7; two seconds later it is
		// back at 10, with the bar full and green.
		Assert.Equal(7, Hp("Hero").GetHitPoints(), 5);
		Run("wait 2");
		Assert.Equal(10, Hp("Hero").GetHitPoints(), 5);
		Assert.Equal(1f, Get<Slider>("HealthBar").value, 3);
		Assert.Equal(Color.green, Get<Image>("HealthFill").color);

		// A hit during the regeneration lowers the hit points instead of ending it at full.
		Hit("Hero", 3);
		Run("wait 2.5");
		Hit("Hero", 3);
		Assert.InRange(Hp("Hero").GetHitPoints(), 4, 7);
	}
}
