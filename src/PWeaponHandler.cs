/*
 * Spawns a pooled weapon prefab under a hand's offset object, taking the resource name from a
 * per-hand JSON weapon model saved in player preferences and falling back to the given name. After
 * parenting the weapon and zeroing its local transform, it hands the weapon's trail to the player
 * for that hand and registers this handler and the weapon component with the mask manager
 * singleton. It then broadcasts a weapon-changed message. Start spawns a default weapon, and each
 * later call despawns the current one first, so a hand holds one instance at a time.
 */
using UnityEngine;
using Newtonsoft.Json;
using nasgar.data;
using XftWeapon;
using Lean;
using com.ootii.Messages;

public class PWeaponHandler : MonoBehaviour
{
    public GameObject swordOffset;
    public bool isLeftHand;
    public Player.MPlayer player;

    private GameObject weapon;

    // Use this for initialization
    void Start()
    {
        SpawnWeapon("cadalbog");
    }

    public void SpawnWeapon(string _weapon)
    {
        // One weapon per hand: the previous instance goes back to its pool before spawning.
        if (weapon)
        {
            LeanPool.Despawn(weapon);
            weapon = null;
        }
        string wRes = _weapon;
        string weaponData;
        WeaponModel wModel = new WeaponModel();
        if (isLeftHand)
        {
            weaponData = PlayerPrefs.GetString(
                VALDANIXConstants.LEFT_WEAPON_MODEL, null);
        }
        else
        {
            weaponData = PlayerPrefs.GetString(
                VALDANIXConstants.RIGHT_WEAPON_MODEL, null);
        }
        // When nothing was saved for this hand, wModel stays the fresh default instance and the
        // caller's name is used.
        if (!string.IsNullOrEmpty(weaponData))
        {
            wModel = JsonConvert.DeserializeObject<WeaponModel>(weaponData);
        }
        // Deserializing a JSON null gives a null model, so this check keeps the fallback name in
        // that case.
        if (wModel != null)
        {
            if (!string.IsNullOrEmpty(wModel.weaponResource))
            {
                wRes = wModel.weaponResource;
            }
        }
        weapon = LeanPool.Spawn(Resources.Load("weapons/" + wRes, typeof(GameObject)) as GameObject);
        if (weapon != null)
        {
            weapon.transform.parent = swordOffset.transform;
            weapon.transform.localPosition = Vector3.zero;
            weapon.transform.localRotation = Quaternion.identity;

            XWeaponTrail weaponTrail = weapon.GetComponentInChildren<XWeaponTrail>();
            Weapon weaponRef = weapon.GetComponent<Weapon>();
            if (weaponTrail && player != null)
            {
                if (isLeftHand)
                    player.leftTrail = weaponTrail;
                else
                    player.rightTrail = weaponTrail;
            }
            if (weaponRef)
            {
                // The weapon receives the same model that chose its resource, which is the new
                // default instance when nothing was saved.
                weaponRef.weaponData = wModel;

                // Without a player reference, both the trail and the mask-manager registration are
                // skipped, but the broadcast still goes out.
                if (player != null)
                {
                    if (isLeftHand)
                    {
                        MMaskManager.Instance.leftWeaponHandler = this;
                        MMaskManager.Instance.leftWeapon = weaponRef;
                    }
                    else
                    {
                        MMaskManager.Instance.rightWeaponHandler = this;
                        MMaskManager.Instance.rightWeapon = weaponRef;
                    }
                }
            }

            Messenger.Broadcast(VALDANIXConstants.WEAPON_CHANGED);
        }
    }
}
