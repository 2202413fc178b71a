/*
 * Checks panels and presentation in a started level: the store slide, the speed buttons, ambient
 * light picks and timed effect despawning.
 */
using System.Linq;
using Lean;
using UnityEngine;
using Xunit;

public class PanelTests : GameTest
{
	[Fact]
	public void StoreSlidesInRaisesTheCamerasAndSlowsTime()
	{
		StartLevel();
		Run("click ShowStore", "wait 1");
		Assert.True(Find("StorePanel").activeSelf);
		// While the store is shown, both camera viewports start 0.3 up and time runs at 0.7;
		// hiding it restores 0 and 1.
		Assert.Equal(0f, Find("StorePanel").transform.position.y);
		Assert.Equal(0.3f, Get<Camera>("MainCamera").rect.y);
		Assert.Equal(0.3f, Get<Camera>("UICamera").rect.y);
		Assert.Equal(0.7f, Time.timeScale);
		Run("click HideStore", "wait 1");
		Assert.False(Find("StorePanel").activeSelf);
		Assert.Equal(0f, Get<Camera>("MainCamera").rect.y);
		Assert.Equal(0f, Get<Camera>("UICamera").rect.y);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void SpeedButtonsStepBetweenOneAndOneAndAHalf()
	{
		StartLevel();
		// Twelve clicks go past the top, so the speed must stop at 1.5; the hero's move speed goes
		// from 6 at 1 to 10 at 1.5.
		for (int i = 0; i < 12; i++) Run("click SpeedUp");
		Assert.Equal("1.5", Text("SpeedLabel"));
		Assert.Equal(1.5f, Get<Animator>("Model").GetFloat("animSpeed"));
		Assert.Equal(10f, Get<HeroAnimationController>("Hero").speed, 3);
		for (int i = 0; i < 12; i++) Run("click SpeedDown");
		Assert.Equal("1", Text("SpeedLabel"));
		Assert.Equal(6f, Get<HeroAnimationController>("Hero").speed, 3);
	}

	[Fact]
	public void EachLevelStartPicksAnAmbientColour()
	{
		StartLevel();
		var ambient = Get<MAmbientLightManager>("AmbientLight");
		var seen = Enumerable.Range(0, 20).Select(i => { Messenger.Broadcast(VALDANIXConstants.CHANGE_AMBIENT_LIGHTS); return Get<Light>("AmbientLight").color; }).Distinct().ToList();
		Assert.All(seen, c => Assert.Contains(c, ambient.ambientColors));
		Assert.True(seen.Count > 1);
	}

	[Fact]
	public void EffectsDespawnAfterTheirLifetime()
	{
		StartLevel();
		Assert.NotNull(Find("MeshEffect(Clone)"));
		Run("wait 2.5");
		Assert.Null(Find("MeshEffect(Clone)"));

		var effect = new GameObject("Spark");
		effect.SetActive(false);
		var despawn = effect.AddComponent<MAutoDespawn>();
		despawn.isPooled = true;
		// Registering the object as an asset lets LeanPool spawn it; after its lifetime the clone
		// goes inactive, and the next Spawn returns that same instance.
		EngineLoop.MakeAsset(effect);
		var clone = LeanPool.Spawn(effect);
		Run("wait 1.1");
		Assert.False(clone.activeSelf);
		Assert.Same(clone, LeanPool.Spawn(effect));
	}
}
