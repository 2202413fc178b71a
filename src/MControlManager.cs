/*
 * Switches between auto-battle and manual control UI, keeps the choice in PlayerPrefs with 0
 * meaning auto, and publishes it through playerControlProp for listeners. Toggling is ignored
 * until initAutoBattleControl has been called once.
 */
using UnityEngine;
using UniRx;
using DG.Tweening;
using UnityStandardAssets.CrossPlatformInput;

public class MControlManager : MonoBehaviour {

	[SerializeField]
	private GameObject uiAuto;
	[SerializeField]
	private GameObject uiManual;

	[SerializeField]
	private Sprite[] autoBattleSprites;
	[SerializeField]
	private UnityEngine.UI.Image autoBattleImage;

	[Space]
	[Header("Options UI")]
	[SerializeField]
	private GameObject optionsUI;

	[Space]
	public Joystick mJoystick;
	
	public ReactiveProperty<bool> playerControlProp = new ReactiveProperty<bool>();
	
	[SerializeField]
	private bool isAutoBattle = true;

	private bool hasInit;

	void Start () {
		updateControlState();
	}

	void Update() {
		// Escape flips the options panel open or closed.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			optionsUI.SetActive(!optionsUI.activeSelf);
		}
	}

	public void initAutoBattleControl() {
		
		if (!hasInit) {
			hasInit = true;
		}
	}

	private void updateControlState() {
		isAutoBattle = PlayerPrefs.GetInt(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, 0) == 0;
		autoBattleImage.sprite = (isAutoBattle)? autoBattleSprites[0] : autoBattleSprites[1];

		uiAuto.SetActive(isAutoBattle);
		uiManual.SetActive(!isAutoBattle);

		playerControlProp.Value = isAutoBattle;
	}

	public void ToggleAutoBattle() {
		if (hasInit) {
			isAutoBattle = !isAutoBattle;
			// The new value is saved and broadcast before updateControlState rereads it, so the UI
			// and playerControlProp follow the stored choice.
			PlayerPrefs.SetInt(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, (isAutoBattle)? 0 : 1);
			Messenger.Broadcast<bool>(VALDANIXConstants.OPTIONS_CONTROL_TOGGLE_STATE, isAutoBattle);
			updateControlState();
		}
	}
}
