using UnityEngine;
using BRIVEVEL;

/// <summary>
/// This component only has an empty Start method.
/// </summary>
public class MStatController : MonoBehaviour {

// Use this for initialization
	void Start () {

    }
}
