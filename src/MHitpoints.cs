/*
 * Tracks health for the player or an enemy, chosen by the GameObject's tag. Each enable recomputes
 * maximum hit points, refills them and spawns a pooled floating-text object that follows this
 * unit; each disable despawns it. TakeDamage applies player armour and dodge, rolls crits, shows
 * the damage ×1000 and clamps hit points at zero, raising onHealthUpdate and onAgentKilled.
 * Outside combat, regeneration waits 2 s after the last hit, then tweens hit points up to the
 * maximum over 1 s. Healing and life steal clamp at the maximum.
 */
using UnityEngine;
using Lean;
using UnityEngine.Advertisements;
using DG;
using DG.Tweening;
using BRIVEVEL;

public class MHitpoints : MonoBehaviour {

    //health data
    [SerializeField]
    private double hitpoints;
    /// <summary>
    /// Overwritten from baseHitPoints on every enable.
    /// </summary>
    public double totalhitpoints;
    public double baseHitPoints;
    public bool isDead;

    //hp tick
    public bool playerAutoRegen;
    /// <summary>
    /// DOTween id on the regeneration tween so that it can be killed by id.
    /// </summary>
    private int tweenRegenID = 100;
    private float enemyLifeScale = 1.1f;
    
    //String Builder
    public GameObject HTPrefab;
    public Transform target;
    
    //cached components
    private HUDText mText;
    private GameObject hudTextParent;
    private VALDANIXTextManager textManager;

    private bool isPlayer;
    /// <summary>
    /// Set by cancelAutoRegenInvoke and cleared by startAutoRegenInvoke; while true, hits don't
    /// schedule regeneration.
    /// </summary>
    private bool isInCombat;

    //optimizations
    private int healthTickCounter = 1;
    /// <summary>
    /// Sum of health healed since the last regeneration text was shown.
    /// </summary>
    private double accumulatedTickHealth;

    //delegate
    public delegate void onDeath();
    public event onDeath onAgentKilled;

    public delegate void onUpdateHealth(double currentHP, double totalHP);
    public event onUpdateHealth onHealthUpdate;

    void OnEnable()
    {  
        initAgent();
    }

    void OnDisable()
    {
        //de-referencing
        LeanPool.Despawn(hudTextParent, 0f);
    }

	// Use this for initialization
	void Start () {

	}

    void initAgent()
    {
        // The tag compare ignores case.
        isPlayer = this.gameObject.tag.ToLower().Equals("player");
        if (!isPlayer)
        {
            //Apply HP for enemy upon scene dynamic load
            totalhitpoints = baseHitPoints;
            // Each level multiplies by 1.15, except at i = 5, 10 and so on, which multiply by 2.5.
            // At level 6 with a base of 100: 100 × 1.15^5 ≈ 201.1, then × 2.5 ≈ 502.8.
            for (int i = 0; i < NKLevelManager.Instance.GetCurrentLevel(); i++)
            {
                var multiplier = 1.15f;
                if(i > 0)
                {
                    if(i%5 == 0)
                        multiplier = 2.5f;
                }
                totalhitpoints = totalhitpoints * multiplier;
            }

            // On levels divisible by 5, including 0, maximum hit points are multiplied by 75 if
            // weapon damage is at least ten times that maximum.
            if((NKLevelManager.Instance.GetCurrentLevel()%5) == 0)
            {
                var weaponDmg = NKPlayerUpgradeManager.Instance.GetWeaponDamage();
                if(weaponDmg >= totalhitpoints*10)
                {
                    totalhitpoints = totalhitpoints * 75;
                }
            }
        }
       
        else
        {
            totalhitpoints = baseHitPoints;

            // The player gets ×1.09 per armour level, or ×1.3 at i = 5, 10 and so on.
            for (int i = 0; i < NKPlayerUpgradeManager.Instance.GetArmorUpgradeLevel(); i++)
            {
                var multiplier = 1.09f;
                if (i > 0)
                {
                    if (i % 5 == 0)
                        multiplier = 1.3f;
                }
                totalhitpoints = totalhitpoints * multiplier;
            }
        }
        hitpoints = totalhitpoints;
        initHudText();
    }

    void initHudText()
    {
        //spawn txt object
        hudTextParent = LeanPool.Spawn(HTPrefab, Vector3.one, Quaternion.identity, HUDRoot.go.transform);
        textManager = hudTextParent.GetComponent<VALDANIXTextManager>();
        if (textManager.mText == null)
        {
            textManager.mText = hudTextParent.GetComponentInChildren<HUDText>();
        }
        mText = textManager.mText;

        //for unit position
        if (textManager.followTarget == null)
        {
            textManager.followTarget = hudTextParent.AddComponent<UIFollowTarget>();
        }

        // Retargeted each time because a reused object may still follow an earlier unit.
        textManager.followTarget.target = this.transform;
    }

