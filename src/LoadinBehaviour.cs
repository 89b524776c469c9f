/*
 * Prepares a mission before play by resetting the shared per-mission state in
 * GlobalInfo.MainGameInfo and clamping currentMission to 0 to 5. It then loads scene 4 and logs a
 * screen name such as "Level_2".
 */
using UnityEngine;

public class LoadinBehaviour : MonoBehaviour
{

	void Start () {
        ResetVariables();
        Time.timeScale = 1.0f;
        GlobalInfo.MainGameInfo.currentMission = Mathf.Clamp(GlobalInfo.MainGameInfo.currentMission, 0, 5);

        GlobalInfo.MainGameInfo.health = 100.0f;
        GlobalInfo.MainGameInfo.thirsty = 100.0f;
        // The calls after this still run in this Start, so the screen log uses the clamped mission
        // index.
        Application.LoadLevel(4);

        GSSdk.Instance.LogScreen("Level_" + GlobalInfo.MainGameInfo.currentMission.ToString());
        GSSdk.Instance.HideBanner();
    }
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Clears the flags that enemies and level logic read, so results from an earlier attempt do
    /// not carry over.
    /// </summary>
    void ResetVariables()
    {
        GlobalInfo.MainGameInfo.enemyReachedTarget = false;

        GlobalInfo.MainGameInfo.pauseFlag = false;
        GlobalInfo.MainGameInfo.killedNumber = 0;
        GlobalInfo.MainGameInfo.levelCompleteFlag = false;
        GlobalInfo.MainGameInfo.levelFailFlag = false;
        GlobalInfo.MainGameInfo.health = 100.0f;
        GlobalInfo.MainGameInfo.isFired = false;
        
        GlobalInfo.MainGameInfo.missedObjective = false;
        GlobalInfo.MainGameInfo.hitRockFlag = false;

    }
}
