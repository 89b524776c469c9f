/*
 * Runs the main menu: after a 0.1 second wait, Start reads the saved level progress and shows the
 * banner, sequence and interstitial ads. Every frame, Update matches the sound button sprite and
 * the global audio volume to soundFlag. menustate tracks whether the exit panel is open (0) or the
 * feature panel is showing (1), so Escape toggles between them. Play and Skip show the loading
 * panel and load scene 2 after three seconds. More and Rate open store pages after half a second.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MainMenuBehaviour : MonoBehaviour {
    public GameObject featurePanel;
    public GameObject exitPanel;
    public GameObject openingPanel;
    public Button soundButton;

    public GameObject mainCanvas;
    public GameObject briefObject;
    public GameObject briefSound;
    public GameObject loadingPanel;
    public Sprite sound_On;
    public Sprite sound_Off;


    /// <summary>
    /// 1 means the feature panel is showing and 0 means the exit panel is open; both panel methods
    /// set it themselves, so button clicks and Escape stay in step.
    /// </summary>
    private int menustate = 1;

    public AudioSource buttonAudioSource;
    public AudioClip buttonClip;

    public string AppFireWorks;
    public string AppAD;
    public string AppAudio;
    /// <summary>
    /// Start runs as a coroutine, so this work begins 0.1 seconds after the scene starts.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.1f);
        menustate = 1;
        GlobalInfo.MainGameInfo.maxLevelIndex = PlayerPrefs.GetInt("MaxLevels");

        GSSdk.Instance.ShowBanner();
        GSSdk.Instance.ShowSequence(0);
        ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
    }
    void Update()
    {
        // This is checked every frame, so the sprite follows soundFlag however it was changed.
        if(GlobalInfo.MainGameInfo.soundFlag)
        {
            soundButton.GetComponent<Image>().sprite = sound_On;
        }
        else
        {
            soundButton.GetComponent<Image>().sprite = sound_Off;
        }
        
        if(Input.GetKeyUp(KeyCode.Escape))
        {
           
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape acts as a toggle: from state 1 it opens the exit panel, and from state 0 it
            // closes the panel and shows the feature panel again.
            switch(menustate)
            {
                case 0:
                    menustate = 1;
                    OnNoExitPressed();
                    break;
                case 1:
                    OnExitButtonPressed();
                    menustate = 0;
                    break;
            }
        }
        

        if (GlobalInfo.MainGameInfo.soundFlag)
        {
            AudioListener.volume = 1.0f;
        }
        else
        {
            // A volume of 0 mutes all audio, including button clicks.
            AudioListener.volume = 0.0f;
        }
    }
    
    public void OnSoundButtonPressed()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        // Flips the shared flag; Update then changes the sprite and the volume on the next frame.
        GlobalInfo.MainGameInfo.soundFlag = (GlobalInfo.MainGameInfo.soundFlag) ? false : true;
    }
    public void OnExitButtonPressed()
    {
        menustate = 0;
        buttonAudioSource.PlayOneShot(buttonClip);
        featurePanel.SetActive(false);
        exitPanel.SetActive(true);
    }

    public void OnMoreButtonPressed()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        StartCoroutine(MoreDelay());
    }
    public void OnRateButtonPressed()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        StartCoroutine(RateDelay());
    }
    IEnumerator MoreDelay()
    {
        // The half-second delay lets the click sound play before the browser opens.
        yield return new WaitForSeconds(0.5f);
      
        Application.OpenURL("https://play.google.com/store/apps/developer?id=Talderix+Games+Studio");
      
    }

    IEnumerator RateDelay()
    {
        yield return new WaitForSeconds(0.5f);
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.talderixgamesstudio.king.cheetah.hunt.simulation");
    }
    public void OnPlayButtonPressed()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        featurePanel.SetActive(false);
        StartCoroutine(Delay());
    }
    IEnumerator Delay()
    {
        // The loading panel appears at once, and the scene loads after three seconds.
        loadingPanel.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        Application.LoadLevel(2);
    }

    
    public void OnYesExitPressed()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        Application.Quit();
    }

    public void OnNoExitPressed()
    {
        menustate = 1;
        buttonAudioSource.PlayOneShot(buttonClip);
        exitPanel.SetActive(false);
        featurePanel.SetActive(true);
    }

    public void OnBriefFinished()
    {
        // Only the brief's sound object is turned off here.
        briefSound.SetActive(false);
    }
    public void OnSkip()
    {
        StartCoroutine(SkipDelay());
    }
    /// <summary>
    /// Moves from the opening panel straight to the loading state on the main canvas, with the same
    /// three-second wait as Play.
    /// </summary>
    IEnumerator SkipDelay()
    {
        openingPanel.SetActive(false);
        mainCanvas.SetActive(true);
        loadingPanel.SetActive(true);
        yield return new WaitForSeconds(3.0f);
        Application.LoadLevel(2);
    }
}
