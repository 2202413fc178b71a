/*
 * Runs a skill button's cooldown. A press spends stamina, disables the button and starts a tween
 * from 0 to skillCoolDown lasting skillCoolDown seconds; each tween step redraws the slider,
 * colour and countdown, and the last step re-enables the button. Index -1 is a dodge that sets the
 * mask manager's dodging flag, and index 100 uses a saved potion to heal the player. Any other
 * index plays that skill on the player controller. For buff skills, onSkillCDCompleted fires once
 * per cooldown, when the elapsed whole seconds reach skillDuration.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Random = UnityEngine.Random;
using DG.Tweening;

public class MCoolDown : MonoBehaviour {

    public delegate void onSkillDownComplete();
    /// <summary>
    /// Raised from onCDTick only when isBuffSkill is set, at the end of the buff effect, not at the
    /// end of the cooldown.
    /// </summary>
    public event onSkillDownComplete onSkillCDCompleted;

    public delegate void onSkillClicked(int value);
    /// <summary>
    /// Raised only by the potion path, passing the number of potions left after the use.
    /// </summary>
    public event onSkillClicked OnSkillClicked;

    public Slider coolDownSlider;
    public Button skillButton;
    public Image fillImage;
    public Text timerLabel;
    /// <summary>
    /// Used as both the tween's end value and its duration in seconds, so the tweened value equals
    /// elapsed seconds.
    /// </summary>
    public float skillCoolDown;
    public float skillDuration;
    public float skillStamCost;
    public bool isBuffSkill;
    public bool isOnCoolDown;
    public Color fullColor;
    public Color emptyColor;


    /// <summary>
    /// Reset to false on each press so the buff event fires at most once per cooldown.
    /// </summary>
    private bool buffComplete = true;

	// Use this for initialization
	void Start () {
	    
	}

    public void onSkillPressed(int index)
    {
        // Because of the short-circuit, stamina is charged here only when the index is -1.
        if(index.Equals(-1) && MStaminaManager.Instance.onSkillUsed(skillStamCost))
        {
            buffComplete = false;
            skillButton.interactable = false;
            isOnCoolDown = true;

            // With a 5 s cooldown, the value is 2.5 after 2.5 s, and the slider is half full.
            DOTween.To(onCDTick, 0, skillCoolDown, skillCoolDown);
            MMaskManager.Instance.isPlayerDodging = true;
            return;
        }

        if (index.Equals(100))
        {
            var playerPotionCount = PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_POTION_COUNT, 0);
            // The potion count is checked first, so no stamina is spent when no potions are left.
            if (playerPotionCount > 0 && MStaminaManager.Instance.onSkillUsed(skillStamCost))
            {
                if (BRIVEVEL.NKPlayerManager.Instance)
                {
                    playerPotionCount -= 1;
                    PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_POTION_COUNT, playerPotionCount);

                    var totalEstusUseCount = PlayerPrefs.GetInt(VALDANIXConstants.PLAYER_ESTUS_USE_COUNT, 0);
                    totalEstusUseCount += 1;
                    PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_ESTUS_USE_COUNT, totalEstusUseCount);

                    //Google Play achievements
                    if (PlayGamesManager.Instance)
                    {
                            // The thresholds are reported on every use at or above them, so a
                            // count of 12 reports the 1-use and 10-use entries again each time.
                            if (totalEstusUseCount >= 1)
                            {
                                PlayGamesManager.Instance.ReportProgress("ACHIEVEMENT_ID_ESTUS_1");
                                if (totalEstusUseCount >= 10)
                                {
                                    PlayGamesManager.Instance.ReportProgress("ACHIEVEMENT_ID_ESTUS_10");
                                }
                                if (totalEstusUseCount >= 25)
                                {
                                    PlayGamesManager.Instance.ReportProgress("ACHIEVEMENT_ID_ESTUS_25");
                                }
                            }
                    }

                    //reportListeners for estus potion useage
                    OnSkillClicked(playerPotionCount);

                    BRIVEVEL.NKPlayerManager.Instance.playerController.HealPlayer();

                    buffComplete = false;
                    skillButton.interactable = false;
                    isOnCoolDown = true;
                    DOTween.To(onCDTick, 0, skillCoolDown, skillCoolDown);
                }
            }
            // Returns even when nothing was used, so index 100 never reaches the general skill
            // branch.
            return;
        }

        if (MStaminaManager.Instance != null && MStaminaManager.Instance.onSkillUsed(skillStamCost))
        {
            if (BRIVEVEL.NKPlayerManager.Instance)
            {
                BRIVEVEL.NKPlayerManager.Instance.playerController.PlaySkill(index);
            }

            buffComplete = false;
            skillButton.interactable = false;
            isOnCoolDown = true;

            //start skill timers
            DOTween.To(onCDTick, 0, skillCoolDown, skillCoolDown);
        }
    }

    //skills tween method
    void onCDTick(float value)
    {
        float normalized = value/skillCoolDown;

        if (timerLabel)
        {
            // Both values are truncated, so a 5 s cooldown at value 2.7 shows "3 s".
            timerLabel.text = string.Format("{0} s", ((int)skillCoolDown - (int)value));
        }
        coolDownSlider.value = normalized;
        fillImage.color = Color.Lerp(emptyColor, fullColor, normalized);

        if (isBuffSkill)
        {
            // Compares whole seconds, so with a duration of 3 it fires on the first tick whose
            // value is between 3 and 4.
            if (!buffComplete && (int)value == (int)skillDuration)
            {
                buffComplete = true;
                onSkillCDCompleted();
            }
        }

        // Relies on the tween's final step landing exactly on the end value.
        if (value == skillCoolDown)
        {
            if (timerLabel)
            {
                timerLabel.text = string.Empty;
            }
            isOnCoolDown = false;
            skillButton.interactable = true;
        }
    }
}
