/*
 * Flies a pooled object from the world origin to a chosen destination along a vertical arc, then
 * triggers that destination's reaction and returns the object to the Lean pool. OnEnable picks the
 * destination from targetGO: a static anchor for the three fixed kinds, or customTarget. It then
 * starts ArcToTarget, so each spawn from the pool replays the flight.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class AnimateArc : MonoBehaviour {
    public Target targetGO;
    public Transform customTarget;

    Transform target;
    bool traveling;

    public float customDuration = 2f;

    public enum Target {
        COIN,
        WEAPON_CHEST,
        GOLD_CHEST,
        CUSTOM
    }

    void OnEnable() {
        transform.position = Vector3.zero;
        traveling = false;

        if (targetGO == Target.COIN) {
            target = CoinTarget.go;
        }else if(targetGO == Target.WEAPON_CHEST){
            target = WeaponChestTarget.go;

        }else if(targetGO == Target.GOLD_CHEST){
            target = GoldChestTarget.go;
        }else if(targetGO == Target.CUSTOM){
            target = customTarget;
        }

        // With no resolved target nothing starts, and this script never despawns the object.
        if (target != null) {
            float arc = UnityEngine.Random.Range (-0.35f, 0.35f);
            float duration = UnityEngine.Random.Range(0.5f, 0.8f);

            if(targetGO == Target.CUSTOM){
                duration = customDuration;
            }
         
            // The target's position is read once here, so later movement of the target is not
            // followed.
            StartCoroutine(ArcToTarget(target.position, arc, duration));
            
        }
    }

    void Start() {

    }

    IEnumerator ArcToTarget(Vector3 targetPos, float arcFraction, float time) {
        traveling = true;
       
		Vector3 startPos = transform.position;
        float timer = 0.0f;
        float arcDist = (targetPos - startPos).magnitude * arcFraction;
        
        while (timer < time) {
            Vector3 pos = Vector3.Lerp(startPos, targetPos, timer / time);
            // The sine term is zero at both ends and peaks at the midpoint. For a 10-unit trip
            // with arcFraction 0.3, the object rises 3 units halfway, and a negative fraction dips
            // below the line instead.
            pos.y += Mathf.Sin (Mathf.PI * timer / time) * arcDist;
            transform.position = pos;
            timer += Time.deltaTime;
            yield return null;
        }

        transform.position = targetPos;

        if (targetGO == Target.COIN) {
            UIGooldRoot.go.DOPunchScale(new Vector3(0.2f, 0.2f, 0.2f), 0.5f, 10, 1f).OnComplete(()=>{
                UIGooldRoot.go.localScale = Vector3.one;
            });
		}else if(targetGO == Target.WEAPON_CHEST){
			BRIVEVEL.NKLevelManager.Instance.chestManager.ShowWeaponChest();
        }else if(targetGO == Target.GOLD_CHEST){
			BRIVEVEL.NKLevelManager.Instance.chestManager.ShowGoldChest();
		}else if(targetGO == Target.CUSTOM){

		}
        Lean.LeanPool.Despawn(this.gameObject);

    }
}
