/*
 * Spawns the coin, gold-chest and weapon-chest arc prefabs from a LeanPool pool through a static
 * Instance set in Awake, and logs each spawn.
 */
using UnityEngine;
using Lean;

namespace BRIVEVEL
{
	/// <summary>
	/// Spawns the coin and chest arcs.
	/// </summary>
	public class NKFXManager : MonoBehaviour
	{
		public static NKFXManager Instance;

		public GameObject coinFX;
		public GameObject goldChestFX;
		public GameObject weaponChestFX;

		void Awake ()
		{
			Instance = this;
		}

		public void ShowCoinFX ()
		{
			Debug.Log ("Coin arc to the gold counter");
			LeanPool.Spawn (coinFX);
		}

		public void ShowGoldChestFX ()
		{
			Debug.Log ("Gold chest arc");
			LeanPool.Spawn (goldChestFX);
		}

		public void ShowBossChestFX ()
		{
			Debug.Log ("Weapon chest arc");
			LeanPool.Spawn (weaponChestFX);
		}
	}
}
