// Stand-in for the Standard Assets on-screen joystick (a device): the host sets its axes.
using UnityEngine;

namespace UnityStandardAssets.CrossPlatformInput
{
	public class Joystick : MonoBehaviour
	{
		public float Horizontal, Vertical;
	}
}
