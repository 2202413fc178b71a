// Stand-in for NGUI HUD Text (HUDRoot, HUDText, UIFollowTarget): each floating number becomes a log line.
using UnityEngine;

public class HUDRoot : MonoBehaviour
{
	public static GameObject go;

	void Awake() { go = gameObject; }
}

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
}

public class HUDText : MonoBehaviour
{
	public int fontSize = 12;

	public void Add(object text, Color color, float stayDuration)
	{
		UIFollowTarget follow = null;
		for (var t = transform; t != null && follow == null; t = t.parent) follow = t.GetComponent<UIFollowTarget>();
		Debug.Log(string.Format("HUD {0}: {1} {2} size {3}", follow != null && follow.target ? follow.target.name : "?", text, color, fontSize));
	}
}
