// The scenes, built in code: what the Unity scene files and the inspector hold for the scripts
// (objects, their components, and the values of the public fields). Scene numbers are the ones
// Application.LoadLevel uses.
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    public static string Build(int level)
    {
        switch (level)
        {
            case 0:
                Add<SplashBehaviour>("Splash");
                return "splash";
            case 1:
                Menu();
                return "main menu";
            case 2:
                LevelSelect();
                return "mission select";
            case 3:
                Add<LoadinBehaviour>("Loading");
                return "loading";
            default:
                Mission();
                return "mission";
        }
    }

    static GameObject Node(string name, GameObject parent = null, bool active = true, Vector3 position = default)
    {
        var go = new GameObject(name);
        go.transform.parent = parent?.transform;
        go.transform.position = position;
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null, bool active = true, Vector3 position = default) where T : Component, new() =>
        Node(name, parent, active, position).AddComponent<T>();

    static void Menu()
    {
        var menu = Add<MainMenuBehaviour>("MainMenu");
        menu.buttonAudioSource = menu.gameObject.AddComponent<AudioSource>();
        menu.buttonClip = new AudioClip("button");
        menu.mainCanvas = Node("MainCanvas");
        menu.featurePanel = Node("FeaturePanel", menu.mainCanvas);
        menu.soundButton = Add<Button>("SoundButton", menu.featurePanel);
        menu.sound_On = new Sprite("sound_on");
        menu.sound_Off = new Sprite("sound_off");
        menu.soundButton.gameObject.AddComponent<Image>().sprite = menu.sound_On;
        menu.exitPanel = Node("ExitPanel", menu.mainCanvas, false);
        menu.loadingPanel = Node("LoadingPanel", menu.mainCanvas, false);
        menu.openingPanel = Node("OpeningPanel");
        menu.briefObject = Node("BriefObject", menu.openingPanel);
        menu.briefSound = Add<AudioSource>("BriefSound", menu.openingPanel).gameObject;
    }

    static void LevelSelect()
    {
        var select = Add<LevelSelectController>("MissionSelect");
        select.buttonAudioSource = select.gameObject.AddComponent<AudioSource>();
        select.buttonClip = new AudioClip("button");
        select.unlock_Images = new GameObject[6];
        for (int i = 0; i < 6; i++)
            select.unlock_Images[i] = Node("Lock", Node("Mission" + (i + 1)));
    }

    static void Mission()
    {
    }
}
