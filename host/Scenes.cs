// The scenes, built in code: what the Unity scene files and the inspector hold for the scripts
// (objects, their components, and the values of the public fields). Scene numbers are the ones
// Application.LoadLevel uses.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using CrocodileType = CrocodileBehaviour.CrocodileType;
using DeerType = DeerBehaviour.DeerType;

public static class Scenes
{
    /// <summary>
    /// Engine.Load calls it after clearing the scene. Each GameObject made here registers itself in
    /// Engine.objects, and the returned name goes into the load log line. Every level above 3, and
    /// any negative one, builds the same mission scene.
    /// </summary>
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

    /// <summary>
    /// The parent is set before the position, so position is in world space. With active false, the
    /// node and everything under it stay out of Engine.Active: no Awake, Start or Update runs there
    /// until it is activated.
    /// </summary>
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
        // Both panels start inactive, so look lists neither until a script activates them.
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

    static GameObject Label(string name, string text)
    {
        // Created inactive, so a label shows in look only after a script activates it.
        var label = Add<UILabel>(name, null, false);
        label.text = text;
        return label.gameObject;
    }

    /// <summary>
    /// All points share one name and come back in the order given. No positions give an empty
    /// array.
    /// </summary>
    static Transform[] Points(string name, GameObject parent, params Vector3[] positions) =>
        positions.Select(p => Node(name, parent, true, p).transform).ToArray();

    static void Mission()
    {
        var manager = Add<GameManager>("GameManager");
        manager.touchInterpolation = 1;
        manager.sniperAudioSource = manager.buttonSound = manager.gameObject.AddComponent<AudioSource>();
        manager.levelClear = new AudioClip("level_clear");
        manager.levelFail = new AudioClip("level_fail");
        manager.tapClip = new AudioClip("tap");

        var player = Add<PlayerBehaviour>("Player");
        player.gameObject.AddComponent<Animator>();
        player.gameObject.AddComponent<SphereCollider>();
        // The camera sits at the player's origin, inside the radius-0.5 sphere, so a shot's ray
        // starts inside it. The entry distance is 0 - 0.5 = -0.5, which Raycast skips, so the
        // player never hits itself.
        player.playerCamera = Add<Camera>("PlayerCamera", player.gameObject);
        manager.mainPlayer = player.transform;
        manager.myTouchController = Add<TouchController>("TouchStick");
        manager.briefingCam = Node("BriefingCamera");
        manager.miniMap = Node("MiniMap", null, false);
        // The player's sphere (radius 0.5, at the origin) overlaps this one only when the centres
        // are under 2.5 apart. The start is 6 away, so the player must back up more than 3.5 units
        // to set waterTrigger. As a trigger, it never stops a shot.
        var water = Add<SphereCollider>("Water", null, true, new Vector3(0, 0, -6));
        water.radius = 2;
        water.isTrigger = true;

        var hud = manager.mainUIPanel = Node("HUD");
        manager.bulletNumber = Add<UILabel>("Bullets", hud);
        manager.enemyNumber = Add<UILabel>("Enemies", hud);
        manager.gameTime = Add<UILabel>("Time", hud);
        manager.gameScore = Add<UILabel>("Score", hud);
        manager.healthSlider = Add<UISlider>("Health", hud);
        manager.hungryAmount = Add<UISprite>("Hunger", hud);
        manager.thirstyAmount = Add<UISprite>("Thirst", hud);
        manager.fillAmount = Add<UISprite>("TimeBar", hud);
        manager.step_3 = Node("Step3", hud, false);
        var running = Add<TweenScale>("RunningSprite", manager.step_3);
        running.enabled = false;
        // With the default duration of 1, PingPong takes the scale from 1 to 1.2 and back every 2
        // seconds while enabled. It starts disabled, so look shows no scale until then.
        running.style = UITweener.Style.PingPong;
        running.to = new Vector3(1.2f, 1.2f, 1);
        manager.running_Sprite = running.gameObject;
        manager.step_4 = Node("Step4", hud, false);

        manager.pausePanel = Node("PausePanel", null, false);
        manager.clearPanel = Node("ClearPanel", null, false);
        manager.comingSoonPanel = Node("ComingSoonPanel", null, false);
        manager.failPanel = Node("FailPanel", null, false);
        manager.backgroundPanel = Node("BackgroundPanel", null, false);
        manager.blackPanel = Node("BlackPanel", null, false);
        manager.levelClearLabel = Label("LevelClearLabel", "Level clear");
        manager.levelFailLabel = Label("LevelFailLabel", "Level failed");
        manager.TimeUpLabel = Label("TimeUpLabel", "Time up");
        manager.takeHeadShotLabel = Label("TakeHeadShotLabel", "Take a head shot");
        manager.missedObjectgive = Label("MissedObjectiveLabel", "Missed objective");

        // Ten slots, one per mission index 0 to 9, matching the lengths of targets and
        // crocodileTypes.
        manager.initPos = new Transform[10];
        manager.levelMemebers = new GameObject[10];
        manager.cameraBezier = new GameObject[10];
        manager.missionBriefingPanels = new GameObject[10];
        manager.briefSounds = new AudioSource[10];
        manager.levelNums = new GameObject[10];
        for (int i = 0; i < 10; i++)
        {
            // Each mission's group starts inactive, so its start point and animals do nothing
            // until the group is activated.
            var group = manager.levelMemebers[i] = Node("Mission" + i, null, false);
            manager.initPos[i] = Node("Start", group).transform;
            manager.cameraBezier[i] = Node("CameraPath" + i, null, false);
            manager.missionBriefingPanels[i] = Node("Briefing" + i, null, false);
            manager.briefSounds[i] = Add<AudioSource>("BriefSound" + i, manager.missionBriefingPanels[i]);
            // Indices are 0-based but the text is 1-based: index 0 reads Mission 1.
            manager.levelNums[i] = Label("LevelNum" + i, "Mission " + (i + 1));
            Animals(group, i);
        }
        // The rabbit sits under mission 0's group and is itself inactive, so activating the group
        // alone does not show it.
        manager.rabbit = Node("Rabbit", manager.levelMemebers[0], false, new Vector3(-10, 0, 30));
    }

