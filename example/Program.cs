// Does the engine's part for the scripts in src/: registers the build list, builds each scene from
// the real classes with their fields set as a scene's data would set them, and plays the actions a
// player types, one a line, from standard input. Sprites and clips are blank placeholders.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using CnControls;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Game {
    /// <summary>
    /// Binding flags for Add's field lookup: public and non-public instance fields. A private field
    /// declared on a base class of T is not found this way, and neither is any static field.
    /// </summary>
    const BindingFlags AnyField = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

    /// <summary>
    /// Reads until standard input ends. A failing action prints an error inside Act, so one bad
    /// line never stops the loop.
    /// </summary>
    static void Main () {
        Start();
        for (string line; (line = Console.ReadLine()) != null;) Act(line);
    }

    // Starts as a new run of the program does: no objects, no saves, then the menu scene.
    public static void Start () {
        // Engine.scenes is static and Reset leaves it alone, so a second Start (each test makes
        // one) keeps the list it already has and only clears objects, coroutines and saves.
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        // The build index follows this order: Menu 0, 2_Builings 1, Shelter 2, 3_Shooter 3. A load
        // by index picks from it.
        if (Engine.scenes.Count == 0) {
            Engine.scenes.Add(("Menu", Menu));
            Engine.scenes.Add(("2_Builings", Builings));
            Engine.scenes.Add(("Shelter", Shelter));
            Engine.scenes.Add(("3_Shooter", Shooter));
        }
        // LoadScene only books the load. The Frame that follows builds the menu at its end and
        // then runs Awake and Start for its scripts.
        SceneManager.LoadScene(0);
        Engine.Frame();
    }

    // Plays one typed action, then one frame.
    public static void Act (string line) {
        string[] words = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        string name = words.Length > 1 ? words[1] : "";
        try {
            switch (words[0]) {
                case "click": Click(name, words.Length > 2 ? words[2] : null); break;
                case "press":
                    // Find skips objects that are inactive in the hierarchy, so a hidden button
                    // can't be pressed. A press booked at frame 10 is read as down during frame
                    // 11, which is the Frame run at the end of this Act.
                    if (GameObject.Find(name) == null) Console.WriteLine(name + " is not on screen");
                    else CnInputManager.PressButton(name);
                    break;
                case "walk": Walk(name); break;
                case "wait":
                    // Seconds become whole frames at 50 a second: "wait 30" gives 30 / 0.02 = 1500
                    // frames here, plus the one frame that every Act ends with.
                    for (int n = (int)Math.Round(float.Parse(name, CultureInfo.InvariantCulture) / Engine.step); n > 0; n--) Engine.Frame();
                    break;
                case "show": Show(); break;
                default: throw new ArgumentException("unknown action " + words[0]);
            }
        } catch (Exception e) {
            // Reflection wraps an exception thrown by a script in TargetInvocationException, so
            // the inner message is the one printed when there is one.
            Console.WriteLine("Error: " + (e.InnerException ?? e).Message);
        }
        // Runs even after an error, so every action costs exactly one frame and any scene load it
        // booked happens now.
        Engine.Frame();
    }

    // Type.Method [arg] calls what a UI button's OnClick calls; a plain name clicks the Button on that object.
    static void Click (string target, string arg) {
        // "GameManager.ButtonModes" splits at the first dot into type and method. A target with no
        // dot, or an empty one, goes to the Button path.
        int dot = target.IndexOf('.');
        if (dot < 0) {
            Button button = GameObject.Find(target)?.GetComponent<Button>() ?? throw new ArgumentException("no button " + target + " on screen");
            button.onClick.Invoke();
            return;
        }
        // Assembly.GetType needs a full name, so only script types outside any namespace can be
        // named here.
        Type type = typeof(GameManager).Assembly.GetType(target[..dot]) ?? throw new ArgumentException("unknown script " + target[..dot]);
        // The first active script of that type, in object order. Scripts on hidden objects don't
        // count.
        MonoBehaviour script = Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(type.IsInstanceOfType) ?? throw new ArgumentException("no active " + type.Name);
        // GetMethod with a bare name finds public methods only.
        MethodInfo method = type.GetMethod(target[(dot + 1)..]) ?? throw new ArgumentException("unknown method " + target);
        // An argument that parses as an int is passed as an int, any other as a string:
        // "ButtonStartLevel 1" gets 1 and "ButtonMoreGames com.example.game" gets the text. A
        // wrong argument count throws, and the error is printed by Act.
        method.Invoke(script, arg == null ? new object[0] : new object[] { int.TryParse(arg, out int n) ? n : arg });
    }

    // The player's camera stands 1.5 units before the object, facing it; the walk takes its time at 5 units a second.
    static void Walk (string name) {
        // Find only sees active objects, so an item that was picked up and removed can't be walked
        // to.
        Transform target = (GameObject.Find(name) ?? throw new ArgumentException("no " + name + " here")).transform;
        Transform player = GameObject.Find("Player").transform;
        Vector3 way = target.position - player.position;
        // The height difference is dropped, so distance and facing are measured on the ground
        // plane.
        way.y = 0;
        // For Radio at (10, 0, -10) seen from the origin, the player ends at about (8.94, 0,
        // -8.94). Standing 1.5 from the Shelter puts the player well inside the trigger's reach of
        // 3 + 0.5.
        player.position = target.position - way.normalized * 1.5f;
        // Yaw from Atan2(x, z): a way of (10, 0, -10) gives 135 degrees.
        player.rotation = Quaternion.Euler(new Vector3(0, (float)(Math.Atan2(way.x, way.z) * 180 / Math.PI), 0));
        // The move has already happened, so these frames only pass time: 14.14 units / 5 / 0.02 =
        // 141.4, truncated to 141 frames.
        for (int n = (int)(way.magnitude / 5 / Engine.step); n > 0; n--) Engine.Frame();
    }

    /// <summary>
    /// Lists every transform active in the hierarchy, in creation order, with its Text and Image
    /// sprite. Hidden panels never appear, which is what the tests check for.
    /// </summary>
    static void Show () {
        Console.WriteLine("Scene: " + Engine.sceneName);
        foreach (Transform t in Object.FindObjectsOfType<Transform>()) {
            Text text = t.GetComponent<Text>();
            Image image = t.GetComponent<Image>();
            Console.WriteLine(t.gameObject.name + (text ? " \"" + text.text + "\"" : "") + (image ? " sprite " + image.sprite?.name : "")
                + " at " + t.position + " scale " + t.localScale);
        }
    }

    #region Scenes
    static void Menu () {
        Add<Analytics>(Make("Analytics"));
        Add<AdsManager>(Make("AdsManager"));
        // LoadingScreen starts hidden. The three menu panels are children of Screen1, so hiding
        // Screen1 also hides them from Find and Show.
        GameObject screen1 = Make("Screen1"), screen2 = Hidden("LoadingScreen"), mainMenu = Make("PanelMainMenu", screen1);
        Add<GameManager>(Make("GameManager"), "screen1", screen1, "screen2", screen2, "panelMainMenu", mainMenu,
            "panelModes", Hidden("PanelModes", screen1), "panelSettings", Hidden("PanelSettings", screen1),
            "buttonRN", Make("ButtonRN", mainMenu), "buttonRTSM", Make("ButtonRTSM", mainMenu),
            "loadImage", Add<Image>(Make("LoadImage", screen2), "sprite", Art("Loading")),
            "loadingText", Label("LoadingText", "Loading...", screen2));
        // The camera starts 10 units behind CameraTarget at the origin. The menu camera test
        // measures its orbit from this spot.
        Add<CamRotat>(Make("MenuCamera", null, 0, -10), "TargetPos", Make("CameraTarget").transform);
        Add<Flip>(Make("Logo", mainMenu));
    }

    static void Builings () {
        // Pick, Put and EnterShelter are all made active here. The Shelter stands 20 units ahead
        // of the player's start.
        GameObject pick = Make("Pick"), put = Make("Put"), enter = Make("EnterShelter"), shelter = Make("Shelter", null, 0, 20);
        // A trigger with radius 3: the player's 0.5 sphere overlaps it when the two centres are
        // less than 3.5 apart.
        Add<Collider>(shelter, "radius", 3f, "isTrigger", true);
        Add<ShelterCollider>(shelter, "_buttonPick", pick, "_buttonPutInShelter", put, "_buttonJumpInShelter", enter);
        GameObject manager = Make("GameSceneManager");
        Add<AudioSource>(manager);
        Add<GameSceneManager>(manager, "shelter", shelter, "textItems", Label("TextItems"),
            "textMission", Label("TextMission", "Bring food and water to the shelter"), "textMessage", Label("TextMessage"),
            "clipMessage", Clip("Message", 0.5f), "clipGrab", Clip("Grab", 0.3f), "clipPut", Clip("Put", 0.3f));
        Add<FastPanelManager>(Make("FastPanel"), "_freeHands", Art("FreeHands"),
            "_fastItem", Enumerable.Range(1, 4).Select(i => Add<Image>(Make("Slot" + i))).ToArray());
        Add<SaveSystem>(Make("SaveSystem"));
        GameObject player = Make("Player");
        // Tagged before the first frame, so the tag is already set when Awake and Start run.
        player.tag = "Player";
        Add<Collider>(player);
        Add<Camera>(player);
        Add<Pick>(player);
        // The loot sits 10 or more units from the player's start, outside the shelter trigger.
        Loot("Food1", "Food", 1, 10, 0);
        Loot("Food2", "Food", 1, -10, 0);
        Loot("Water1", "Water", 1, 0, -10);
        Loot("Radio", "Radio", 2, 10, -10);
    }

    /// <summary>
    /// The item's name also picks its sprite, so Show prints e.g. "Slot1 sprite Radio".
    /// </summary>
    static void Loot (string objectName, string itemName, int weight, float x, float z) {
        GameObject o = Make(objectName, null, x, z);
        Add<Collider>(o);
        Add<Item>(o, "name", itemName, "image", Art(itemName), "weight", weight);
    }

    static void Shelter () {
        GameObject quest = Make("QuestManager"), loading = Hidden("PanelLoading"), gameOver = Hidden("PanelGameOver");
        Add<AudioSource>(quest);
        Add<QuestManager>(quest, "panelLoading", loading, "loadingText", Label("LoadingText", "Loading...", loading).gameObject,
            "loadImage", Make("LoadImage", loading), "panelGameOver", gameOver, "textGameOverReason", Label("GameOverReason", "", gameOver),
            "dayStatus", Label("DayStatus"), "foodStatus", Label("FoodStatus"), "waterStatus", Label("WaterStatus"),
            "_tasksBoard", Hidden("TasksBoard"), "_butTasks", Make("ButtonTasks"), "_panelHomeConfirmation", Hidden("PanelHomeConfirmation"),
            "_buttonShooter", Make("ButtonShooter"), "_pageScroll", Clip("PageScroll", 0.5f));
        // The stock objects start hidden. Each list gives its objects in order.
        Add<QuestObjectsManager>(Make("QuestObjects"), "food", new[] { Hidden("FoodStock1"), Hidden("FoodStock2") },
            "water", new[] { Hidden("WaterStock1") }, "otherOjects", new[] { Hidden("Radio") });
        Add<PlayersManager>(Make("PlayersManager"), "_playerStatus", Enumerable.Range(1, 4).Select(Member).ToArray());
    }

    /// <summary>
    /// Each member's labels and buttons are its children, so hiding a member also hides its Feed
    /// and Water buttons.
    /// </summary>
    static PlayerStatus Member (int i) {
        GameObject member = Make("Member" + i);
        return Add<PlayerStatus>(member, "textFood", Label("FoodText" + i, "", member), "textWater", Label("WaterText" + i, "", member),
            "buttonAddFood", Add<Button>(Make("Feed" + i, member)), "buttonAddWater", Add<Button>(Make("Water" + i, member)));
    }

    static void Shooter () {
        GameObject canvas = Make("GameCanvas");
        Add<GameCanvas>(canvas, "panelGameOver", Hidden("PanelGameOver", canvas), "textTimer", Label("TextTimer", "", canvas),
            "textTake", Label("TextTake", "Take!", canvas), "aSource", Add<AudioSource>(canvas), "aClip", Clip("GameOver", 2f));
    }
    #endregion

    #region Scene data
    /// <summary>
    /// Every object stands at height 0. The position is a world position even when a parent is
    /// given.
    /// </summary>
    static GameObject Make (string name, GameObject parent = null, float x = 0, float z = 0) {
        GameObject o = new GameObject(name);
        o.transform.parent = parent?.transform;
        o.transform.position = new Vector3(x, 0, z);
        return o;
    }

    static GameObject Hidden (string name, GameObject parent = null) {
        GameObject o = Make(name, parent);
        o.SetActive(false);
        return o;
    }

    // Adds a script and sets its fields, private serialized ones too, as the scene's data would: name, value, name, value...
    static T Add<T> (GameObject o, params object[] fields) where T : Component, new() {
        T c = o.AddComponent<T>();
        // Fields come in name, value pairs. A misspelled name makes GetField return null and the
        // scene build throw, and so does a value whose type the field can't hold.
        for (int i = 0; i < fields.Length; i += 2) typeof(T).GetField((string)fields[i], AnyField).SetValue(c, fields[i + 1]);
        return c;
    }

    static Text Label (string name, string text = "", GameObject parent = null) => Add<Text>(Make(name, parent), "text", text);

    /// <summary>
    /// Sprites and clips carry only a name (and a clip its length), which is all that Show and
    /// AudioSource.Play print.
    /// </summary>
    static Sprite Art (string name) => new Sprite { name = name };

    static AudioClip Clip (string name, float length) => new AudioClip { name = name, length = length };
    #endregion
}
