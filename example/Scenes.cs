// The host's part of the scenes: builds scene 0 (the loading screen) and scene 1 (the game) from the
// game's real classes, the way the scene files would hold them: objects, components, fields, tags,
// prefabs, animator states and button targets. No game logic lives here.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The sprite of the plain interface pieces; a theme recolours the Images showing it.</summary>
    public static Sprite UISprite;
    /// <summary>
    /// These are set while Game builds scene 1 and read by Window and the section builders. They
    /// therefore hold the objects of the latest build.
    /// </summary>
    static Transform windows, icons, canvas;
    /// <summary>
    /// Window adds the windows and icons to this Task.
    /// </summary>
    static Task task;

    public static void Register()
    {
        // Index 0 is the scene that Program boots.
        Engine.RegisterScene(0, LoadingScreen);
        Engine.RegisterScene(1, Game);
    }

    static void LoadingScreen()
    {
        GameObject loader = Obj("Loading");
        Label("LoadingText", loader.transform, "Loading...");
        // The bar is a Filled image starting at 0, and LoadScene receives it as Slide.
        Image bar = Obj("LoadingBar", loader.transform).AddComponent<Image>();
        bar.type = Image.Type.Filled;
        bar.fillAmount = 0;
        loader.AddComponent<LoadScene>().Slide = bar;
    }

    static void Game()
    {
        // The sprite is loaded first because Btn, Window and the prefab builders put it on every
        // Image they make.
        UISprite = Resources.Load<Sprite>("UISprite");
        // The camera is tagged MainCamera, so Camera.main finds it later when the End window is
        // built.
        Obj("Main Camera", null, "MainCamera").AddComponent<Camera>().transform.localPosition = new Vector3(0, 0, -10);
        GameObject systems = Obj("Systems");
        task = systems.AddComponent<Task>();
        // Both lists start empty and must exist before any Window call, since every Window adds to
        // them.
        task.Windows = new List<GameObject>();
        task.Icons = new List<GameObject>();
        systems.AddComponent<LocalizationManager>().rusFont = Resources.Load<Font>("RusFont");
        systems.AddComponent<GlobalMining>();
        systems.AddComponent<GoogleAds>();

        Obj("Story"); // before the canvas: its Awake resets the statics a scene reload keeps
        canvas = Obj("Canvas").transform;
        GameObject mainUI = Obj("MainUI", canvas);
        AppController app = systems.AddComponent<AppController>();
        app.mainUI = mainUI;
        Obj("Desktop", mainUI.transform).AddComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>("DesktopDefault");
        icons = Obj("Icons", mainUI.transform).transform;
        // windows and icons are set here, before any Window call parents objects to them.
        windows = Obj("Windows", mainUI.transform).transform;
        GameObject taskbar = Obj("Taskbar", mainUI.transform);
        app.taskbar = taskbar;
        Button home = Btn("Home", taskbar.transform, "Home");
        home.tag = "Home";
        On(home, home.gameObject.AddComponent<OnClick>(), "click");
        Button exit = Btn("Exit", taskbar.transform, "Exit");
        On(exit, exit.gameObject.AddComponent<OnExit>(), "exit");

        // Chat finds "Story" and Info finds "Desktop" by name, so both must be built before these
        // calls.
        Chat();
        Missions(taskbar.transform);
        Music(taskbar.transform);
        Info();
        Store();
        Mining();
        Windows();
    }

    /// <summary>The chat: ShowTextScript on the object tagged StoryOverlay, which is also the holder of the story's overlays.</summary>
    static void Chat()
    {
        // The chat object is tagged StoryOverlay, and the story controller also receives it as
        // StoryOverlay.
        GameObject chat = Obj("Chat", canvas, "StoryOverlay");
        GameObject holder = Obj("ChatHolder", chat.transform);
        // The Map and Terminal overlays are built inactive under the chat, each with a bracketed
        // placeholder label.
        foreach (string overlay in new[] { "Map", "Terminal" })
        {
            GameObject o = Obj(overlay, chat.transform);
            Label(overlay + "Text", o.transform, "[" + overlay + "]");
            o.SetActive(false);
        }
        GameObject bubble = Prefab("ChatMessage");
        bubble.AddComponent<Image>().sprite = UISprite;
        bubble.AddComponent<Animator>();
        Label("Message", bubble.transform);
        ShowTextScript text = chat.AddComponent<ShowTextScript>();
        text.StoryChatMsg = bubble;
        text.chatHolder = holder;

        // "Story" was made in Game before the canvas; the story component is added to that earlier
        // object.
        MainStoryController story = Engine.Find("Story").AddComponent<MainStoryController>();
        story.ScriptEN = Resources.Load<TextAsset>("ScriptEN");
        story.ScriptRU = Resources.Load<TextAsset>("ScriptRU");
        story.StoryOverlay = chat;
    }

    /// <summary>The missions window, its log-in button on the taskbar, and the mission status panel.</summary>
    static void Missions(Transform taskbar)
    {
        // The missions window is built with no icon. This taskbar button, tagged Missions, calls
        // LogInButton.OnClick.
        Button logIn = Btn("Missions", taskbar, "Missions");
        logIn.tag = "Missions";
        On(logIn, logIn.gameObject.AddComponent<LogInButton>(), "OnClick");

        GameObject window = Window("Missions", false);
        GameObject list = Obj("MissionList", window.transform);
        GameObject info = Obj("MissionInfo", window.transform);
        Label("MissionName", info.transform);
        Label("MissionDesc", info.transform);
        Btn("Confirm", info.transform, "Confirm");
        GameObject missionBtn = Prefab("Mission");
        missionBtn.AddComponent<Image>().sprite = UISprite;
        Label("MissionTitle", missionBtn.transform);
        OnMissionClick click = missionBtn.AddComponent<OnMissionClick>();
        click.selectionColor = Color.green;
        // The listener is persistent, so it follows each clone of the prefab, and every cloned
        // mission button calls its own OnMissionClick.
        On(missionBtn.AddComponent<Button>(), click, "onClick");
        MissionLoader loader = list.AddComponent<MissionLoader>();
        loader.MissionBtnPrefab = missionBtn;
        loader.InfoPanel = info;
        loader.btnAvailable = Btn("Available", window.transform, "Available");
        loader.btnPassed = Btn("Passed", window.transform, "Passed");

        // The status panel sits directly under the canvas, outside the Windows holder.
        GameObject status = Obj("MissionStatus", canvas);
        MissionStatusControl control = status.AddComponent<MissionStatusControl>();
        control.MissionStatusPanel = Obj("MissionStatusPanel", status.transform);
        control.ActionHolder = Obj("Actions", control.MissionStatusPanel.transform);
        control.ActionPrefab = Prefab("Action");
        Label("ActionText", control.ActionPrefab.transform);
        control.CurrentPrefab = Prefab("Current");
        Label("CurrentText", control.CurrentPrefab.transform, "Current:");
        control.NextPrefab = Prefab("Next");
        Label("NextText", control.NextPrefab.transform, "Next:");
        control.LogInButton = logIn.gameObject;
        control.CancelButton = Btn("Cancel", control.MissionStatusPanel.transform, "Cancel");
    }

    static void Music(Transform taskbar)
    {
        GameObject music = Obj("Music", taskbar);
        MusicController player = music.AddComponent<MusicController>();
        player.source = music.AddComponent<AudioSource>();
        player.musicList = new List<AudioClip>
        {
            AudioClip.Create("Track One", 30), AudioClip.Create("Track Two", 45), AudioClip.Create("Track Three", 60)
        };
        player.TrackName = Label("TrackName", music.transform);
        player.Control = Btn("MusicControl", music.transform, "Play/Stop");
        // Mute is a bare Toggle with no label.
        player.MuteToggle = Obj("Mute", music.transform).AddComponent<Toggle>();
    }

    /// <summary>The info window: themes, and the sign-in and cloud-save controls of PlayGames.</summary>
    static void Info()
    {
        GameObject window = Window("Info", true);
        task.Icons.Remove(Engine.Find("InfoIcon")); // always shown: no mission gives it
        GameObject themes = Obj("Themes", window.transform);
        InfoPanelCtrl panel = themes.AddComponent<InfoPanelCtrl>();
        panel.themePrefab = Prefab("Theme");
        panel.themePrefab.AddComponent<Image>().sprite = UISprite;
        panel.themePrefab.AddComponent<Button>();
        Obj("ThemePreview", panel.themePrefab.transform).AddComponent<Image>();
        // The Desktop made in Game is found by name; its SpriteRenderer is the picture that Show
        // prints.
        panel.DesktopSprite = Engine.Find("Desktop").GetComponent<SpriteRenderer>();
        panel.defaultUISprite = UISprite;

        PlayGames play = Obj("PlayGames", canvas).AddComponent<PlayGames>();
        play.LogIn = Btn("GoogleLogIn", window.transform, "Log in");
        play.SaveBtn = Btn("SaveGame", window.transform, "Save game to cloud");
        // The cloud-save button starts out not interactable.
        play.SaveBtn.interactable = false;
        // Child 0 is the Text that Btn adds when given a label.
        play.SaveBtnTxt = play.SaveBtn.transform.GetChild(0).GetComponent<Text>();
        play.SavePanel = Obj("SavePanel", canvas);
        // LoadLast has no label, so its text is the separate LoadLastText beside it.
        play.LoadLast = Btn("LoadLast", play.SavePanel.transform);
        play.LoadLastTxt = Label("LoadLastText", play.SavePanel.transform, "Load cloud save? <metadata>");
        play.Close = Btn("Close", play.SavePanel.transform, "Close");
        // The panel is hidden after its children are built; hiding the parent hides them all.
        play.SavePanel.SetActive(false);
    }

    static void Store()
    {
        GameObject window = Window("Store", true);
        // Like the info icon, the store icon stays in the scene but is taken out of Task.Icons.
        task.Icons.Remove(Engine.Find("StoreIcon"));
        StoreController store = window.AddComponent<StoreController>();
        store.ItemHolder = Obj("StoreItems", window.transform).transform;
        store.ItemPrefab = Prefab("StoreItem");
        store.ItemPrefab.AddComponent<Image>().sprite = UISprite;
        store.ItemPrefab.AddComponent<Button>();
        Obj("Preview", store.ItemPrefab.transform).AddComponent<Image>();
        Label("Name", store.ItemPrefab.transform);
        Label("Price", store.ItemPrefab.transform);
        store.BalanceText = Label("Balance", window.transform);
        store.AdBtn = Btn("WatchVideo", window.transform, "Watch a video");
        // This is the Image that Btn put on the ad button.
        store.AdBtnColor = store.AdBtn.GetComponent<Image>();
    }

    /// <summary>The mining window: MiningController on the window, its level the child object 0.</summary>
    static void Mining()
    {
        GameObject window = Window("Mining", true);
        GameObject level = Obj("MiningLevel", window.transform);
        MiningController mining = window.AddComponent<MiningController>();
        // MinigPanel holds the parts lists and the Launch button, and stays visible.
        mining.MinigPanel = Obj("MiningPanel", window.transform);
        mining.MotherBoard = Obj("MotherBoard", level.transform);
        mining.MotherBoard.AddComponent<SpriteRenderer>();
        mining.MotherBoardActive = Obj("MotherBoardActive", level.transform);
        mining.MotherBoardActive.AddComponent<SpriteRenderer>();
        mining.CpuHolder = Obj("CpuHolder", level.transform);
        mining.Ram = Obj("Ram", level.transform);
        mining.Ram.AddComponent<SpriteRenderer>();
        mining.ItemHolder = Obj("Parts", mining.MinigPanel.transform);
        mining.PartHolder = Obj("Fitted", mining.MinigPanel.transform);
        // The EventTrigger on the fitted-parts holder starts with no entries.
        mining.PartEvents = mining.PartHolder.AddComponent<EventTrigger>();
        mining.CPUPrefab = Prefab("CPU");
        mining.CPUPrefab.AddComponent<SpriteRenderer>();
        mining.GPUPrefab = Prefab("GPU");
        mining.GPUPrefab.AddComponent<SpriteRenderer>();
        Obj("GPUName", mining.GPUPrefab.transform).AddComponent<TextMesh>();
        mining.ItemPrefab = Prefab("Part");
        mining.ItemPrefab.AddComponent<Image>().sprite = UISprite;
        mining.ItemPrefab.AddComponent<Button>();
        Obj("PartPreview", mining.ItemPrefab.transform).AddComponent<Image>();
        Label("PartName", mining.ItemPrefab.transform);
        mining.PartPrefab = Prefab("FittedPart");
        mining.PartPrefab.AddComponent<Image>().sprite = UISprite;
        mining.PartPrefab.AddComponent<Button>();
        Label("FittedName", mining.PartPrefab.transform);
        mining.StopLaunchBtn = Btn("Launch", mining.MinigPanel.transform, "View");
        // Child 0 is the "View" label that Btn made.
        mining.StopLaunchText = mining.StopLaunchBtn.transform.GetChild(0).GetComponent<Text>();
        mining.GPUErr = Resources.Load<Sprite>("GPUErr");
        mining.MActivePanel = Obj("MiningActive", window.transform);
        mining.State = Label("MiningState", mining.MActivePanel.transform);
        mining.Stop = Btn("StopMining", mining.MActivePanel.transform, "Back");
        // The active-mining panel starts hidden.
        mining.MActivePanel.SetActive(false);
    }

    // ---------- building blocks ----------

    public static GameObject Obj(string name, Transform parent = null, string tag = null)
    {
        var go = new GameObject(name);
        // With false, the child keeps its local position, rotation and scale rather than its world
        // placement.
        if (parent != null) go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>A prefab asset: outside the scene, cloned by the scripts.</summary>
    public static GameObject Prefab(string name) => Engine.Prefab(new GameObject(name));

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text t = Obj(name, parent).AddComponent<Text>();
        // The text defaults to empty, which Show leaves out.
        t.text = text;
        return t;
    }

    /// <summary>A button with the interface sprite, and a child Text when it has a label.</summary>
    public static Button Btn(string name, Transform parent, string label = null)
    {
        GameObject go = Obj(name, parent);
        go.AddComponent<Image>().sprite = UISprite;
        Button b = go.AddComponent<Button>();
        // The label is named name plus "Text" and becomes child 0, which Info and Mining read with
        // GetChild(0).
        if (label != null) Label(name + "Text", go.transform, label);
        return b;
    }

    /// <summary>A listener set up in the scene (it follows a clone of its object).</summary>
    public static void On(Button button, UnityEngine.Object target, string method) => button.onClick.AddPersistentListener(target, method);

    /// <summary>A task's window, tagged with the task; with an icon tagged the same that opens it.</summary>
    public static GameObject Window(string tag, bool withIcon = true)
    {
        // The window is named tag plus "Window", tagged tag and placed under Windows. Its Image
        // shows the interface sprite, so a theme recolours it too.
        GameObject window = Obj(tag + "Window", windows, tag);
        window.AddComponent<Image>().sprite = UISprite;
        // Every window enters Task.Windows, whether or not it gets an icon.
        task.Windows.Add(window);
        if (withIcon)
        {
            Button icon = Btn(tag + "Icon", icons, tag);
            // Btn sets no tag, so the icon is tagged here to match its window.
            icon.tag = tag;
            IconController controller = icon.gameObject.AddComponent<IconController>();
            On(icon, controller, "click");
            // A Drag entry on the icon calls moveIcon on the same IconController that handles its
            // click.
            EventTrigger drag = icon.gameObject.AddComponent<EventTrigger>();
            var entry = new EventTrigger.Entry { eventID = EventTriggerType.Drag };
            entry.callback.AddPersistentListener(controller, "moveIcon");
            drag.triggers.Add(entry);
            task.Icons.Add(icon.gameObject);
        }
        return window;
    }

    /// <summary>A window's start button: runs its level (the window's child object number level).</summary>
    public static Button StartButton(GameObject window, int level = 0)
    {
        Button start = Btn(window.tag + "Start", window.transform, "Start");
        // This listener is a plain runtime closure over window and level, unlike the persistent
        // ones set by On. For example, level 0 runs the window's first child.
        start.onClick.AddListener(() => Task.instance.ChangeLevel(window, level, true));
        return start;
    }

    /// <summary>The minigame windows, one file each in example/Windows.</summary>
    static void Windows()
    {
        // The call order sets the order of entries in Task.Windows and Task.Icons, and Show takes
        // the first active window in that order.
        CodeInv();
        F3Code();
        Matrix();
        Maze();
        End();
        Arcrack();
        Gravity();
        BattleHack();
        Followeb();
        NTable();
        Cmd();
    }
}
