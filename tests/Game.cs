using System.IO;
using System.Linq;
using GlobalInfo;
using UnityEngine;
using Xunit;

// The scripts share static state (MainGameInfo, time, PlayerPrefs): the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game at a scene the way the host does, and feeds it the host's commands.</summary>
static class Game
{
    public static void Start(int level, int maxLevels = 0)
    {
        File.Delete(PlayerPrefs.file);
        if (maxLevels != 0)
            PlayerPrefs.SetInt("MaxLevels", maxLevels);
        Time.timeScale = 1;
        Engine.quit = false;
        Engine.log.Clear();
        Input.axes.Clear();
        Engine.scenes = Scenes.Build;
        Engine.Load(level);
    }

    /// <summary>Mission index through the loading scene, as mission select starts it; by default
    /// with the briefing skipped.</summary>
    public static void Mission(int index, bool skip = true)
    {
        MainGameInfo.currentMission = index;
        MainGameInfo.waterTrigger = false;
        Start(3);
        Run("wait 0.02");
        if (skip)
            Run("click OnSkip");
    }

    public static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Commands.Run(command);
    }

    /// <summary>The object of that name, an active one first.</summary>
    public static GameObject Find(string name) => Engine.objects.OrderBy(o => !o.activeInHierarchy).First(o => o.name == name);
    public static bool Shown(string name) => Find(name).activeInHierarchy;
    public static string Text(string name) => Find(name).GetComponent<UILabel>().text;
    public static Transform Player => Find("Player").transform;
    public static string Trigger(string name) => Find(name).GetComponent<Animator>().lastTrigger;
}
