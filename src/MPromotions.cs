/*
 * Opens external web pages through Application.OpenURL when either of its public methods is
 * called.
 */
using UnityEngine;

public class MPromotions : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	public void GotoFBPage ()
	{
		Application.OpenURL ("https://www.facebook.com/examplestudio/");
	}

	public void GotoPlayStoreAccount ()
	{
		Application.OpenURL ("");
	}
}
