// The start: this program plays Unity's part for the game's scripts. It builds the scenes MainMenu and
// Gameplay as their scene files would, runs frames of 1/60 s and passes the player's input lines on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Reads commands from standard input and feeds them to the frame loop: Start registers the two
/// scene builders and loads the menu, Do turns each line into one command, and Wait advances time
/// in fixed frames, so in this program scene loads and destroys take effect only while Wait runs
/// frames.
/// </summary>
public static class Host
{
    /// <summary>
    /// Length of one frame in seconds; Wait divides by it, so "wait 0.5" runs Math.Round(0.5 /
    /// (1/60)) = 30 frames.
    /// </summary>
    const float Frame = 1 / 60f;

    // The scene's prefabs by name, each with the canvas that it opens under (null: the scene's root).
    static readonly Dictionary<string, KeyValuePair<GameObject, Transform>> prefabs = new Dictionary<string, KeyValuePair<GameObject, Transform>>();

    public static void Main()
    {
        Start();
        string line;
        // Stops when Application.Quit has set PlayerLoop.quit, or when standard input ends, since
        // ReadLine then gives null.
        while (!PlayerLoop.quit && (line = Console.ReadLine()) != null)
            Do(line);
    }

    // Loads the first scene, MainMenu, and runs it to its first Update.
    public static void Start()
    {
        // Builders must be registered first: LoadScene only marks a scene pending when a builder
        // exists under its name, and logs an error otherwise.
        SceneManager.builders["MainMenu"] = BuildMainMenu;
        SceneManager.builders["Gameplay"] = BuildGameplay;
        SceneManager.LoadScene("MainMenu");
        // Two frames: the first ends by building MainMenu and running Awake and OnEnable on it,
        // and the second runs Start and then the first Update.
        Wait(2 * Frame);
    }

