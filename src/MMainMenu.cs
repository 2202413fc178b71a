#define UNITY_ADS

using UnityEngine;
#if UNITY_ADS
using UnityEngine.Advertisements;
#endif
using DG.Tweening;

public class MMainMenu : MonoBehaviour {

    public GameObject uiTransition;
    public UnityEngine.UI.Image transitionImage;
    public Color transitionToColor;

    void Awake()
    {
        GL.Clear(false, true, Color.black);
    }

    // Use this for initialization
    void Start()
    {
       
        NewUpdateInit();
        initComponents();
    }

    void initComponents()
    {
        int musicPlayableInt = PlayerPrefs.GetInt(VALDANIXConstants.OPTIONS_SOUND_TOGGLE_STATE, 1);
        var isMusicPlayable = musicPlayableInt == 1;
        AudioListener.volume = isMusicPlayable ? 1 : 0;
    }

    void NewUpdateInit()
    {
        if (!PlayerPrefs.HasKey(VALDANIXConstants.PLAYER_POTION_COUNT))
        {
            PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_POTION_COUNT, 1);
        }

        if (!PlayerPrefs.HasKey(VALDANIXConstants.PLAYER_TOTAL_POTION_COUNT))
        {
            PlayerPrefs.SetInt(VALDANIXConstants.PLAYER_TOTAL_POTION_COUNT, 1);
        }
    }

    public void OnTransitionStart()
    {
        uiTransition.SetActive(true);
        transitionImage.DOColor(transitionToColor, 0.15f).OnComplete(()=> {
            var level = PlayerPrefs.GetInt(VALDANIXConstants.CURRENT_LEVEL_THEME_LOADED, 1);
            Application.LoadLevelAsync(level);
        });
    }

    public void OnNavigateToMainGame()
    {
       
    }
}
