/*
 * Drives the player hero. It wires health, kill, wave and mask events in OnEnable and unwires them
 * in OnDisable, follows the control manager's auto or manual mode, and turns attack calls into
 * TakeDamage messages sent to each enemy in damage range. Mask activations set flags that raise or
 * redirect weapon damage. Clearing the last wave group runs the level-end path: chest effect, boss
 * broadcast, a 1 s pause, a level transition, a 2 s wait, completion broadcasts and despawn. Death
 * rolls the saved level back to a checkpoint and records the death.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UniRx;

namespace Player {
	public class MPlayer : MAgent {
		public const string MASK_LIFE_STEAL = "com.telderen.nonstopknight_mask_madness";
		public const string MASK_DAMAGE_BOOST = "com.telderen.nonstopknight_mask_majora";

		public PTargeting mTargeting;
		public HeroAnimationController mAnimation;
		public MStatController mStats;

		public XftWeapon.XWeaponTrail leftTrail;
		public XftWeapon.XWeaponTrail rightTrail;

		public Renderer[] playerMat;

		private bool lifeStealActivated;
		private bool damageBoostActivated;

		[SerializeField]
		private MPlayerManualControl playerManualControl;

		public Color m_FullHealthColor = Color.green;
		public Color m_ZeroHealthColor = Color.red;

		private DamageModel damageData = new DamageModel ();
		private MControlManager controlManager;

		private bool isAutoBattle;

		public bool IsAutoBattle {
			get {return isAutoBattle;}
		}

		[SerializeField]
		private GameObject meshEffectPrefab;

		private GameObject fxInstance;

		/// <summary>
		/// Held so OnDisable can dispose the animation subscriptions made in initPlayer.
		/// </summary>
		private System.IDisposable movementSubscription;
		private System.IDisposable inCombatSubscription;

		void OnEnable() {
			mHitPoints.onAgentKilled += onAgentKilled;
			mHitPoints.onHealthUpdate += onUpdatePlayerHealth;
			Messenger.AddListener<Transform>(VALDANIXConstants.ON_ENEMY_KILLED, onTargetKilled);
			Messenger.AddListener (VALDANIXConstants.ENEMY_KILL_COMMAND, onEnemyKillCommand);
			Messenger.AddListener<MMonsterGroup>(VALDANIXConstants.ON_WAVE_GROUP_CLEARED, onWaveGroupCleared);
            Messenger.AddListener(VALDANIXConstants.EARLY_BOSS_KILLED_TRIGGER, onInstantBossKilled);

            // Registers this player with the mask manager so its buff start and end events reach
            // the flag handlers below.
            if (MMaskManager.Instance) {
				MMaskManager.Instance.player = this;
				MMaskManager.Instance.onMaskActive += onMaskActivated;
				MMaskManager.Instance.onBuffDeactivated += onMaskBuffEnded;
			}

			mAnimation.speed = 8f;
			mAnimation.animation.SetFloat("animSpeed", 1.3f);
			mAnimation.OnPlayerHealed += onPlayerHealed;

			initPlayerFX ();

			// initPlayer runs 1 s later and is found by name, so this string must match that
			// method's name.
			Invoke ("initPlayer", 1f);
		}

		private void initPlayer() {
			// While moving, the weapon trails fade out over 1 s; when standing, they are switched
			// back on.
			movementSubscription = mAnimation.movementProp.Subscribe (isMoving => {
				if(isMoving){
					leftTrail.StopSmoothly(1f);
					rightTrail.StopSmoothly(1f);
				}else{
					leftTrail.Activate();
					rightTrail.Activate();
				}
			});
			
			// Health regeneration is paused during combat and restarted once combat ends.
			inCombatSubscription = mAnimation.inCombatProp.Subscribe(inCombat =>{
				if(inCombat){
					mHitPoints.cancelAutoRegenInvoke();
					
				}else{
					mHitPoints.startAutoRegenInvoke();
				}
			});
		}

		private void initPlayerFX() {
			fxInstance = GameObject.Instantiate(meshEffectPrefab);
			// The effect is parented to the first renderer's transform at zero offset, so
			// playerMat needs at least one entry.
			fxInstance.transform.parent = playerMat[0].transform;
			fxInstance.transform.localPosition = Vector3.zero;
			fxInstance.transform.localRotation = new Quaternion();

			PSMeshRendererUpdater psm = fxInstance.GetComponent<PSMeshRendererUpdater>();
			psm.UpdateMeshEffect (this.gameObject);
		}

		void OnDisable() {
			mHitPoints.onAgentKilled -= onAgentKilled;
			mHitPoints.onHealthUpdate -= onUpdatePlayerHealth;
            Messenger.RemoveListener<Transform>(VALDANIXConstants.ON_ENEMY_KILLED, onTargetKilled);
			Messenger.RemoveListener (VALDANIXConstants.ENEMY_KILL_COMMAND, onEnemyKillCommand);
			Messenger.RemoveListener<MMonsterGroup>(VALDANIXConstants.ON_WAVE_GROUP_CLEARED, onWaveGroupCleared);
            Messenger.RemoveListener(VALDANIXConstants.EARLY_BOSS_KILLED_TRIGGER, onInstantBossKilled);

            if (MMaskManager.Instance) {
				MMaskManager.Instance.onMaskActive -= onMaskActivated;
				MMaskManager.Instance.onBuffDeactivated -= onMaskBuffEnded;
			}

			mAnimation.OnPlayerHealed -= onPlayerHealed;
			if (movementSubscription != null) {
				movementSubscription.Dispose ();
				inCombatSubscription.Dispose ();
			}

			if (fxInstance) {
				Destroy(fxInstance);
			}
		}

		public override void Start() {
			base.Start ();

			if(controlManager == null) {
				controlManager = FindObjectOfType<MControlManager>();
				controlManager.initAutoBattleControl();

                // UniRx ReactiveProperty sends its current value on subscription, so the mode is
                // applied at once and again on each toggle. The joystick and animation references
                // are handed to manual control each time.
                controlManager.playerControlProp.Subscribe(value =>{
                    isAutoBattle = value;
					mAnimation.SetAutoBattle(value);
					playerManualControl.SetAutoBattle(value);

					playerManualControl.SetJoystick(controlManager.mJoystick);
					playerManualControl.SetAnimationControl(mAnimation);
					
					if(isAutoBattle){
						mAnimation.SeekTarget();
					}else{
						mAnimation.PreventMovement();
					}
				});
			}
		}

		/// <summary>
		/// Death rolls the saved level back to the first level of its five-level block.
		/// </summary>
		private void onAgentKilled() {
			int currLevel = BRIVEVEL.NKLevelManager.Instance.GetCurrentLevel();
			// Traces: level 10 gives 6, level 3 gives 1, level 12 gives 2*5+1 = 11, and level 0
			// falls to the last branch and gives 1.
			if (currLevel > 0 && currLevel % 5 == 0) {
				currLevel -= 4;				
			} else if (currLevel > 0 && currLevel < 5) {
				currLevel = 1;
			} else {
				int factor = Mathf.CeilToInt(currLevel / 5);
				int level = factor * 5;
				currLevel = level + 1;
			}
			
			PlayerPrefs.SetInt (VALDANIXConstants.CURRENT_LEVEL, currLevel);

			mAnimation.PlayDeathAnimation ();
			BRIVEVEL.NKLevelManager.Instance.uiGameOver.SetActive (true);

			BRIVEVEL.NKPlayerManager.Instance.savePlayerGold (true);

			int playerDeathCount = PlayerPrefs.GetInt (VALDANIXConstants.PLAYER_DEATH_COUNT, 0);
			playerDeathCount += 1;
			PlayerPrefs.SetInt (VALDANIXConstants.PLAYER_DEATH_COUNT, playerDeathCount);
			
			checkPlayerDeathAchievements(playerDeathCount);
			
			MAnalytics.Instance.LogEvent ("PLAYER", "DEATH", "Death on " + BRIVEVEL.NKLevelManager.Instance.GetCurrentLevel ());
		}
		
		private void checkPlayerDeathAchievements(int deathCount){
			// tester killer
			if(PlayGamesManager.Instance){
				// Both checks run on every death, so the first report repeats on each later death
				// and the second starts at 99.
				if(deathCount >= 1){
					PlayGamesManager.Instance.ReportProgress("ACHIEVEMENT_TESTER_KILLER_ID");
				}

				// fantastically feeble
				if(deathCount >= 99){
					PlayGamesManager.Instance.ReportProgress("ACHIEVEMENT_FANTASTICALLY_FEEBLE_ID");
				}
			}
		}

		private void onUpdatePlayerHealth(double currentHP, double totalHP) {
			// The health ratio runs from 0 to 1 and also blends the fill color from
			// m_ZeroHealthColor to m_FullHealthColor in onHealthUpdateTick. At 50 of 200 HP, the
			// slider tweens toward 0.25 over 0.3 s.
			float newVal = ((float)currentHP / (float)totalHP);
			float prevVal = BRIVEVEL.NKPlayerManager.Instance.playerHealthSlider.value;
			
			// Killing the earlier tween stops it writing the slider, so the new tween starts from
			// the shown value.
			DOTween.Kill ("health_tween");
			
			DOTween.To (onHealthUpdateTick, prevVal, newVal, 0.3f).SetId ("health_tween");
		}
		
		private void onHealthUpdateTick(float value) {
			BRIVEVEL.NKPlayerManager.Instance.healthFillImage.color = Color.Lerp ( m_ZeroHealthColor, m_FullHealthColor, value);
			BRIVEVEL.NKPlayerManager.Instance.playerHealthSlider.value = value;
		}

		private void onPlayerHealed(){
			mHitPoints.HealPlayerByPercent (0.4f);
		}

		public override void ApplyDamageByType (int type) {
			base.ApplyDamageByType (type);

			double damage = BRIVEVEL.NKPlayerUpgradeManager.Instance.GetWeaponDamage ();

			switch (type) {
			case 0: // normal
				break;
			case 1: // crit
				// A crit (type 1) doubles the weapon damage; any other type leaves it unchanged.
				damage *= 2f;
				break;
		
			default:
				break;
			}

			// buffs
			if (lifeStealActivated) {
				mHitPoints.SetLifeSteal (damage);
			} else if (damageBoostActivated) {
				damage *= 3;
			}

			// One DamageModel instance is reused for every hit and every target, with its fields
			// overwritten on each call.
			damageData.damage = damage;
			damageData.critChance = MMaskManager.Instance.GetWeaponCriticalRate ();
			
			if (mTargeting.GetTargetCount () > 0) {
				// The target list is fetched again on each iteration. Every entry is sent
				// TakeDamage, and enemies without that method ignore it.
				for (int i = 0; i < mTargeting.GetEnemiesInDamageRange().Count; i++) {
					Transform target = mTargeting.GetEnemiesInDamageRange()[i];
					target.SendMessage ("TakeDamage", damageData, SendMessageOptions.DontRequireReceiver);
				}
			}
		}
		
		/// <summary>
		/// Same as ApplyDamageByType, but without the crit multiplier.
		/// </summary>
		public override void ApplyDamage() {
			base.ApplyDamage();
			
			double damage = BRIVEVEL.NKPlayerUpgradeManager.Instance.GetWeaponDamage ();

			// buffs
			if (lifeStealActivated) {
				mHitPoints.SetLifeSteal (damage);
			} else if (damageBoostActivated) {
				damage *= 3;
			}
			
			damageData.damage = damage;
			damageData.critChance = MMaskManager.Instance.GetWeaponCriticalRate ();
			
			if (mTargeting.GetTargetCount () > 0) {
				for (int i = 0; i < mTargeting.GetEnemiesInDamageRange().Count; i++) {
					Transform target = mTargeting.GetEnemiesInDamageRange()[i];
					target.SendMessage ("TakeDamage", damageData, SendMessageOptions.DontRequireReceiver);
				}
			}
		}

		public override void OnSkillEnd() {
			base.OnSkillEnd ();
	
			mAnimation.OnSkillEnded ();
			mAnimation.SeekTarget ();
		}

		/// <summary>
		/// After a kill, the coin effect plays, the hero seeks a new target, and the dead transform
		/// leaves the targeting list.
		/// </summary>
		public void onTargetKilled(Transform target) {
			BRIVEVEL.NKFXManager.Instance.ShowCoinFX ();
			mAnimation.SeekTarget ();
			mTargeting.RemoveKilledTarget (target);
		}

		public void onWaveGroupCleared(MMonsterGroup nextGroup) {
			// A non-null next group replaces the targets; null means the level's last group is
			// cleared.
			if (nextGroup) {
				mTargeting.SetTargets (nextGroup.GetWaveMonsterList ());
			} else {
				Debug.Log ("No more wave, go to next level.");
				
				// The gold chest effect plays when LevelLoadCount is a multiple of
				// GOLD_CHEST_SPAWN_FREQUENCY, and every fifth level counts as a boss level.
				if(BRIVEVEL.NKLevelManager.Instance && BRIVEVEL.NKLevelManager.Instance.LevelLoadCount % VALDANIXConstants.GOLD_CHEST_SPAWN_FREQUENCY == 0) {
					BRIVEVEL.NKFXManager.Instance.ShowGoldChestFX();
				}
				
				if(BRIVEVEL.NKLevelManager.Instance.GetCurrentLevel() % 5 == 0) {
					Messenger.Broadcast(VALDANIXConstants.LEVEL_BOSS_KILLED);
				}
				
				BRIVEVEL.NKLevelManager.Instance.showBossButton(false);
				BRIVEVEL.NKLevelManager.Instance.hasCompletedLevel = true;
				
				mAnimation.PreventMovement();
				
				TmpStateUpdate.Instance.updateState("Level Complete.");
				
				// The level change runs as a 1 s pause, the transition, and a 2 s wait, then
				// startNextLevel sends the broadcasts and despawns the player.
				StartCoroutine (nextLevelPause ());
			}
		}

		private void onEnemyKillCommand() {
			mAnimation.StopMovement ();
		}

		private IEnumerator nextLevelPause () {
			yield return new WaitForSeconds (1f);
			BRIVEVEL.NKLevelManager.Instance.PlayChangeLevelTransition (() => {
				StartCoroutine (startNextLevel());
			});
		}

		private IEnumerator startNextLevel() {		
			yield return new WaitForSeconds (2f);
			bool nextLevelIsBoss = false;
			
			if(BRIVEVEL.NKLevelManager.Instance) {
				int currentLevel = BRIVEVEL.NKLevelManager.Instance.GetCurrentLevel();
				currentLevel = currentLevel + 1;
				// The boss flag describes the next level: current level 9 becomes 10, which is a
				// boss level.
				if(currentLevel % 5 == 0) {				
					nextLevelIsBoss = true;
				}
			}
			
			Messenger.Broadcast<bool>(VALDANIXConstants.ON_BOSS_LEVEL_COMPLETE, nextLevelIsBoss);
			Messenger.Broadcast (VALDANIXConstants.ON_LEVEL_COMPLETE);
			BRIVEVEL.NKPlayerManager.Instance.DespawnPlayer();
			
		}

		/// <summary>
		/// Flags are keyed by the MASK_LIFE_STEAL and MASK_DAMAGE_BOOST strings; other strings are
		/// ignored, and onMaskBuffEnded clears the same flags.
		/// </summary>
		private void onMaskActivated(string type){
			switch (type) {
			case MASK_LIFE_STEAL:
				lifeStealActivated = true;
				break;
			case MASK_DAMAGE_BOOST:
				damageBoostActivated = true;
				break;
			default:
				break;
			}
		}
		
		private void onMaskBuffEnded(string type){
			switch (type) {
			case MASK_LIFE_STEAL:
				lifeStealActivated = false;
				break;
			case MASK_DAMAGE_BOOST:
				damageBoostActivated = false;
				break;
			default:
				break;
			}
		}

        private void onInstantBossKilled() {
            mAnimation.PreventMovement();
        }
	}
}
