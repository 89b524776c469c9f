/*
 * Runs one sniper mission from its briefing to its result screen, with the static MainGameInfo
 * fields as state shared with other scripts. Awake places the player and sets the mission's enemy
 * target, time and ammo from MainGameInfo.currentMission. A 10 s briefing then runs until it ends
 * or OnSkip closes it. Each unpaused frame, Update drains health and thirst, turns touch axes into
 * movement speeds, counts down time, refreshes the HUD and checks for a win or loss. A result
 * coroutine plays a sound, may show an ad and freezes time. The button handlers then resume,
 * replay, advance or load the menu.
 */
using UnityEngine;
using System.Collections;
using GlobalInfo;
using UnityEngine.Advertisements;
public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Drain rate per second: at rest health loses 0.5 and thirst 1.0, and running doubles both, so
    /// a full thirst of 100 lasts 100 s walking or 50 s running.
    /// </summary>
    private float hungryDecVal = 0.5f;
    /// <summary>
    /// Spawn points indexed by mission number, like the other per-mission arrays below, so each
    /// needs an entry for every mission index the switch in Awake handles.
    /// </summary>
    public Transform[] initPos;

    /// <summary>
    /// Scales the touch axis values before Update clamps them to -1..1.
    /// </summary>
    public float touchInterpolation;


    public GameObject[] levelMemebers;
    public TouchController myTouchController;
    public Transform mainPlayer;
    public AudioSource sniperAudioSource;
    public GameObject mainUIPanel;
    public GameObject failPanel;
    public GameObject clearPanel;
    public GameObject pausePanel;
    public GameObject backgroundPanel;
    public GameObject blackPanel;
    public GameObject briefingCam;
    public GameObject[] missionBriefingPanels;
    public GameObject[] cameraBezier;

    public AudioClip levelFail;
    public AudioClip levelClear;
    public UISprite hungryAmount;
    public UISprite thirstyAmount;
    public UISprite fillAmount;
    public UILabel bulletNumber;
    public UILabel enemyNumber;
    public UILabel gameTime;
    public UILabel gameScore;
    public UISlider healthSlider;
    public GameObject levelClearLabel;
    public GameObject levelFailLabel;
    public GameObject takeHeadShotLabel;
    public GameObject TimeUpLabel;
    public GameObject missedObjectgive;
    public GameObject comingSoonPanel;
    public GameObject miniMap;

    public AudioSource buttonSound;
    public AudioClip tapClip;

    public AudioSource[] briefSounds;


    public GameObject[] levelNums;
    /// <summary>
    /// Accumulates time since load and is never reset, so once it passes 0.5 s the win and loss
    /// checks run on every frame.
    /// </summary>
    private float levelFailCheckTimer;
    /// <summary>
    /// The mission's starting time, kept so the fill bar in Update empties over exactly that many
    /// seconds.
    /// </summary>
    private float levelTime;
    /// <summary>
    /// Set on a win; ReplayDelay reads it to undo the mission increment done on clear.
    /// </summary>
    private bool missionSuccess;
    private int level_Enemy_Count;

    private bool zoomFlag;
    private bool briefFinishedFlag;
    /// <summary>
    /// Becomes true only in OnSkip, which tells the pending MissionBriefing coroutine not to close
    /// the briefing a second time.
    /// </summary>
    private bool briefingFlag;
    /// <summary>
    /// True while crouched: Update forces both movement speeds to zero and OnSprintPressed refuses
    /// to sprint.
    /// </summary>
    private bool sitFlag;

    public GameObject rabbit;
    public GameObject step_4;
    public GameObject step_3;
    public GameObject running_Sprite;
    /// <summary>
    /// Runs before the first frame, so the mission values are set before Update reads them. Health,
    /// thirst, kills and the end flags in MainGameInfo are not set here.
    /// </summary>
    void Awake()
    {
        briefFinishedFlag = true;
        briefingFlag = false;

        mainPlayer.position = initPos[MainGameInfo.currentMission].position;
        mainPlayer.rotation = initPos[MainGameInfo.currentMission].rotation;

        switch (MainGameInfo.currentMission)
        {
            case 0:
                level_Enemy_Count = 1;               
                // Mission 0 gets 999 time and bullets, and Update shows "_" for both instead of
                // numbers.
                MainGameInfo.gameTime = 999;
                MainGameInfo.currentBulletCount = 999;
                // The tutorial waits for the sit input, on every start of mission 0.
                MainGameInfo.currentState = 0;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 1:
                level_Enemy_Count = 13;
                MainGameInfo.gameTime = 180 + 1;
                MainGameInfo.currentBulletCount = 5;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 2:
                level_Enemy_Count = 5;
                MainGameInfo.gameTime = 180;
                MainGameInfo.currentBulletCount = 4;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 3:
                level_Enemy_Count = 8;
                MainGameInfo.gameTime = 60 * 4 + 30;
                MainGameInfo.currentBulletCount = 10;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 4:
                level_Enemy_Count = 8;
                MainGameInfo.gameTime = 60 * 4 + 31;
                MainGameInfo.currentBulletCount = 20;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 5:
                level_Enemy_Count = 9;
                MainGameInfo.gameTime = 60 * 4 + 30;
                MainGameInfo.currentBulletCount = 30;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 6:
                level_Enemy_Count = 4;
                MainGameInfo.gameTime = 180;
                MainGameInfo.currentBulletCount = 6;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 7:
                RenderSettings.fogDensity = 0.0015f;
                level_Enemy_Count = 1;
                MainGameInfo.gameTime = 20;
                MainGameInfo.currentBulletCount = 3;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 8:
                level_Enemy_Count = 10;
                MainGameInfo.gameTime = 60;
                MainGameInfo.currentBulletCount = 10;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
            case 9:
                level_Enemy_Count = 25;
                MainGameInfo.gameTime = 60 * 3;
                MainGameInfo.currentBulletCount = 1000;
                levelMemebers[MainGameInfo.currentMission].SetActive(true);
                break;
        }
        // For mission 3 this is 270 (60*4+30), so the fill bar loses about 1/270 of its length
        // each second.
        levelTime = MainGameInfo.gameTime;


        MainGameInfo.pauseFlag = false;
        StartCoroutine(MissionBriefing());
    }

    /// <summary>
    /// Hides the HUD and touch input and shows the mission's camera path and briefing panel. Update
    /// does nothing while that panel is active, so time and needs stay frozen. After 10 s it
    /// restores the gameplay UI unless OnSkip already did.
    /// </summary>
    IEnumerator MissionBriefing()
    {
        cameraBezier[MainGameInfo.currentMission].SetActive(true);
        missionBriefingPanels[MainGameInfo.currentMission].SetActive(true);
        mainUIPanel.SetActive(false);
        myTouchController.gameObject.SetActive(false);

        yield return new WaitForSeconds(10);

        briefFinishedFlag = true;

        if (!briefingFlag)
        {
            cameraBezier[MainGameInfo.currentMission].SetActive(false);
            missionBriefingPanels[MainGameInfo.currentMission].SetActive(false);
            MainGameInfo.pauseFlag = false;
            mainUIPanel.SetActive(true);
            myTouchController.gameObject.SetActive(true);
            briefingCam.SetActive(false);
            levelNums[MainGameInfo.currentMission].SetActive(true);
            miniMap.SetActive(true);
        }

    }

    /// <summary>
    /// Escape toggles pause except after a win or loss. The rest runs only when neither paused nor
    /// briefing, in this order: drain, input, end checks, timer, HUD.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape) && briefFinishedFlag)
        {
            if (MainGameInfo.levelCompleteFlag || MainGameInfo.levelFailFlag)
            {
                return;
            }

            if (!MainGameInfo.pauseFlag)
            {
                OnPauseButtonPressed();
            }
            else
            {
                OnResumeButtonPressed();
            }
            return;
        }

        // While paused or briefing, nothing drains, the timer stops and no win or loss is checked.
        if (MainGameInfo.pauseFlag || missionBriefingPanels[MainGameInfo.currentMission].activeSelf)
        {
            return;
        }
        if (!MainGameInfo.runningFlag)
        {
            MainGameInfo.health -= Time.deltaTime * hungryDecVal;
            MainGameInfo.thirsty -= Time.deltaTime * hungryDecVal * 2;
        }
        else
        {
            MainGameInfo.health -= Time.deltaTime * hungryDecVal * 2;
            MainGameInfo.thirsty -= Time.deltaTime * hungryDecVal * 4;
        }

        // The A key reaches the same sprint handler as the on-screen button.
        if (Input.GetKeyDown(KeyCode.A))
        {
            OnSprintPressed();
        }

        gameScore.text = MainGameInfo.gameScore.ToString();

        // Speed is axis times frame time times touchInterpolation, then clamped. With an axis of
        // 1, a 60 fps frame of about 0.0167 s and touchInterpolation 30, the speed is 0.5.
        if (!sitFlag)
        {
            MainGameInfo.scr_horSpeed = myTouchController.GetAxis("Horizontal") * Time.deltaTime * touchInterpolation;
            MainGameInfo.scr_horSpeed = Mathf.Clamp(MainGameInfo.scr_horSpeed, -1, 1);

            MainGameInfo.scr_verSpeed = myTouchController.GetAxis("Vertical") * Time.deltaTime * touchInterpolation;
            MainGameInfo.scr_verSpeed = Mathf.Clamp(MainGameInfo.scr_verSpeed, -1, 1);
        }
        else
        {
            MainGameInfo.scr_horSpeed = 0;
            MainGameInfo.scr_verSpeed = 0;
        }

        levelFailCheckTimer += Time.deltaTime;
        if (levelFailCheckTimer > 0.5f)
        {
            CheckLevelObjectives();
            CheckLevelFailure();
        }
        // The countdown runs after the checks, so the time-up loss is seen on the frame after
        // gameTime drops below zero.
        MainGameInfo.gameTime -= Time.deltaTime;

        if (MainGameInfo.currentMission == 0)
        {
            bulletNumber.text = "_";
        }
        else
        {
            bulletNumber.text = MainGameInfo.currentBulletCount.ToString();
        }


        // Shows the enemies left: in mission 1, with 13 required and 4 killed, it shows 9.
        enemyNumber.text = (level_Enemy_Count - MainGameInfo.killedNumber).ToString();



        if (MainGameInfo.currentMission == 0)
        {
            gameTime.text = "_";
        }
        else
        {
            // Floors the time and shows negatives as 0. For 42.7 it shows 42. At -0.3 the floor is
            // -1, which is below the minimum of 0, so 0 is shown.
            gameTime.text = Mathf.Clamp(Mathf.FloorToInt(MainGameInfo.gameTime), 0, Mathf.FloorToInt(MainGameInfo.gameTime)).ToString();
        }

        // Health is kept on a 0-100 scale, so dividing by 100 gives the 0-1 range that the slider
        // and fill sprites use.
        healthSlider.value = MainGameInfo.health / 100;

        // Subtracting frame time divided by levelTime each frame empties a full bar in levelTime
        // seconds of play.
        fillAmount.fillAmount -= Time.deltaTime / levelTime;

        // Any frame without forward or back input ends the sprint at once. The coroutine is
        // stopped by its string name, which works because OnSprintPressed started it by that name.
        if (Mathf.Abs(MainGameInfo.scr_verSpeed) == 0)
        {
            StopCoroutine("DelayRunning");
            MainGameInfo.runningFlag = false;
            mainPlayer.SendMessage("OnDeactiveSprint", SendMessageOptions.DontRequireReceiver);
        }


        // Sitting in water refills thirst by 2.5 per second, so against the walking drain of 1 per
        // second thirst rises by a net 1.5 per second.
        if (MainGameInfo.waterTrigger && sitFlag)
        {
            MainGameInfo.thirsty += Time.deltaTime * hungryDecVal * 5;
        }



        hungryAmount.fillAmount = MainGameInfo.health / 100;
        thirstyAmount.fillAmount = MainGameInfo.thirsty / 100;
    }


    void OnTriggerEnter(Collider col)
    {

    }

    /// <summary>
    /// Sets the win once the kill count meets the mission's target: mission 0 at or above it,
    /// missions 1-9 only at exact equality. It returns at once after a win or loss, so the clear
    /// sequence starts only once.
    /// </summary>
    void CheckLevelObjectives()
    {
        if (MainGameInfo.levelFailFlag || MainGameInfo.levelCompleteFlag)
        {
            return;
        }

        switch (MainGameInfo.currentMission)
        {
            case 0:
                if (MainGameInfo.killedNumber >= level_Enemy_Count)
                {
                    MainGameInfo.levelCompleteFlag = true;
                    missionSuccess = true;
                }
                break;
            case 1:

                if (MainGameInfo.killedNumber == level_Enemy_Count)
                {
                    missionSuccess = true;
                    MainGameInfo.levelCompleteFlag = true;
                }
                break;
            case 2:
                if (MainGameInfo.killedNumber == level_Enemy_Count)
                {
                    missionSuccess = true;
                    MainGameInfo.levelCompleteFlag = true;
                }
                break;
            case 3:

                if (MainGameInfo.killedNumber == level_Enemy_Count)
                {
                    missionSuccess = true;
                    MainGameInfo.levelCompleteFlag = true;
                }

                break;
            case 4:

                if (MainGameInfo.killedNumber == level_Enemy_Count)
                {
                    missionSuccess = true;
                    MainGameInfo.levelCompleteFlag = true;
                }
                break;
            case 5:

                if (MainGameInfo.killedNumber == level_Enemy_Count)
                {
                    missionSuccess = true;
                    MainGameInfo.levelCompleteFlag = true;
                }
                break;
            case 6:
                if (MainGameInfo.killedNumber == level_Enemy_Count)
                {
                    missionSuccess = true;
                    MainGameInfo.levelCompleteFlag = true;
                }

                break;
            case 7:
                if (MainGameInfo.killedNumber == level_Enemy_Count)
                {
                    missionSuccess = true;
                    MainGameInfo.levelCompleteFlag = true;
                }

                break;
            case 8:
                if (MainGameInfo.killedNumber == level_Enemy_Count)
                {
                    missionSuccess = true;
                    MainGameInfo.levelCompleteFlag = true;
                }

                break;
            case 9:
                if (MainGameInfo.killedNumber == level_Enemy_Count)
                {
                    missionSuccess = true;
                    MainGameInfo.levelCompleteFlag = true;
                }
                break;
        }

        if (MainGameInfo.levelCompleteFlag)
        {
            // Zoom is turned off before pauseFlag is set, because OnZoomButtonPressed ignores
            // calls while paused.
            if (zoomFlag)
            {
                OnZoomButtonPressed();
            }
            miniMap.SetActive(false);
            mainUIPanel.SetActive(false);
            myTouchController.gameObject.SetActive(false);
            MainGameInfo.pauseFlag = true;
            levelClearLabel.SetActive(true);

            // The index is advanced here, so Next loads the following mission and MaxLevels
            // records the progress; ReplayDelay steps it back when missionSuccess is set.
            MainGameInfo.currentMission++;

            StartCoroutine(LevelClearAction());
        }
    }
    /// <summary>
    /// Waits 1 s in scaled time before showing a panel and 0.1 s more before freezing time. Both
    /// waits must finish before timeScale becomes 0, or they would never end.
    /// </summary>
    IEnumerator LevelClearAction()    {
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");
        if (Advertisement.isSupported && Advertisement.isReady())
        {
            Advertisement.Show();
        }
        sniperAudioSource.PlayOneShot(levelClear);
        yield return new WaitForSeconds(1);

        // Clearing mission 4 makes the index 5. The coming-soon panel shows instead, and the index
        // goes back to 4. missionSuccess is cleared so that a replay does not step back again, and
        // the replay reloads mission 4.
        if (MainGameInfo.currentMission == 5)
        {
            comingSoonPanel.SetActive(true);
            MainGameInfo.currentMission = 4;
            missionSuccess = false;
        }
        else
        {
            clearPanel.SetActive(true);
        }


        yield return new WaitForSeconds(0.1f);

        Time.timeScale = 0;
    }
    /// <summary>
    /// Only the first matching cause is used, in the order time up, health, thirst, enemy reaching
    /// its target, missed objective. Each cause shows its own label and starts the fail sequence,
    /// and the fail flag keeps later calls from repeating it.
    /// </summary>
    void CheckLevelFailure()
    {
        if (MainGameInfo.levelFailFlag || MainGameInfo.levelCompleteFlag)
        {
            return;
        }

        if (MainGameInfo.gameTime < 0)
        {
            MainGameInfo.levelFailFlag = true;
            mainUIPanel.SetActive(false);
            myTouchController.gameObject.SetActive(false);
            TimeUpLabel.SetActive(true);
            StartCoroutine(LevelFailAction());
            miniMap.SetActive(false);
        }
        else if (MainGameInfo.health <= 0)
        {
            MainGameInfo.levelFailFlag = true;
            mainUIPanel.SetActive(false);
            myTouchController.gameObject.SetActive(false);
            levelFailLabel.SetActive(true);
            StartCoroutine(LevelFailAction());
            miniMap.SetActive(false);
        }
        else if (MainGameInfo.thirsty <= 0)
        {
            MainGameInfo.levelFailFlag = true;
            mainUIPanel.SetActive(false);
            myTouchController.gameObject.SetActive(false);
            levelFailLabel.SetActive(true);
            StartCoroutine(LevelFailAction());
            miniMap.SetActive(false);
        }
        else if (MainGameInfo.enemyReachedTarget)
        {
            MainGameInfo.levelFailFlag = true;
            mainUIPanel.SetActive(false);
            myTouchController.gameObject.SetActive(false);
            takeHeadShotLabel.SetActive(true);
            StartCoroutine(LevelFailAction());
            miniMap.SetActive(false);
        }
        else if (MainGameInfo.missedObjective)
        {
            MainGameInfo.levelFailFlag = true;
            mainUIPanel.SetActive(false);
            myTouchController.gameObject.SetActive(false);
            missedObjectgive.SetActive(true);
            StartCoroutine(LevelFailAction());
            miniMap.SetActive(false);
        }
    }

    /// <summary>
    /// Turns zoom off while pauseFlag is still false and triggers the player's death animation. It
    /// shows the fail panel after 4 s and freezes time one frame later.
    /// </summary>
    IEnumerator LevelFailAction()
    {
        if (zoomFlag)
        {
            OnZoomButtonPressed();
        }
        Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID");

        if (Advertisement.isSupported && Advertisement.isReady())
        {
            Advertisement.Show();
        }

        mainPlayer.GetComponent<Animator>().SetTrigger("DeathFlag");

        MainGameInfo.pauseFlag = true;
        sniperAudioSource.PlayOneShot(levelFail);
        yield return new WaitForSeconds(4);
        failPanel.SetActive(true);
        yield return new WaitForEndOfFrame();

        Time.timeScale = 0;
    }



    /// <summary>
    /// Waits 3 s, then sends OnTargetAction to each child of the mission's object in turn, 4 s
    /// apart.
    /// </summary>
    IEnumerator DisplayTargets()
    {
        yield return new WaitForSeconds(3);
        foreach (Transform tf in levelMemebers[MainGameInfo.currentMission].transform)
        {
            tf.gameObject.SendMessage("OnTargetAction", SendMessageOptions.DontRequireReceiver);
            yield return new WaitForSeconds(4);
        }
    }
    #region public functions
    public void OnPauseButtonPressed()
    {
       
        // Zoom is cleared before pauseFlag is set, because OnZoomButtonPressed returns early while
        // paused.
        if (zoomFlag)
        {
            OnZoomButtonPressed();
        }
        miniMap.SetActive(false);
        mainUIPanel.SetActive(false);
        myTouchController.gameObject.SetActive(false);
        MainGameInfo.pauseFlag = true;
        pausePanel.SetActive(true);
        StartCoroutine(ActionDelay(0.5f));
    }
    /// <summary>
    /// Time freezes 0.5 s after the pause panel opens, unless the game was resumed meanwhile.
    /// </summary>
    IEnumerator ActionDelay(float val)
    {
        yield return new WaitForSeconds(val);
        if (MainGameInfo.pauseFlag)
        {
            Time.timeScale = 0;
        }
    }
    /// <summary>
    /// Restores time at once but hides the pause panel only 0.5 s later. Because pauseFlag is
    /// already false, a pending ActionDelay from a quick pause does not freeze time again.
    /// </summary>
    public void OnResumeButtonPressed()
    {
      
        Time.timeScale = 1;
        miniMap.SetActive(true);
        mainUIPanel.SetActive(true);
        myTouchController.gameObject.SetActive(true);
        MainGameInfo.pauseFlag = false;
        buttonSound.PlayOneShot(tapClip);

        StartCoroutine(ReverseActionDelay(0.5f));
    }

    IEnumerator ReverseActionDelay(float val)
    {
        yield return new WaitForSeconds(val);
        pausePanel.SetActive(false);
    }
    public void OnMainMenuButtonPressed()
    {
        buttonSound.PlayOneShot(tapClip);

        StartCoroutine(MainMenuDelay());

    }

    IEnumerator MainMenuDelay()
    {

        // timeScale is restored before the wait, because the 0.5 s WaitForSeconds uses scaled time
        // and would never end at 0.
        Time.timeScale = 1;

        yield return new WaitForSeconds(0.5f);

        // Stores the highest mission index reached in PlayerPrefs under MaxLevels; NextDelay and
        // ReplayDelay run the same check.
        if (MainGameInfo.currentMission > PlayerPrefs.GetInt("MaxLevels"))
        {
            PlayerPrefs.SetInt("MaxLevels", MainGameInfo.currentMission);
        }

        // Loads scene build index 1. Next and Replay load index 3 with currentMission as it
        // stands.
        Application.LoadLevel(1);
    }
    public void OnNextButtonPressed()
    {
        Time.timeScale = 1;

        buttonSound.PlayOneShot(tapClip);

        StartCoroutine(NextDelay());
    }
    IEnumerator NextDelay()
    {
        yield return new WaitForSeconds(0.5f);

        if (MainGameInfo.currentMission > PlayerPrefs.GetInt("MaxLevels"))
        {
            PlayerPrefs.SetInt("MaxLevels", MainGameInfo.currentMission);
        }

        Application.LoadLevel(3);
    }

    public void OnReplayButtonPressed()
    {
        Time.timeScale = 1;
        buttonSound.PlayOneShot(tapClip);

        StartCoroutine(ReplayDelay());
    }
    IEnumerator ReplayDelay()
    {
        yield return new WaitForSeconds(0.5f);

        if (MainGameInfo.currentMission > PlayerPrefs.GetInt("MaxLevels"))
        {
            PlayerPrefs.SetInt("MaxLevels", MainGameInfo.currentMission);
        }


        // After a win the index was already advanced, so it is decremented to replay the same
        // mission: clearing mission 2 leaves 3, and a replay goes back to 2.
        if (missionSuccess)
        {
            MainGameInfo.currentMission--;

            Time.timeScale = 1;

            Application.LoadLevel(3);
        }
        else
        {
            Time.timeScale = 1;

            Application.LoadLevel(3);
        }
    }
    /// <summary>
    /// Ignored while paused. Otherwise it flips the local zoom state and forwards OnZoom to the
    /// player, so the two stay in step only if every toggle passes through here.
    /// </summary>
    public void OnZoomButtonPressed()
    {
        if (MainGameInfo.pauseFlag)
        {
            return;
        }
        zoomFlag = !zoomFlag;
        mainPlayer.SendMessage("OnZoom", SendMessageOptions.DontRequireReceiver);
    }

    public void OnShotButtonPressed()
    {
        if (MainGameInfo.pauseFlag)
        {
            return;
        }
        // If the count is 1 when the shot is sent, a 5 s timer starts that sets
        // enemyReachedTarget. CheckLevelFailure turns that into a loss unless the mission has been
        // won first.
        if (MainGameInfo.currentBulletCount == 1)
        {
            StartCoroutine(BulletAction());
        }
        mainPlayer.SendMessage("OnShoot", SendMessageOptions.DontRequireReceiver);
    }
    IEnumerator BulletAction()
    {
        yield return new WaitForSeconds(5);
        MainGameInfo.enemyReachedTarget = true;
    }

    /// <summary>
    /// Closes the briefing at once with the same steps as the end of MissionBriefing. Setting
    /// briefingFlag makes that coroutine skip its own closing when its 10 s run out.
    /// </summary>
    public void OnSkip()
    {

        briefFinishedFlag = true;
        StopCoroutine(MissionBriefing());

        briefingFlag = true;
        cameraBezier[MainGameInfo.currentMission].SetActive(false);
        missionBriefingPanels[MainGameInfo.currentMission].SetActive(false);
        MainGameInfo.pauseFlag = false;
        mainUIPanel.SetActive(true);
        myTouchController.gameObject.SetActive(true);
        briefingCam.SetActive(false);
        levelNums[MainGameInfo.currentMission].SetActive(true);
        miniMap.SetActive(true);
    }

    public void OnBriefMessageFinished()
    {
        briefSounds[MainGameInfo.currentMission].gameObject.SetActive(false);
    }

    public void OnJumpPressed()
    {
        mainPlayer.SendMessage("OnJump", SendMessageOptions.DontRequireReceiver);
    }

    public void OnSitPressed()
    {
        // Sitting is allowed only when the two speeds sum to zero. That holds when both are 0, and
        // also for opposite values such as 0.3 and -0.3.
        if ((MainGameInfo.scr_horSpeed + MainGameInfo.scr_verSpeed) == 0)
        {
            mainPlayer.SendMessage("OnSitPressed", SendMessageOptions.DontRequireReceiver);
            sitFlag = true;
        }
        // Tutorial chain for mission 0: state 0 waits for a sit, then sits at -1 for 10 s, then
        // becomes 1 and shows the sprint hint. A sprint sets -1 again, and after 10 s state 2
        // shows the rabbit. The -1 gap keeps repeated presses from restarting a step.
        if (MainGameInfo.currentMission == 0)
        {
            if (MainGameInfo.currentState == 0)
            {
                MainGameInfo.currentState = -1;
                StartCoroutine(DelayActionStep2());
            }
        }
    }
    IEnumerator DelayActionStep2()
    {
        yield return new WaitForSeconds(10);
        MainGameInfo.currentState = 1;
        step_3.SetActive(true);
        running_Sprite.GetComponent<TweenScale>().enabled = true;
    }

    public void OnSitReleased()
    {
        // Sends OnSitReleased only if a sit was accepted.
        if (sitFlag)
        {
            mainPlayer.SendMessage("OnSitReleased", SendMessageOptions.DontRequireReceiver);
            sitFlag = false;
        }
    }

    public void OnSprintPressed()
    {
        // A sprint starts only when not already running and not sitting. It lasts 7 s unless
        // Update cancels it when vertical input stops.
        if (!MainGameInfo.runningFlag && (!sitFlag))
        {
            MainGameInfo.runningFlag = true;
            StartCoroutine("DelayRunning");
            mainPlayer.SendMessage("OnActiveSprint", SendMessageOptions.DontRequireReceiver);
        }


        if (MainGameInfo.currentMission == 0)
        {
            if (MainGameInfo.currentState == 1)
            {
                MainGameInfo.currentState = -1;
                StartCoroutine(DelayActionStep3());
            }
        }
    }

    IEnumerator DelayActionStep3()
    {
        yield return new WaitForSeconds(10);
        MainGameInfo.currentState = 2;
        rabbit.SetActive(true);
        step_4.SetActive(true);
    }
    IEnumerator DelayRunning()
    {
        yield return new WaitForSeconds(7);

        mainPlayer.SendMessage("OnDeactiveSprint", SendMessageOptions.DontRequireReceiver);
        MainGameInfo.runningFlag = false;
    }


    public void OnStandPressed()
    {

    }
    #endregion
}
