/*
 * Recolors the assigned or sibling Light with a random entry from ambientColors whenever the
 * CHANGE_AMBIENT_LIGHTS message arrives while enabled.
 */
using UnityEngine;

public class MAmbientLightManager : MonoBehaviour {

	public Color[] ambientColors;

	public Light mLight;

	// Use this for initialization

	private void OnEnable(){
		Messenger.AddListener (VALDANIXConstants.CHANGE_AMBIENT_LIGHTS, new Callback(ChangeAmbientLight));
	}

	private void OnDisable(){
		Messenger.RemoveListener (VALDANIXConstants.CHANGE_AMBIENT_LIGHTS, new Callback(ChangeAmbientLight));
	}

	void Start () {
	
	}

	public void ChangeAmbientLight(){
		if (mLight == null) {
			mLight = GetComponent<Light>();
		}

		// Random.Range with int bounds excludes the upper bound, so the index stays valid.
		mLight.color = ambientColors[Random.Range(0, ambientColors.Length)];
	}
}
