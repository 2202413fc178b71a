/*
 * Starts from the main menu: the first frame applies the potion defaults and the stored mute
 * setting, and Play loads the level, drops the menu and keeps the helper and ads objects.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void PlayLoadsTheLevelWithPotionDefaultsAndTheHelperKept()
	{
		PlayerPrefs.SetInt(VALDANIXConstants.OPTIONS_SOUND_TOGGLE_STATE, 0);
		Program.Start();
		Run("wait 0.1");
		Assert.Equal(1, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_POTION_COUNT, 0));
		Assert.Equal(1, PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_TOTAL_POTION_COUNT, 0));
		Assert.Equal(0f, AudioListener.volume);
		Assert.Null(Find("Hero"));

		Run("click Play", "wait 1");
		Assert.True(Find("Hero").activeInHierarchy);
		Assert.Null(Find("MainMenu"));
		Assert.NotNull(Find("MessengerHelper"));
		Assert.NotNull(Find("VideoAds"));
	}
}
