/*
 * Removes its game object lifeTime seconds after every enable, either through LeanPool or by
 * destroying it.
 */
using UnityEngine;
using Lean;

public class MAutoDespawn : MonoBehaviour
{
	public bool isPooled;

	public float lifeTime = 1f;

	void OnEnable ()
	{
		Invoke ("Despawn", lifeTime);
	}

	void Despawn ()
	{
		if (isPooled) {
			LeanPool.Despawn (gameObject);	
		} else {
			Destroy (gameObject);
		}
	}

	// Use this for initialization
	void Start ()
	{
	}
}
