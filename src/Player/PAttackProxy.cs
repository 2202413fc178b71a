/*
 * Passes damage, typed damage and skill-end calls straight through to the assigned agent with no
 * logic of its own, so mPlayer must be set before any call.
 */
using UnityEngine;
using SimpleJSON;
using com.ootii.Messages;
using com.ootii.Actors;
using com.ootii.Actors.LifeCores;

namespace Player
{
    public class PAttackProxy : MonoBehaviour
    {
        public MAgent mPlayer;
        // Use this for initialization
        void Start()
        {
        }

        public void ApplyDamage()
        {
            mPlayer.ApplyDamage();
        }

        public void ApplyDamageByType(int type)
        {
            mPlayer.ApplyDamageByType(type);
        }

        public void OnSkillEnd()
        {
            mPlayer.OnSkillEnd();
        }
    }
}
