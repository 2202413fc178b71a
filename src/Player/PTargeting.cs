/*
 * Keeps two lists for the hero: enemies reported by the range trigger and enemies inside the
 * damage hit box. It also tracks the current target that it passes to the animation controller.
 * The first enemy added while no target is set becomes current. When an enemy is killed, it leaves
 * the damage list and the nearest other active enemy becomes the target; if there is none, the
 * hero idles and the damage list is cleared.
 */
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;
using nasgar.util;

namespace Player
{
    public class PTargeting : MonoBehaviour
    {
        public HeroAnimationController animationController;
        public Transform currentTarget
        {
            get
            {
                return this._currentTarget;
            }
            set
            {
                this._currentTarget = value;
            }
        }

        /// <summary>
        /// Both lists are serialized so they show in the Inspector, but OnEnable clears them, so
        /// their contents do not survive a disable.
        /// </summary>
        [SerializeField]
        private List<Transform> _targets = new List<Transform>();
        [SerializeField]
        private List<Transform> _inRangeTargets = new List<Transform>();

        private Transform _currentTarget;

        void OnEnable()
        {
            _targets.Clear();
            _inRangeTargets.Clear();
        }

        // Use this for initialization
        void Start()
        {
        }

        public void PlayAttackAnim()
        {
            animationController.canMove = false;
            animationController.PlayAttackAnim();
        }

        public void SetTargets(List<Transform> targets)
        {
            _targets = new List<Transform>(targets);
        }

        public void AddToTargets(Transform target)
        {
            // Duplicates are ignored, so the repeated OnTriggerStay calls for the same enemy add
            // it only once.
            if (!_targets.Contains(target))
            {
                if (currentTarget == null)
                {
                    currentTarget = target;
                    animationController.target = currentTarget;
                }

                _targets.Add(target);
            }
        }

        public void RemoveFromTargets(Transform target)
        {
            if (_targets.Count > 0 && _targets.Contains(target))
            {
                _targets.Remove(target);

                // Any successful removal stops the attack and makes the controller seek again,
                // even when the removed enemy was not the current target.
                animationController.StopAttackAnim();
                animationController.SeekTarget();
            }
        }

        public void AddToInRangeTargets(Transform target)
        {
            if (!_inRangeTargets.Contains(target))
            {
                _inRangeTargets.Add(target);
            }
        }

        public void RemoveFromInRangeTargets(Transform target)
        {
            if (_inRangeTargets.Count > 0 && _inRangeTargets.Contains(target))
            {
                _inRangeTargets.Remove(target);
            }
        }

        /// <summary>
        /// The killed enemy stays in _targets; getTargetFromTargetList skips it by instance ID
        /// instead.
        /// </summary>
        public void RemoveKilledTarget(Transform target)
        {
            if (_inRangeTargets.Contains(target))
            {
                int i = 0;
                for (int cnt = 0; cnt < _inRangeTargets.Count; cnt++)
                {
                    if (target.GetInstanceID().Equals(_inRangeTargets[cnt].GetInstanceID()))
                    {
                        i = cnt;
                        break;
                    }
                }

                _inRangeTargets.RemoveAt(i);
            }

            currentTarget = getTargetFromTargetList(target);
            if (currentTarget)
            {
                animationController.target = currentTarget;
                animationController.SeekTarget();
            }
            else
            {
                // With no alternative target, stale in-range entries are dropped as well.
                _inRangeTargets.Clear();
                animationController.StayIdle();
            }
        }

        /// <summary>
        /// Nearest-target search in which -1 marks no candidate yet; distances 5 then 3 end with
        /// the entry at 3. Entries matching t or with inactive GameObjects are skipped, and a null
        /// t yields null.
        /// </summary>
        Transform getTargetFromTargetList(Transform t)
        {
            float distance = -1f;
            int targetIndex = -1;
            for (int i = 0; i < _targets.Count; i++)
            {
                if (t)
                {
                    if (!_targets[i].GetInstanceID().Equals(t.GetInstanceID()) && _targets[i].gameObject.activeSelf)
                    {
                        float dist = Vector3.Distance(transform.position, _targets[i].position);
                        if (distance == -1f)
                        {
                            distance = dist;
                            targetIndex = i;
                        }
                        else
                        {
                            if (distance > dist)
                            {
                                distance = dist;
                                targetIndex = i;
                            }
                        }
                    }
                }
                
            }
            if (targetIndex > -1)
            {
                return _targets[targetIndex];
            }
            return null;
        }

        /// <summary>
        /// Counts every tracked enemy, including killed ones still in the list; PHitBox attacks
        /// only when this is above zero.
        /// </summary>
        public int GetTargetCount()
        {
            return _targets.Count;
        }

        /// <summary>
        /// Returns the live list rather than a copy, so callers see later changes and can modify
        /// it.
        /// </summary>
        public List<Transform> GetEnemiesInDamageRange()
        {
            return _inRangeTargets;
        }
    } 
}
