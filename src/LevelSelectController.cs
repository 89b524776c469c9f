/*
 * Runs the level select screen, locking or unlocking six mission buttons from the highest level
 * saved in PlayerPrefs. Awake hides the lock image for each reached level and shows it for the
 * rest. Each mission button sets currentMission to its zero-based index, then loads scene 3 after
 * half a second, but only if that level is unlocked. Escape and the back button load scene 1 after
 * the same delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelSelectController : MonoBehaviour
{
    public GameObject[] unlock_Images;
    public AudioSource buttonAudioSource;
    public AudioClip buttonClip;

    void Awake()
    {
        // GetInt gives 0 when the key is missing, so the first level is always unlocked; the clamp
        // keeps the index within the six images.
        GlobalInfo.MainGameInfo.maxLevelIndex = PlayerPrefs.GetInt("MaxLevels");
        GlobalInfo.MainGameInfo.maxLevelIndex = Mathf.Clamp(GlobalInfo.MainGameInfo.maxLevelIndex, 0, 5);
        // For example, with maxLevelIndex 2, images 0 to 2 are hidden and images 3 to 5 are shown;
        // unlock_Images must hold at least six entries.
        for (int i = 0; i < GlobalInfo.MainGameInfo.maxLevelIndex + 1; i++)
        {
            unlock_Images[i].SetActive(false);
        }
        for (int i = GlobalInfo.MainGameInfo.maxLevelIndex + 1; i < 6; i++)
        {
            unlock_Images[i].SetActive(true);
        }

        // WaitForSeconds uses scaled time, so normal speed is needed for the button delays to run
        // out.
        Time.timeScale = 1.0f;
    }
    void Start()
    {
        GSSdk.Instance.ShowSequence(1);
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            OnMainMenuBackButtonPressed();
        }
    }
    public void OnMainMenuBackButtonPressed()
    {
        StartCoroutine(Delay());
    }
    IEnumerator Delay()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        // The delay lets the click sound play before the scene changes.
        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel(1);
    }
    public void OnMission_1()
    {
        buttonAudioSource.PlayOneShot(buttonClip);
        GlobalInfo.MainGameInfo.currentMission = 0;
        StartCoroutine(ButtonDelay());
    }
    public void OnMission_2()
    {
        // The click plays even when the level is locked and nothing else happens.
        buttonAudioSource.PlayOneShot(buttonClip);

        // A button for mission N needs maxLevelIndex of at least N minus 1; for example,
        // OnMission_3 needs 2 or more.
        if (GlobalInfo.MainGameInfo.maxLevelIndex < 1)
            return;
        GlobalInfo.MainGameInfo.currentMission = 1;
        StartCoroutine(ButtonDelay());
    }
    public void OnMission_3()
    {
        buttonAudioSource.PlayOneShot(buttonClip);

        if (GlobalInfo.MainGameInfo.maxLevelIndex < 2)
            return;
        GlobalInfo.MainGameInfo.currentMission = 2;
        StartCoroutine(ButtonDelay());
    }
    public void OnMission_4()
    {
        buttonAudioSource.PlayOneShot(buttonClip);

        if (GlobalInfo.MainGameInfo.maxLevelIndex < 3)
            return;
        GlobalInfo.MainGameInfo.currentMission = 3;
        StartCoroutine(ButtonDelay());
    }
    public void OnMission_5()
    {
        buttonAudioSource.PlayOneShot(buttonClip);

        if (GlobalInfo.MainGameInfo.maxLevelIndex < 4)
            return;
        GlobalInfo.MainGameInfo.currentMission = 4;
        StartCoroutine(ButtonDelay());
    }
    public void OnMission_6()
    {
        buttonAudioSource.PlayOneShot(buttonClip);

        if (GlobalInfo.MainGameInfo.maxLevelIndex < 5)
            return;
        GlobalInfo.MainGameInfo.currentMission = 5;
        StartCoroutine(ButtonDelay());
    }
    IEnumerator ButtonDelay()
    {

        yield return new WaitForSeconds(0.5f);
        Application.LoadLevel(3);

    }
}
