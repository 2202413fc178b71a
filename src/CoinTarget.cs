using UnityEngine;

/// <summary>
/// Marks the transform that AnimateArc flies to.
/// </summary>
public class CoinTarget : MonoBehaviour {
	public static Transform go;

	void Awake() {
		go = transform;
	}
}
