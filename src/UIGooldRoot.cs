using UnityEngine;

/// <summary>
/// The gold counter that a coin arc punches.
/// </summary>
public class UIGooldRoot : MonoBehaviour {
	public static Transform go;

	void Awake() {
		go = transform;
	}
}
