using UnityEngine;

/// <summary>
/// Marks the transform that AnimateArc flies to.
/// </summary>
public class GoldChestTarget : MonoBehaviour {
	public static Transform go;

	void Awake() {
		go = transform;
	}
}
