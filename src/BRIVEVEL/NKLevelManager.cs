/*
 * Runs the level cycle: Start begins the first level, and each ON_LEVEL_COMPLETE message raises
 * the stored level by one and begins the next. Starting a level counts the load, clears the
 * completion flag, asks for new ambient lights and fades the transition image to clear. Only when
 * that fade ends does it hide the overlay, start the first monster group and respawn the hero.
 * PlayChangeLevelTransition fades the other way, to black, and calls back when done.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace BRIVEVEL
{
	/// <summary>
	/// Starts levels: saves the level reached, fades the transition and starts the first wave.
	/// </summary>
	public class NKLevelManager : MonoBehaviour
	{
		public static NKLevelManager Instance;

		public NKChestManager chestManager;
		public GameObject uiGameOver;
		public GameObject bossButton;
		public GameObject uiTransition;
		public Image transitionImage;
		public MMonsterGroup firstGroup;

		public bool hasCompletedLevel;

		public int LevelLoadCount { get; private set; }

		void Awake ()
		{
			Instance = this;
		}

		void OnEnable ()
		{
			Messenger.AddListener (VALDANIXConstants.ON_LEVEL_COMPLETE, onLevelComplete);
		}

		void OnDisable ()
		{
			Messenger.RemoveListener (VALDANIXConstants.ON_LEVEL_COMPLETE, onLevelComplete);
		}

		void Start ()
		{
			startLevel ();
		}

		public int GetCurrentLevel ()
		{
			// A player with no stored level is on level 1.
			return PlayerPrefs.GetInt (VALDANIXConstants.CURRENT_LEVEL, 1);
		}

		public void showBossButton (bool show)
		{
			bossButton.SetActive (show);
		}

		public void PlayChangeLevelTransition (Action callback)
		{
			uiTransition.SetActive (true);
			transitionImage.DOColor (Color.black, 0.3f).OnComplete (() => callback ());
		}

		void onLevelComplete ()
		{
			PlayerPrefs.SetInt (VALDANIXConstants.CURRENT_LEVEL, GetCurrentLevel () + 1);
			startLevel ();
		}

		void startLevel ()
		{
			LevelLoadCount++;
			hasCompletedLevel = false;
			Messenger.Broadcast (VALDANIXConstants.CHANGE_AMBIENT_LIGHTS);
			Debug.Log ("Level " + GetCurrentLevel () + " started");
			// The hero is respawned after the fade: MPlayer despawns it right after ON_LEVEL_COMPLETE.
			transitionImage.DOColor (new Color (0f, 0f, 0f, 0f), 0.3f).OnComplete (() => {
				uiTransition.SetActive (false);
				firstGroup.StartGroup ();
				NKPlayerManager.Instance.SpawnPlayer ();
			});
		}
	}
}
