using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a game state message on a label.
/// </summary>
public class TmpStateUpdate : MonoBehaviour {
	public static TmpStateUpdate Instance;

	public Text label;

	void Awake() {
		Instance = this;
	}

	public void updateState(string state) {
		label.text = state;
		Debug.Log(state);
	}
}
