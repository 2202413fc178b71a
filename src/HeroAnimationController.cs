/*
 * Drives the hero's Animator and, only while auto battle is on, walks the hero toward its target.
 * Flags for attacking, skill use and death decide which clip may start, so repeated calls such as
 * PlayAttackAnim do not restart a clip already playing. Two reactive properties publish whether
 * the hero moved this frame and whether it is in combat. A skill stays in progress until
 * OnSkillEnded clears it.
 */
using UnityEngine;
using UniRx;

/// <summary>
/// Plays the hero's clips and, in auto battle, runs the hero to its target.
/// </summary>
public class HeroAnimationController : MonoBehaviour {
	public Animator animation;
	public float speed;
	public bool canMove;
	public Transform target;
	public float stopDistance = 1.5f;

	public ReactiveProperty<bool> movementProp = new ReactiveProperty<bool>();
	public ReactiveProperty<bool> inCombatProp = new ReactiveProperty<bool>();

	public delegate void onPlayerHealed();
	public event onPlayerHealed OnPlayerHealed;

	private bool isAutoBattle;
	private bool isAttacking;
	private bool isUsingSkill;
	private bool isDead;

	void OnEnable() {
		isAttacking = false;
		isUsingSkill = false;
		isDead = false;
		// Each enable copies the auto-battle flag into canMove, so a respawned hero in manual mode
		// does not walk; SetAutoBattle alone does not change canMove.
		canMove = isAutoBattle;
	}

	void Update() {
		if (!isAutoBattle) {
			return;
		}

		bool moved = false;
		if (canMove && !isUsingSkill && !isDead && target != null && target.gameObject.activeSelf) {
			Vector3 pos = transform.position;
			Vector3 goal = target.position;
			// The goal is flattened to the hero's own height, so only horizontal distance counts.
			goal.y = pos.y;
			float dist = Vector3.Distance(pos, goal);
			if (dist > stopDistance) {
				// The step is capped at dist - stopDistance so the hero halts exactly at
				// stopDistance: speed 5, deltaTime 0.1 and dist 1.8 give min(0.5, 0.3) = 0.3,
				// ending 1.5 away.
				transform.position = Vector3.MoveTowards(pos, goal, Mathf.Min(speed * Time.deltaTime, dist - stopDistance));
				moved = true;
			}
		}

		// Run starts only on the frame movement begins; idle is played only when movement stops
		// and no attack, skill or death owns the clip.
		if (moved && !movementProp.Value) {
			animation.Play("run");
		} else if (!moved && movementProp.Value && !isAttacking && !isUsingSkill && !isDead) {
			animation.Play("idle");
		}
		movementProp.Value = moved;
	}

	public void SetAutoBattle(bool autoBattle) {
		isAutoBattle = autoBattle;
	}

	public void SeekTarget() {
		canMove = true;
		StopAttackAnim();
		inCombatProp.Value = false;
	}

	public void PreventMovement() {
		canMove = false;
		movementProp.Value = false;
	}

	public void StopMovement() {
		movementProp.Value = false;
		if (!isAttacking) {
			animation.Play("idle");
		}
	}

	public void StayIdle() {
		isAttacking = false;
		inCombatProp.Value = false;
		animation.Play("idle");
	}

	public void PlayAttackAnim() {
		if (!isAttacking && !isUsingSkill && !isDead) {
			isAttacking = true;
			animation.Play("attack");
		}
		inCombatProp.Value = true;
	}

	public void StopAttackAnim() {
		if (isAttacking) {
			isAttacking = false;
			animation.Play("idle");
		}
	}

	public void PlayDeathAnimation() {
		isDead = true;
		isAttacking = false;
		canMove = false;
		movementProp.Value = false;
		animation.Play("death");
	}

	public void OnSkillEnded() {
		isUsingSkill = false;
	}

	public void PlaySkill(int index) {
		isUsingSkill = true;
		isAttacking = false;
		inCombatProp.Value = true;
		animation.Play("skill" + index);
	}

	public void HealPlayer() {
		// The heal clip replaces the attack loop, which restarts while an enemy is in reach.
		isAttacking = false;
		animation.Play("heal");
		if (OnPlayerHealed != null) {
			OnPlayerHealed();
		}
	}
}
