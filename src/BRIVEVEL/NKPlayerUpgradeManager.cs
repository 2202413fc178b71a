/*
 * Computes combat and shop numbers from upgrade levels kept in PlayerPrefs, which default to 0.
 * Weapon damage and both upgrade costs grow by a factor of 1.15 per level, while armor reduction
 * grows linearly. Weapon damage also adds a random roll within each equipped weapon's damage
 * range, read from MMaskManager's left and right weapons when that manager exists.
 */
using System;
using UnityEngine;

namespace BRIVEVEL
{
	/// <summary>
	/// Weapon damage, armor and upgrade costs from the stored upgrade levels.
	/// </summary>
	public class NKPlayerUpgradeManager : MonoBehaviour
	{
		public static NKPlayerUpgradeManager Instance;

		public double baseDamage;
		public double armorReductionPerLevel;
		public double baseWeaponCost;
		public double baseArmorCost;

		void Awake ()
		{
			Instance = this;
		}

		int GetWeaponUpgradeLevel ()
		{
			return PlayerPrefs.GetInt (VALDANIXConstants.WEAPON_UPGRADE_LEVEL, 0);
		}

		public int GetArmorUpgradeLevel ()
		{
			return PlayerPrefs.GetInt (VALDANIXConstants.ARMOR_UPGRADE_LEVEL, 0);
		}

		public double GetWeaponDamage ()
		{
			// At level 2 with a base of 0.1: 0.1 × 1.3225 = 0.13225, before any weapon roll is
			// added.
			double damage = baseDamage * Math.Pow (1.15, GetWeaponUpgradeLevel ());
			if (MMaskManager.Instance) {
				foreach (nasgar.data.Weapon w in new nasgar.data.Weapon[] { MMaskManager.Instance.leftWeapon, MMaskManager.Instance.rightWeapon }) {
					if (w != null && w.weaponData != null) {
						damage += UnityEngine.Random.Range ((float)w.weaponData.minDamage, (float)w.weaponData.maxDamage);
					}
				}
			}
			return damage;
		}

		public double GetArmorReduction ()
		{
			return armorReductionPerLevel * GetArmorUpgradeLevel ();
		}

		public double GetWeaponUpgradeCost ()
		{
			return baseWeaponCost * Math.Pow (1.15, GetWeaponUpgradeLevel ());
		}

		public double GetArmorUpgradeCost ()
		{
			return baseArmorCost * Math.Pow (1.15, GetArmorUpgradeLevel ());
		}
	}
}
