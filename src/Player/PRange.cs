/*
 * Trigger volume that adds each Enemy-tagged collider staying inside to the targeting list;
 * exiting leaves the list unchanged, so entries persist after an enemy leaves.
 */
using UnityEngine;

namespace Player
{
    public class PRange : MonoBehaviour
    {
        public PTargeting PlayerTargetHandler;

        // Use this for initialization
        void Start()
        {
        }

        void OnTriggerStay(Collider other)
        {
			if (other.gameObject.tag.Equals("Enemy"))
			{
                PlayerTargetHandler.AddToTargets(other.gameObject.transform);
			}
        }

        void OnTriggerExit(Collider other)
        {
			if (other.gameObject.tag.Equals("Enemy"))
			{
			}
        }
    }
}
