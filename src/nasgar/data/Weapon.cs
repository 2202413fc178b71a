using UnityEngine;

namespace nasgar.data {
	/// <summary>
	/// A spawned weapon's stats.
	/// </summary>
	public class Weapon : MonoBehaviour {
		public WeaponModel weaponData;
	}
}
