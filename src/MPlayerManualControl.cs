/*
 * Moves the hero across the ground plane by the joystick axes times the controller's speed and
 * frame time, but only after SetAutoBattle(false) has run and once both a joystick and a
 * controller are set.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

/// <summary>
/// Moves the hero by the joystick when auto battle is off.
/// </summary>
public class MPlayerManualControl : MonoBehaviour {
	private bool isAutoBattle = true;
	private Joystick joystick;
	private HeroAnimationController animController;

	public void SetAutoBattle(bool autoBattle) {
		isAutoBattle = autoBattle;
	}

	public void SetJoystick(Joystick stick) {
		joystick = stick;
	}

	public void SetAnimationControl(HeroAnimationController controller) {
		animController = controller;
	}

	void Update() {
		if (isAutoBattle || joystick == null || animController == null) {
			return;
		}
		Vector3 dir = new Vector3(joystick.Horizontal, 0f, joystick.Vertical);
		animController.transform.position += dir * animController.speed * Time.deltaTime;
		// The movement flag is true only while a stick axis is away from zero, so letting go of
		// the stick clears it.
		animController.movementProp.Value = dir.magnitude > 0f;
	}
}
