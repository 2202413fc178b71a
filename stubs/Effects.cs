// Stand-ins for renderer effects, plain: Xft weapon trails, the PS mesh effect updater and the camera shake.
using UnityEngine;

namespace XftWeapon
{
	public class XWeaponTrail : MonoBehaviour
	{
		public bool shown;
		public void Activate() { shown = true; }
		public void StopSmoothly(float fadeTime) { shown = false; }
	}
}

public class PSMeshRendererUpdater : MonoBehaviour
{
	public GameObject meshObject;
	public void UpdateMeshEffect(GameObject go) { meshObject = go; }
}

/// <summary>Sits on the camera; Shake jitters its position for the duration, then restores it.</summary>
public class CameraShake : MonoBehaviour
{
	static CameraShake instance;
	float timeLeft, amount;
	Vector3 origin;

	void Awake() { instance = this; }

	public static void Shake(float duration, float amount)
	{
		if (!instance) return;
		if (instance.timeLeft <= 0f) instance.origin = instance.transform.localPosition;
		instance.timeLeft = duration;
		instance.amount = amount;
		Debug.Log("Camera shake " + duration + " s");
	}

	void Update()
	{
		if (timeLeft <= 0f) return;
		timeLeft -= Time.deltaTime;
		transform.localPosition = timeLeft > 0f ? origin + new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), 0f) * (amount * 0.1f) : origin;
	}
}
