using UnityEngine;
using UnityEngine.UI;

public class DSpeedUtil : MonoBehaviour
{
	public Animator animation;
	public HeroAnimationController mAnimController;

	public Text speedLabel;

	private float maxSpeed = 1.5f;
	private float minSpeed = 1f;
	float currSpeed = 1f;

	private float minMoveSpeed = 6;
	private float maxMoveSpeed = 10;
	private float currMoveSpeed  = 6;
	// Use this for initialization
	void Start ()
	{
	
	}

	public void IncreaseSpeed ()
	{
		// Animation speed steps by 0.05 and run speed by 0.4 together, so from 1 and 6 ten steps
		// reach 1.5 and 10. Each step is rounded to two decimals so float drift allows no extra step.
		if (currSpeed < maxSpeed) {
			currSpeed = (float)System.Math.Round(currSpeed + 0.05f, 2);
			currMoveSpeed += 0.4f;
			updateSpeedLabel ();
		}
		
	}

	public void DecreaseSpeed ()
	{
		if (currSpeed > minSpeed) {
			currSpeed = (float)System.Math.Round(currSpeed - 0.05f, 2);
			currMoveSpeed -= 0.4f;
			updateSpeedLabel ();
		}
 	}

	void updateSpeedLabel ()
	{
		// Sets the animator's speed parameter, the hero's run speed and the shown value together.
		animation.SetFloat ("animSpeed", currSpeed);
		mAnimController.speed = currMoveSpeed;
		speedLabel.text = currSpeed.ToString ();
	}
}
