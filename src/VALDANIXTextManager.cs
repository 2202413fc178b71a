/*
 * Holds inspector references to a follow-target helper and a HUD text component.
 */
using UnityEngine;

public class VALDANIXTextManager : MonoBehaviour 
{
	public UIFollowTarget followTarget;
	public HUDText mText;
}
