/*
 * Holds, behind a static Instance, the two equipped weapons and the potion and dodge cooldowns.
 * Start keeps the potion label in step with clicks and the stored count, and clears the dodging
 * flag when the dodge cooldown ends, so both cooldown fields must be set before Start. A mask runs
 * as a coroutine that raises onMaskActive, waits maskDuration seconds and raises onBuffDeactivated
 * with the same type.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using nasgar.data;

/// <summary>
/// Holds the equipped weapons, the potion and dodge buttons, and runs the mask buffs.
/// </summary>
public class MMaskManager : MonoBehaviour {
	public static MMaskManager Instance;

	public Player.MPlayer player;
	public bool isPlayerDodging;

	public Weapon leftWeapon;
	public Weapon rightWeapon;
	public PWeaponHandler leftWeaponHandler;
	public PWeaponHandler rightWeaponHandler;

	public MCoolDown potionCoolDown;
	public MCoolDown dodgeCoolDown;
	public Text potionLabel;
	public float maskDuration;

	public delegate void onMaskEvent(string type);
	public event onMaskEvent onMaskActive;
	public event onMaskEvent onBuffDeactivated;

	void Awake() {
		Instance = this;
	}

	void Start() {
		potionCoolDown.OnSkillClicked += count => potionLabel.text = count.ToString();
		dodgeCoolDown.onSkillCDCompleted += () => isPlayerDodging = false;
		OnResetPots();
	}

	public void OnResetPots() {
		potionLabel.text = PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_POTION_COUNT, 0).ToString();
	}

	public float GetWeaponCriticalRate() {
		float total = 0f;
		int count = 0;
		foreach (Weapon w in new Weapon[] { leftWeapon, rightWeapon }) {
			if (w != null && w.weaponData != null) {
				total += w.weaponData.criticalRating;
				count++;
			}
		}
		// Averages the critical rating of weapons that have data: 5 and 12 give 8.5; with none
		// equipped it falls back to 5.
		return count > 0 ? total / count : 5f;
	}

	public void ActivateMask(string type) {
		StartCoroutine(runMask(type));
	}

	IEnumerator runMask(string type) {
		if (onMaskActive != null) {
			onMaskActive(type);
		}
		yield return new WaitForSeconds(maskDuration);
		if (onBuffDeactivated != null) {
			onBuffDeactivated(type);
		}
	}
}
