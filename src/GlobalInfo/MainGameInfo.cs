/*
 * Holds game state in static fields, so the values persist across scene loads and are shared by
 * GameManager and MilitaryVehicleBehaviour without any instance.
 */
using UnityEngine;
namespace GlobalInfo
{
    public static class MainGameInfo
    {
        public static bool enemyReachedTarget;
        public static bool soundFlag = true;
        public static bool musicFlag = true;

        public static bool pauseFlag;

        public static float health = 100;
        public static float thirsty = 100;
        public static float scr_horSpeed;
        public static float scr_verSpeed;

        public static float gameTime;
        public static int gameScore;
        public static int killedNumber;
        public static int currentMission;
        public static int currentBulletCount;
        /// <summary>
        /// Starts at -1, a value at which neither tutorial step in GameManager advances; mission 0
        /// sets it to 0.
        /// </summary>
        public static int currentState = -1;

        public static int maxLevelIndex;
        public static bool levelCompleteFlag = false;
        public static bool levelFailFlag = false;
        public static bool isFired = false;
        public static bool leadboltFlag = false;
        public static bool missedObjective;
        public static bool hitRockFlag;

        public static bool runningFlag;
        public static bool waterTrigger;
    }
}