    // Per mission index: the kills GameManager wants, and the crocodiles' types in turn (digits of
    // CrocodileType: 0 Sleepy, 1 Crawling, 2 Hidden, 3 DeerHunter, 4 Patrol).
    static readonly int[] targets = { 1, 13, 5, 8, 8, 9, 4, 1, 10, 25 };
    /// <summary>
    /// A type string shorter than the target count repeats. Mission 1 wants 13 from "124", so j =
    /// 12 gives 12 % 3 = 0, digit 1, Crawling.
    /// </summary>
    static readonly string[] crocodileTypes = { "0", "124", "12041", "1302", "0124", "0124", "0124", "0124", "0124", "0124" };

    /// <summary>Deer of each type and the vehicle in mission index 2, a hunted deer in 3, and the
    /// crocodiles in a row ahead of the start (which is at the origin, facing +z).</summary>
    static void Animals(GameObject group, int mission)
    {
        // Only mission index 3 gets this deer, and the crocodiles below take its transform. In
        // other missions their deer stays null.
        DeerBehaviour hunted = mission == 3 ? Deer(group, DeerType.laydown, new Vector3(-30, 0, 20)) : null;
        if (mission == 2)
        {
            Deer(group, DeerType.patrol, new Vector3(-20, 0, 20), new Vector3(-20, 0, 40), new Vector3(-20, 0, 0));
            Deer(group, DeerType.laydown, new Vector3(-30, 0, 20));
            var eating = Deer(group, DeerType.eatingmaniac, new Vector3(-40, 0, 20), new Vector3(-40, 0, 40), new Vector3(-50, 0, 40));
            // The path starts disabled and holds the very same waypoint array as the deer.
            var path = eating.gameObject.AddComponent<hoMove>();
            path.enabled = false;
            path.waypoints = eating.waypoints;
            path.speed = 10;
            Deer(group, DeerType.runner, new Vector3(-60, 0, 20), new Vector3(-60, 0, 60), new Vector3(-80, 0, 60));

            var vehicle = Add<MilitaryVehicleBehaviour>("MilitaryVehicle", group, true, new Vector3(40, 0, -20));
            vehicle.gameObject.AddComponent<NavMeshAgent>();
            vehicle.gameObject.AddComponent<AudioSource>();
            // Waypoints and target are siblings in the group, not children of the vehicle.
            vehicle.waypoints = Points("Waypoint", group, new Vector3(40, 0, 20), new Vector3(40, 0, 60));
            vehicle.target = Node("VehicleTarget", group, true, new Vector3(80, 0, 60)).transform;
            // Added after the vehicle is placed, so these are world positions: one at each corner,
            // 1 unit across and 2 along from its centre.
            vehicle.wheels = Points("Wheel", vehicle.gameObject, new Vector3(39, 0, -22), new Vector3(41, 0, -22), new Vector3(39, 0, -18), new Vector3(41, 0, -18));
            vehicle.rotSpd = 10;
        }
        for (int j = 0; j < targets[mission]; j++)
        {
            var type = (CrocodileType)(crocodileTypes[mission][j % crocodileTypes[mission].Length] - '0');
            // Crocodiles stand 6 apart along x on the line z = 20. Mission 9's 25 crocodiles run
            // from x = 0 to x = 144, so only the first is straight ahead.
            var position = new Vector3(6 * j, 0, 20);
            // The first stands straight ahead: facing the start in even missions, so that a shot at
            // once hits its head, and side on in odd ones, so that the shot meets its body.
            Vector3 facing = j == 0 && mission % 2 == 1 ? Vector3.right : -Vector3.forward;
            var crocodile = Add<CrocodileBehaviour>("Crocodile " + type, group, true, position);
            crocodile.currentType = type;
            crocodile.deer = hunted?.transform;
            crocodile.transform.rotation = Quaternion.LookRotation(facing);
            crocodile.gameObject.AddComponent<Animator>();
            crocodile.gameObject.AddComponent<SphereCollider>().radius = 1;
            // The head (default radius 0.5) sits 1.5 along the facing. In even missions the head
            // is at z 18.5 and entered at 18, before the body at 19, so a straight shot hits the
            // head. In odd missions the head at x 1.5 lies 1.5 off the ray, beyond 0.5, so the
            // body is hit.
            Add<SphereCollider>("Head", crocodile.gameObject, true, position + facing * 1.5f);
            if (type == CrocodileType.Patrol)
                crocodile.gameObject.AddComponent<hoMove>().waypoints = Points("Waypoint", group, position + new Vector3(0, 0, 10), position + new Vector3(3, 0, 10));
        }
    }

    static DeerBehaviour Deer(GameObject group, DeerType type, Vector3 position, params Vector3[] waypoints)
    {
        var deer = Add<DeerBehaviour>("Deer " + type, group, true, position);
        deer.deerType = type;
        deer.waypoints = Points("Waypoint", group, waypoints);
        deer.gameObject.AddComponent<Animator>();
        deer.gameObject.AddComponent<SphereCollider>().radius = 1;
        return deer;
    }
}