    public static void Do(string line)
    {
        // Splits on spaces but keeps a double-quoted run as one word, quotes included: send popup
        // Show "Game over" 3 gives send, popup, Show, "Game over" and 3, and Parse strips the
        // quotes later.
        string[] words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value).ToArray();
        if (words.Length == 0)
            return;
        string name = words.Length > 1 ? words[1].Trim('"') : "";
        // Find sees only objects active in the hierarchy, so an inactive object or a prefab under
        // the Prefabs holder gives null; for load, wait or key the name is no object and a null
        // target does no harm.
        GameObject target = GameObject.Find(name);
        // Only click and send need a live target; set can fall back to a prefab below.
        if (target == null && (words[0] == "click" || words[0] == "send"))
        {
            Console.WriteLine("no active object " + name);
            return;
        }
        // Any failure in a command, such as a bad number, an unknown prefab, a missing field or
        // too few words, is caught below and the line is skipped, so one bad line doesn't end the
        // session.
        try
        {
            switch (words[0])
            {
                case "load": SceneManager.LoadScene(name); return;
                case "wait": Wait(float.Parse(name, CultureInfo.InvariantCulture)); return;
                // Enum.Parse throws for a name that KeyCode doesn't define; Input.GetKeyUp sees
                // the released key during the next frame only.
                case "key": PlayerLoop.ReleaseKey((KeyCode)Enum.Parse(typeof(KeyCode), name)); return;
                // Starts from the root objects that are active in the hierarchy; Show then walks
                // down their children.
                case "show": Show(Object.FindObjectsOfType<Transform>().Where(t => t.parent == null), ""); return;
                case "prefs":
                    string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
                    Console.Write(File.Exists(file) ? File.ReadAllText(file) : "");
                    return;
                case "pref":
                    // Parse picks the kind: 3 is stored as int, 0.5 as float, a quoted or bare
                    // word as string, and true as the string True, since bool.ToString
                    // capitalises.
                    object value = Parse(words[2]);
                    if (value is int)
                        PlayerPrefs.SetInt(name, (int)value);
                    else if (value is float)
                        PlayerPrefs.SetFloat(name, (float)value);
                    else
                        PlayerPrefs.SetString(name, value.ToString());
                    return;
                case "spawn":
                    // The copy is an active root, so its Awake and OnEnable run inside
                    // Instantiate, before it is moved under its canvas; an unknown name throws
                    // KeyNotFoundException.
                    GameObject go = Object.Instantiate(prefabs[name].Key);
                    // A null canvas, as for the bullet, leaves the copy at the root, where its
                    // copied position already holds.
                    if (prefabs[name].Value)
                        go.transform.SetParent(prefabs[name].Value, false);
                    return;
                case "set":
                    // The inspector edits prefabs too.
                    target = target ?? (prefabs.ContainsKey(name) ? prefabs[name].Key : null);
                    // The first component with a public field of that name takes the value; First
                    // throws when none has one, and properties are not looked at.
                    Component holder = target.GetComponents<Component>().First(c => c.GetType().GetField(words[2]) != null);
                    FieldInfo field = holder.GetType().GetField(words[2]);
                    // The parsed value is converted to the field's type, so a 3 given for a float
                    // field is stored as 3f.
                    field.SetValue(holder, Convert.ChangeType(Parse(words[3]), field.FieldType, CultureInfo.InvariantCulture));
                    return;
                case "click": target.GetComponent<Button>().onClick.Invoke(); return;
                // Arguments start at the fourth word, each parsed as pref values are.
                case "send": Send(target, words[2], words.Skip(3).Select(Parse).ToArray()); return;
            }
            // Reached only when no case matched, since every case returns.
            Console.WriteLine("unknown line: " + line);
        }
        catch (Exception e)
        {
            // The inner exception is preferred because method.Invoke in Send wraps the called
            // method's exception in a TargetInvocationException.
            Console.WriteLine("skipped \"" + line + "\": " + (e.InnerException ?? e).Message);
        }
    }

    static void Wait(float seconds)
    {
        // Rounds to whole frames: 0.01 s gives Math.Round(0.6) = 1 frame and 0.005 s gives 0;
        // stops early once a frame has called Application.Quit.
        for (int i = (int)Math.Round(seconds / Frame); i > 0 && !PlayerLoop.quit; i--)
            PlayerLoop.RunFrame(Frame);
    }

    // An int, a float, a bool, a string in double quotes, null, else the word itself.
    static object Parse(string word)
    {
        int i;
        float f;
        bool b;
        // Order matters: a quoted word stays a string even if it holds digits, int is tried before
        // float so 3 stays an int, and 1e3 fails as an int but parses as the float 1000.
        if (word.StartsWith("\""))
            return word.Trim('"');
        if (word == "null")
            return null;
        if (int.TryParse(word, NumberStyles.Integer, CultureInfo.InvariantCulture, out i))
            return i;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out f))
            return f;
        // bool.TryParse ignores case, so true and False both become bools.
        if (bool.TryParse(word, out b))
            return b;
        return word;
    }

    // Calls a public method of a component on the object, as a button's On Click entry does.
    static void Send(GameObject target, string methodName, object[] args)
    {
        foreach (Component c in target.GetComponents<Component>())
        {
            // Components are searched in their order on the object, transform first; the method
            // must be public and take exactly as many parameters as words were given.
            MethodInfo method = c.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == args.Length);
            if (method != null)
            {
                ParameterInfo[] ps = method.GetParameters();
                // Each non-null argument is converted to its parameter's type, so an int 2 reaches
                // a float parameter as 2f; null passes unchanged.
                object result = method.Invoke(c, args.Select((a, i) => a == null ? null : Convert.ChangeType(a, ps[i].ParameterType, CultureInfo.InvariantCulture)).ToArray());
                // A method that returns a value has it printed; one returning void prints nothing.
                if (method.ReturnType != typeof(void))
                    Console.WriteLine(result);
                return;
            }
        }
        Console.WriteLine("no method " + methodName + " on " + target.name);
    }

    // Each active object with its Text, CanvasGroup alpha, Image fill and whether it is faded out.
    static void Show(IEnumerable<Transform> level, string indent)
    {
        // An inactive object is left out along with everything under it.
        foreach (Transform t in level.Where(t => t.gameObject.activeSelf))
        {
            string line = indent + t.name;
            if (t.GetComponent<Text>())
                line += " \"" + t.GetComponent<Text>().text + "\"";
            if (t.GetComponent<CanvasGroup>())
                line += " alpha " + t.GetComponent<CanvasGroup>().alpha.ToString("0.##", CultureInfo.InvariantCulture);
            if (t.GetComponent<Image>())
                line += " fill " + t.GetComponent<Image>().fillAmount.ToString("0.##", CultureInfo.InvariantCulture);
            // Text and Image are both Graphics, so either gets the mark once CrossFadeAlpha has
            // set its alpha to 0.
            if (t.GetComponent<Graphic>() && t.GetComponent<Graphic>().alpha == 0)
                line += " (faded out)";
            Console.WriteLine(line);
            // Enumerating a Transform yields its children; each level indents two more spaces.
            Show(t.Cast<Transform>(), indent + "  ");
        }
    }

    static GameObject Make(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // A null parent leaves the object at the root; false keeps its local position instead of
        // restoring its world position.
        if (parent)
            go.transform.SetParent(parent, false);
        return go;
    }

    static T Make<T>(string name, Transform parent) where T : Component, new()
    {
        // AddComponent runs Awake and OnEnable at once, except while a scene is being built, when
        // PlayerLoop.Load runs them after the builder returns, so scene scripts wake with every
        // field the builder sets.
        return Make(name, parent).AddComponent<T>();
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make<Text>(name, parent);
        label.text = text;
        return label;
    }

    static Button MakeButton(string name, Transform parent, string text)
    {
        Button button = Make<Button>(name, parent);
        Label("Text", button.transform, text);
        return button;
    }

    static GameObject Panel(string name, Transform parent)
    {
        // Panels start fully transparent and ignore input, yet stay active.
        CanvasGroup group = Make<CanvasGroup>(name, parent);
        group.alpha = 0;
        group.interactable = group.blocksRaycasts = false;
        return group.gameObject;
    }

    // Prefabs wait under an inactive holder, so that they don't run until they are instantiated.
    static Transform Prefabs()
    {
        // Each scene build forgets the previous scene's prefabs, so spawn knows only the current
        // scene's.
        prefabs.Clear();
        // The holder is a root that isn't kept by DontDestroyOnLoad, so the next scene load
        // destroys it along with its prefabs.
        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        return holder.transform;
    }

    static GameObject Prefab(GameObject go, Transform canvas)
    {
        // Keyed by the object's own name; a second prefab with the same name replaces the first.
        prefabs[go.name] = new KeyValuePair<GameObject, Transform>(go, canvas);
        return go;
    }

    static void BuildMainMenu()
    {
        Transform holder = Prefabs();
        // A new AdsManager is made on every menu load; the AdsManager in this program destroys it
        // when one kept from an earlier load already exists.
        Make<AdsManager>("AdsManager", null);
        Make<GameControllerSingleton>("GameControllerSingleton", null);
        // The GameController sits on the object named Canvas, whose transform is the parent of all
        // menu UI and of spawned menu prefabs.
        GameController gc = Make<GameController>("Canvas", null);
        Transform canvas = gc.transform;
        gc.UserName = Label("UserName", canvas, "Player");
        gc.cashTxt = Label("Cash", canvas, "");
        gc.goldTxt = Label("Gold", canvas, "");
        gc.xpText = Label("Xp", canvas, "");
        gc.xpBar = Make<Image>("XpBar", canvas);
        gc.lvlTxt = Label("Level", canvas, "");
        gc.scoreTxt = Label("Score", canvas, "");
        gc.energyBar = Make<Image>("EnergyBar", canvas);
        gc.callback = Label("Callback", canvas, "");
        gc.CashEffect = Make<ParticleSystem>("CashEffect", canvas);
        gc.GoldEffect = Make<ParticleSystem>("GoldEffect", canvas);
        gc.Menues = new[] { "MainMenu", "MissionSelection", "Tasks", "StorePage", "SkinPage", "MoreGames", "Settings" }.Select(n => Panel(n, canvas)).ToArray();
        // The two task panels go under Menues[2], the Tasks panel, so they depend on the order of
        // the names above.
        gc.Tasks = new[] { "daily_tasks", "achievements" }.Select(n => Panel(n, gc.Menues[2].transform)).ToArray();
        gc.ObjectsOnCanvas = new[] { "Girl", "weapons", "GunSkined" }.Select(n => Make(n, canvas)).ToArray();
        // weaponsParent is the second object on the canvas, the one named weapons.
        gc.weaponsParent = gc.ObjectsOnCanvas[1];
        gc.TutorialGuidePopUp = Label("TutorialGuidePopUp", canvas, "Pick a mission to start").gameObject;
        gc.TutorialGuidePopUp.SetActive(false);
        gc.UnlockAllButton = MakeButton("UnlockAllButton", canvas, "Unlock All").gameObject;

        DialogBox box = Make<DialogBox>("popup", holder);
        box.headingText = Label("Heading", box.transform, "");
        box.displayImage = Make<Image>("Image", box.transform);
        box.instructionText = Label("Instruction", box.transform, "");
        box.bottomLineText = Label("BottomLine", box.transform, "");
        box.positiveButton = MakeButton("PositiveButton", box.transform, "");
        box.negativeButton = MakeButton("NegativeButton", box.transform, "");
        // The field holds the prefab under the holder, not a spawned copy.
        gc.popup = Prefab(box.gameObject, canvas);
        gc.FreeCash = Prefab(Label("FreeCash", holder, "Free cash: watch a video").gameObject, canvas);
        gc.GameUp = Prefab(Label("GameUp", holder, "Mission complete").gameObject, canvas);
        GameOver over = Make<GameOver>("GameOver", holder);
        // A reference to an object outside the copied hierarchy survives Instantiate unchanged, so
        // each spawned GameOver still points at this scene's GameController.
        over.GameC = gc;
        gc.GameOver = Prefab(over.gameObject, canvas);
    }

    static void BuildGameplay()
    {
        Transform holder = Prefabs();
        // Unlike the menu's, the match canvas is a plain object with no script on it.
        Transform canvas = Make("Canvas", null).transform;
        GamePlayController gp = Make<GamePlayController>("GamePlayController", null);
        gp.CanvasObj = canvas.gameObject;
        gp.Musics = Make<AudioSource>("Musics", null);
        gp.click = new AudioClip();
        gp.LevelSound = new AudioClip();
        gp.typeWriteAudio = new AudioClip();
        gp.LevelStatusAudios = new[] { new AudioClip(), new AudioClip() };
        gp.GameTimerTxt = Label("Timer", canvas, "");
        gp.hitText = Label("Hit", canvas, "");
        gp.targetText = Label("Target", canvas, "");
        gp.scoreTxt = Label("Score", canvas, "0");
        gp.progressTxt = Label("Progress", canvas, "");
        gp.blacky = Make<Image>("Blacky", canvas);
        gp.MissionStatusPopUp = Make("MissionStatusPopUp", canvas);
        gp.LevelStatusText = Label("LevelStatus", gp.MissionStatusPopUp.transform, "");
        gp.LevelStatusMsg = Label("LevelStatusMsg", gp.MissionStatusPopUp.transform, "");
        gp.StarsActive = new[] { "Star1", "Star2", "Star3" }.Select(n => Make(n, gp.MissionStatusPopUp.transform)).ToArray();
        foreach (GameObject star in gp.StarsActive)
            star.SetActive(false);
        gp.MissionStatusPopUp.SetActive(false);
        // One message for each level that a series can reach.
        gp.MissionCompleteMsg = Enumerable.Range(1, 16).Select(i => "Mission " + i + " accomplished.").ToArray();
        gp.MissionFailedMsg = Enumerable.Range(1, 16).Select(i => "Mission " + i + " failed.").ToArray();
        gp.pauseMenu = Prefab(Label("pauseMenu", holder, "Paused").gameObject, canvas);
        gp.LoadingObj = Prefab(Make<Loading_>("LoadingObj", holder).gameObject, canvas);
        Make<GunSelectionScript>("GunSelection", canvas);

        // The player is a collider of the default radius 0.5 at the origin.
        Make<Collider>("Player", null).gameObject.AddComponent<FPSPlayer>();
        GameObject enemy = Make("Enemy", null);
        enemy.transform.position = new Vector3(0, 0, 10);
        gp.agent = enemy.AddComponent<NavMeshAgent>();
        // Head, body and legs sit at heights 0.7, 0 and -0.9 around the enemy at (0, 0, 10); they
        // don't overlap one another, as head and body are 0.7 apart against radii summing to 0.6.
        Part(enemy.transform, "Head", 0.7f, 0.2f);
        Part(enemy.transform, "Body", 0, 0.4f);
        Part(enemy.transform, "Legs", -0.9f, 0.4f);
        // Ahead of the enemy and aimed at it.
        Collider bullet = Make<Collider>("bullet", holder);
        // At z = 2 with radius 0.05 the bullet doesn't overlap the player, since 2 is more than
        // 0.5 + 0.05.
        bullet.radius = 0.05f;
        bullet.transform.position = new Vector3(0, 0, 2);
        bullet.gameObject.AddComponent<BulletTravel>();
        // With no canvas, a spawned bullet stays a root at (0, 0, 2).
        Prefab(bullet.gameObject, null);
    }

    static void Part(Transform enemy, string name, float height, float radius)
    {
        Collider part = Make<Collider>(name, enemy);
        // Set after parenting, so the part's local position is (0, height, 0) relative to the
        // enemy.
        part.transform.position = enemy.position + new Vector3(0, height);
        part.radius = radius;
        // Triggers, so a collider overlapping a part gets OnTriggerEnter rather than
        // OnCollisionEnter.
        part.isTrigger = true;
        // The tag repeats the part's name: Head, Body or Legs.
        part.gameObject.tag = name;
        part.gameObject.AddComponent<RFPS_DamageManager>();
    }
}