    public void TakeDamage(DamageModel damageData)
    {
        double damage = damageData.damage;
        float critChance = damageData.critChance;
        Color color = Color.white;

        var isDodge = false;
        if (isPlayer)
        {
            double reduction = NKPlayerUpgradeManager.Instance.GetArmorReduction();
            // Player damage minus reduction, floored at 0.23: with damage 2 and reduction 0.5 the
            // result is 1.5, and with damage 1 and reduction 0.9 it is 0.23.
            damage = damage > reduction ? (damage - reduction) > 0.23 ? (damage - reduction) : 0.23 : 0.23;
            color = Color.red;
            if (MMaskManager.Instance)
            {
                isDodge = MMaskManager.Instance.isPlayerDodging;
            }
        }

        bool isCrit = false;
        //check dmg for crit based on crit chance
        float dice = Random.Range(1f, 100f);
        if (dice <= critChance)
        {
            damage *= damageData.critMultiplier;
            color = new Color(229f / 255f, 109f / 255f, 0f);
            isCrit = true;
        }

        // Only the displayed number is scaled ×1000; hit points lose the unscaled damage.
        double finalDamage = damage*1000;
        string valueToDisplay = NKNumber.format(finalDamage);

        // A dodge leaves hit points unchanged but still raises onHealthUpdate.
        if (isDodge)
        {
            mText.Add("Dodge", Color.gray, 0.1f);
        }else
        {
            // Clamped at zero so that the equality check below can detect death.
            hitpoints = (hitpoints - damage) >= 0 ? (hitpoints - damage) : 0;
            if (isCrit)
            {
                mText.fontSize = 18;
                CameraShake.Shake(0.25f, 2f);
            }else
            {
                mText.fontSize = 12;
            }
            mText.Add(valueToDisplay, color, 0.1f);
        }

        if (onHealthUpdate != null)
        {
            onHealthUpdate(hitpoints, totalhitpoints);
        }

        if (hitpoints == 0)
        {
            onAgentKilled();
            isDead = true;
        }

        // Outside combat, each hit stops a running regeneration and restarts the 2 s wait.
        if (playerAutoRegen && !isInCombat)
        {
            DOTween.Kill(tweenRegenID);
            CancelInvoke("autoRegenHealth");
            Invoke("autoRegenHealth", 2f);
        }
    }

    /// <summary>
    /// Marks the unit as in combat and stops any running or pending regeneration.
    /// </summary>
    public void cancelAutoRegenInvoke()
    {
        isInCombat = true;
        DOTween.Kill(tweenRegenID);
        CancelInvoke("autoRegenHealth");
    }

    /// <summary>
    /// Leaves combat and schedules regeneration 2 s later.
    /// </summary>
    public void startAutoRegenInvoke()
    {
        isInCombat = false;
        CancelInvoke("autoRegenHealth");
        Invoke("autoRegenHealth", 2f);
    }

    void autoRegenHealth()
    {
        // Starts from the current hit points and reaches the maximum in 1 s, calling
        // onRegenHealthTick at each step.
        DOTween.To(GetHitPoints, onRegenHealthTick, totalhitpoints, 1f).SetId(tweenRegenID);
    }

    /// <summary>
    /// percent is a fraction of maximum hit points: 0.25 at 40/100 gives 65.
    /// </summary>
    public void HealPlayerByPercent(float percent)
    {
        double val = totalhitpoints * percent;
        double desiredVal = GetHitPoints() + val;
        desiredVal = desiredVal > totalhitpoints ? totalhitpoints : desiredVal;
        hitpoints = desiredVal;

        onHealthUpdate(hitpoints, totalhitpoints);
    }

    void onRegenHealthTick(double num)
    {
        // The tween passes an absolute value, so the amount healed is the difference from the last
        // tick.
        double healed = num - hitpoints;
        hitpoints = num;
        // Every 15th tick shows the hit points healed since the last shown sum, on the ×1000
        // scale of damage text, then clears the sum.
        if(healthTickCounter % 15 != 0)
        {
            healthTickCounter += 1;
            accumulatedTickHealth += healed;
        }
        else
        {
            healthTickCounter = 1;
            accumulatedTickHealth += healed;
            mText.Add("+ " + NKNumber.format(accumulatedTickHealth*1000), Color.green, 0.1f);
            accumulatedTickHealth = 0;
        }
        if (onHealthUpdate != null)
        {
            onHealthUpdate(hitpoints, totalhitpoints);
        }
    }

    public void SetHitpoints(int _hitpoints)
    {
        // Sets hit points without clamping or raising onHealthUpdate.
        hitpoints = _hitpoints;
    }

    public void SetLifeSteal(double health)
    {
        // The text shows the requested amount ×1000, even when clamping at the maximum heals less.
        double finalHealth = health*1000;
        hitpoints += health;
        hitpoints = hitpoints <= totalhitpoints ? hitpoints : totalhitpoints;
        mText.Add("+ " + NKNumber.format(finalHealth), Color.green, 0.1f);
        

        if (onHealthUpdate != null)
        {
            onHealthUpdate(hitpoints, totalhitpoints);
        }
    }

    public double GetHitPoints()
    {
        return hitpoints;
    }

    public double GetTotalHitPoints()
    {
        return totalhitpoints;
    }
}
