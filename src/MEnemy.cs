using UnityEngine;

/// <summary>
/// Enemy agent: attacks the hero while the hero stays in its trigger.
/// </summary>
public class MEnemy : MAgent {
	public double damage;
	public Animator animation;

	private MHitpoints hero;
	private bool isAttacking;

	void OnTriggerStay(Collider other) {
		if (other.gameObject.tag == "Player") {
			MHitpoints hp = other.gameObject.GetComponent<MHitpoints>();
			if (hp != null && !hp.isDead) {
				hero = hp;
				if (!isAttacking) {
					isAttacking = true;
					animation.Play("attack");
				}
			}
		}
	}

	void OnTriggerExit(Collider other) {
		if (hero != null && other.gameObject == hero.gameObject) {
			stopAttack();
		}
	}

	// Called by the attack clip's event through PAttackProxy.
	public override void ApplyDamage() {
		if (hero != null && hero.gameObject.activeSelf && !hero.isDead) {
			hero.SendMessage("TakeDamage", new DamageModel { damage = damage }, SendMessageOptions.DontRequireReceiver);
		} else {
			stopAttack();
		}
	}

	void stopAttack() {
		isAttacking = false;
		hero = null;
		animation.Play("idle");
	}

	void OnDisable() {
		isAttacking = false;
		hero = null;
	}
}
