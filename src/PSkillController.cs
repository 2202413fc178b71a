/*
 * Forwards a skill index to the singleton player manager's controller, skipping the call when no
 * instance exists.
 */
using UnityEngine;

public class PSkillController : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    public void ExecuteSkill(int i)
    {
        if (BRIVEVEL.NKPlayerManager.Instance)
        {
            BRIVEVEL.NKPlayerManager.Instance.playerController.PlaySkill(i);
        }
    }
}
