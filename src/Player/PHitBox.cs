/*
 * Trigger volume that starts the attack animation and records an Enemy-tagged collider as in range
 * while it stays inside and targets exist, then removes it from that list on exit.
 */
using UnityEngine;

namespace Player
{
    public class PHitBox : MonoBehaviour
    {
        public PTargeting mTarget;

        void OnTriggerStay(Collider other)
        {
            if (other.gameObject.tag.Equals("Enemy") && mTarget.GetTargetCount() > 0)
            {
	            mTarget.PlayAttackAnim();
				mTarget.AddToInRangeTargets(other.gameObject.transform);
            }
        }

        void OnTriggerExit(Collider other)
        {
			if (other.gameObject.tag.Equals("Enemy"))
			{
                mTarget.RemoveFromInRangeTargets(other.gameObject.transform);
			}
        }
    }
}
