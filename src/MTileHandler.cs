/*
 * Shows the level's wall colliders only under manual control. Saved control option 0, the default,
 * means auto battle. Later toggles arrive through a Messenger listener that is added on enable and
 * removed on disable.
 */
using UnityEngine;
using Pathfinding;

public class MTileHandler : MonoBehaviour {

    //level exclusive data
    [SerializeField]
    private GameObject wallColliderContainer;

    void OnEnable()
    {
        bool isAutoBattleControl = PlayerPrefs.GetInt(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, 0) == 0;
        wallColliderContainer.SetActive(!isAutoBattleControl);

        Messenger.AddListener<bool>(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, onControlToggleChanged);
    }
    void OnDisable()
    {
        Messenger.RemoveListener<bool>(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, onControlToggleChanged);
    }

	// Use this for initialization
	void Start () {
    }

    void onControlToggleChanged(bool autoBattle)
    {
        wallColliderContainer.SetActive(!autoBattle);
    }
}
