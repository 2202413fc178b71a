using UnityEngine;

/// <summary>
/// Base of the hero and the enemies: its hit points and the animation-event hooks.
/// </summary>
public class MAgent : MonoBehaviour {
	public MHitpoints mHitPoints;

	void Awake() {
		if (mHitPoints == null) {
			mHitPoints = GetComponent<MHitpoints>();
		}
	}

	public virtual void Start() {
	}

	public virtual void ApplyDamage() {
	}

	public virtual void ApplyDamageByType(int type) {
	}

	public virtual void OnSkillEnd() {
	}
}
