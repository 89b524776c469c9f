using System.IO;
using System.Linq;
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

    public static void Run(params string[] commands)
    {
        foreach (var command in commands)
            Commands.Run(command);
    }

    public static GameObject Find(string name) => Engine.objects.First(o => o.name == name);
    public static bool Shown(string name) => Find(name).activeInHierarchy;
}
