/*
 * Registers the three scene builders with Engine and loads Arena inside the constructor. Read
 * turns each input line into a timed action. Run steps frames of 1/60 s up to the requested
 * second. In each frame, FeedInput first releases the keys pressed in the frame before and then
 * fires every action that has come due, so a press lasts exactly one frame. Run prints
 * GameManager's state whenever it has changed since the last print. Actions that use the skybox
 * fields throw, and are printed as errors, until Stage has been built.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds the scenes that the editor would hold, with the inspector's values, runs
/// frames of 1/60 s and feeds them the typed input.
/// </summary>
public class Host
{
    public ButtonManager buttonManager;
    public Dropdown skyboxDropdown;
    public SkyboxChanger skyboxChanger;
    public SkyboxRotator skyboxRotator;

    /// <summary>
    /// Index 0 to 3 sets each lane's x offset (lane * 1.2), and the first letter of each name, L,
    /// D, U or R, is the key that the dance strings use.
    /// </summary>
    static readonly Direction[] lanes = { Direction.LEFT, Direction.DOWN, Direction.UP, Direction.RIGHT };
    List<(float time, Action act)> commands = new List<(float, Action)>();
    List<KeyCode> held = new List<KeyCode>();
    /// <summary>
    /// Starts at default(GameState), so a first state equal to that default is never printed.
    /// </summary>
    GameState shownState;

    /// <summary>
    /// Reset clears what an earlier Host left and reseeds Random. The scenes must be registered
    /// before LoadScene, which builds Arena at once.
    /// </summary>
    public Host(TextWriter output)
    {
        Engine.Reset(output);
        Engine.AddScene("Arena", BuildArena);
        Engine.AddScene("Menus", BuildMenus);
        Engine.AddScene("Stage", BuildStage);
        SceneManager.LoadScene("Arena", LoadSceneMode.Additive);
    }

    // One line of input: SECONDS WORD [ARG]. False when it can't be read.
    public bool Read(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        Action act = null;
        // "0.5 LeftArrow" reads as 0.5 seconds in any culture; a line with fewer than two words or
        // a bad time gives false.
        if (words.Length < 2 || !float.TryParse(words[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float time))
        {
            return false;
        }
        // A key name must match a KeyCode member exactly, case included; any other word or word
        // count leaves act null.
        if (words.Length == 2 && Enum.IsDefined(typeof(KeyCode), words[1]))
        {
            KeyCode key = Enum.Parse<KeyCode>(words[1]);
            act = () => Press(key);
        }
        else if (words.Length == 2 && words[1] == "rotate")
        {
            act = () => skyboxRotator.ToggleSkyboxRotation();
        }
        else if (words.Length == 3 && words[1] == "click" && words[2] == "start")
        {
            act = () => buttonManager.StartGame();
        }
        else if (words.Length == 3 && words[1] == "skybox" && int.TryParse(words[2], out int option))
        {
            // Dropdown.value is a plain field that raises no event, so ChangeSkybox is called
            // right after setting it.
            act = () =>
            {
                skyboxDropdown.value = option;
                skyboxChanger.ChangeSkybox();
            };
        }
        if (act == null)
        {
            return false;
        }
        commands.Add((time, act));
        return true;
    }

    // Runs frames until the simulated clock reaches the given second.
    public void Run(float seconds)
    {
        // The 0.0001 slack absorbs float error, so Run(1) still runs frame 60, whose time of 60 *
        // (1/60) can land just above 1. A later Run continues from that frame.
        while (Time.time + Time.deltaTime <= seconds + 0.0001f)
        {
            Engine.Frame(FeedInput);
            if (GameManager.instance.curState != shownState)
            {
                shownState = GameManager.instance.curState;
                Engine.Print("GameManager", "state " + shownState);
            }
        }
    }

    /// <summary>
    /// Runs first in each frame, before Start and Update, so this frame's GetKeyDown and GetKeyUp
    /// see the keys set here.
    /// </summary>
    void FeedInput()
    {
        // A key pressed in two frames running reports both up and down in the second frame.
        foreach (KeyCode key in held)
        {
            Engine.Key(key, false);
        }
        held.Clear();
        // A command at 0.5 fires in frame 30 (30/60), and any command at or before the first
        // frame's time fires in frame 1, in the order read. Each command is removed before it
        // runs, so one that throws ends this frame's input and the rest wait for the next frame.
        foreach (var command in commands.Where(c => c.time <= Time.time + 0.0001f).ToList())
        {
            commands.Remove(command);
            command.act();
        }
    }

    void Press(KeyCode key)
    {
        Engine.Key(key, true);
        held.Add(key);
    }

    void BuildArena()
    {
        // Runs inside Engine.Load, which mutes printing and sends Awake only after the build, so
        // every value set here is in place before any Awake.
        GameManager game = Make<GameManager>("GameManager");
        Make<EventManager>("EventManager");
        game.beatTempo = 120;
        game.music = Make<AudioSource>("Fight music");
        game.menuMusic = Make<AudioSource>("Menu music");
        game.cheer = Make<AudioSource>("Cheer");
        game.startSound = Make<AudioSource>("Start sound");
        game.scoreText = Make<Text>("Score");
        game.multiplierText = Make<Text>("Multiplier");
        // Team 1 owns IDs 1 and 2, which get player buttons below; Team 2 owns 3 and 4, which get
        // AI buttons.
        game.currentColdSeat = Team("Team 1", 1, 2);
        game.currentHotSeat = Team("Team 2", 3, 4);

        game.spawnManager = Make<SpawnManager>("SpawnManager");
        game.spawnManager.syncCutoff = 0.2f;
        game.spawnManager.spawners = new Spawner[4];
        Sprite normal = new Sprite { name = "default" }, pressed = new Sprite { name = "pressed" };
        for (int id = 1; id <= 4; id++)
        {
            // Lanes 1.2 apart, teams side by side. An arrow falls 1.857 a second, so it is over
            // the button below its lane from 1.6 to 2.4 seconds after it appears.
            Spawner spawner = Make<Spawner>("Spawner " + id);
            spawner.spawnID = id;
            // Spawners sit at x 0, 5, 10 and 15. With lane offsets of up to 3.6, spawner 2's UP
            // lane is at x 7.4.
            spawner.transform.localPosition = new Vector3((id - 1) * 5f, 4f, 0f);
            game.spawnManager.spawners[id - 1] = spawner;
            for (int lane = 0; lane < 4; lane++)
            {
                GameObject laneObject = new GameObject("Lane " + id + " " + lanes[lane]);
                laneObject.transform.parent = spawner.transform;
                laneObject.transform.localPosition = new Vector3(lane * 1.2f, 0f, 0f);

                ButtonController button = id <= 2 ? Make<ButtonController>("Button " + id + " " + lanes[lane]) : Make<AIButtonController>("Button " + id + " " + lanes[lane]);
                button.gameObject.tag = "Activator";
                button.gameObject.AddComponent<SpriteRenderer>();
                button.gameObject.AddComponent<Collider2D>().size = new Vector3(1f, 1.2f, 0f);
                // The button has no parent, so this is its world position, 3.714 below the lane:
                // two seconds of fall at 1.857 a second. Boxes 1.2 and 0.2 high overlap while
                // their centres are under 0.7 apart in y, about 0.38 s either side.
                button.transform.localPosition = laneObject.transform.position - new Vector3(0f, 3.714f, 0f);
                button.iD = id;
                button.directionToPress = lanes[lane];
                button.defaultImage = normal;
                button.pressedImage = pressed;
            }
        }

        Dictionary<char, GameObject> arrows = new Dictionary<char, GameObject>();
        for (int lane = 0; lane < 4; lane++)
        {
            NoteObject arrow = Make<NoteObject>(lanes[lane] + " arrow");
            arrow.directionToPress = lanes[lane];
            arrow.gameObject.tag = "arrow";
            // Overlap in x needs centres under (1 + 0.8) / 2 = 0.9 apart, which is less than the
            // 1.2 lane spacing, so an arrow centred on a lane cannot reach the next lane's button.
            arrow.gameObject.AddComponent<Collider2D>().size = new Vector3(0.8f, 0.2f, 0f);
            // Taken out of the scene list before the build ends, so the template gets no Awake,
            // Start or Update and never collides.
            Engine.Prefab(arrow.gameObject);
            NoteSpawner template = Make<NoteSpawner>(lanes[lane] + " arrows");
            template.arrow = arrow.gameObject;
            template.location = lane;
            arrows[lanes[lane].ToString()[0]] = template.gameObject;
        }

        // Pairs of dances: L, D, U and R are the arrows, one every spawnRate ticks.
        DanceManager dances = Make<DanceManager>("DanceManager");
        game.spawnManager.DancesGameObject = dances;
        // Easy dances have 8 steps at spawnRate 1, medium ones 12 at 0.75 and hard ones 20 at 0.5.
        // Any letter other than L, D, U or R throws in Dance and aborts the build.
        dances.easyDances = new[] { Dance(arrows, 1f, "LDURLDUR"), Dance(arrows, 1f, "RUDLRUDL"), Dance(arrows, 1f, "LLRRUUDD"), Dance(arrows, 1f, "DDUULLRR") };
        dances.mediumDances = new[] { Dance(arrows, 0.75f, "LDURRUDLLDUR"), Dance(arrows, 0.75f, "RUDLLDURRUDL"), Dance(arrows, 0.75f, "LRLRUDUDLRLR"), Dance(arrows, 0.75f, "UDUDLRLRUDUD") };
        dances.hardDances = new[] { Dance(arrows, 0.5f, "LDURLDURUDLRUDLRLLRR"), Dance(arrows, 0.5f, "RUDLRUDLLRUDLRUDRRLL"), Dance(arrows, 0.5f, "LRUDLRUDDULRDULRLRUD"), Dance(arrows, 0.5f, "LRUDLRUDDULRDULRLRUD") };

        buttonManager = Make<ButtonManager>("ButtonManager");
        buttonManager.startButton = new GameObject("Start button");

        MenuBump panel = Make<MenuBump>("Choice panel");
        panel.gameObject.AddComponent<Animator>();
        panel.indicator = new GameObject("Turn indicator");
        panel.indicator.SetActive(false);
        panel.sliderPlayerTeam = game.currentColdSeat.healthbar.gameObject;
        panel.sliderEnemyTeam = game.currentHotSeat.healthbar.gameObject;

        LoadScenes loader = Make<LoadScenes>("LoadScenes");
        SetSerialized(loader, "scene1", "Menus");
        SetSerialized(loader, "scene2", "Stage");
    }

    void BuildMenus()
    {
        // The "yeet" trigger sends Kill to this object's scripts half a second later.
        Make<YeetMenu>("Title menu").gameObject.AddComponent<Animator>().AddEvent("yeet", "Kill", 0.5f);

        Text cursor = Make<Text>("Cursor");
        cursor.text = ">";
        CursorNavigation navigation = cursor.gameObject.AddComponent<CursorNavigation>();
        navigation.jumpDis = -40f;
        navigation.navItems = new[] { Make<Text>("Easy"), Make<Text>("Medium"), Make<Text>("Hard") };
        foreach (Text item in navigation.navItems)
        {
            item.text = item.gameObject.name;
        }
    }

    void BuildStage()
    {
        Make<CameraMobility>("Main Camera").gameObject.AddComponent<Animator>();
        for (int id = 1; id <= 4; id++)
        {
            FighterControlScript fighter = Make<FighterControlScript>("Fighter " + id);
            fighter.gameObject.AddComponent<Animator>();
            fighter.playerID = id;
        }

        Material day = new Material { name = "Day skybox" }, night = new Material { name = "Night skybox" };
        RenderSettings.skybox = day;
        skyboxDropdown = Make<Dropdown>("Skybox menu");
        skyboxChanger = skyboxDropdown.gameObject.AddComponent<SkyboxChanger>();
        skyboxChanger.Skyboxes = new[] { day, night };
        skyboxRotator = Make<SkyboxRotator>("Skybox rotator");
        skyboxRotator.RotationPerSecond = 6f;
    }

    Health Team(string name, int first, int second)
    {
        Health team = Make<Health>(name);
        team.gameObject.AddComponent<AudioSource>();
        team.iDOne = first;
        team.iDTwo = second;
        team.OGhealth = 4250;
        team.healthbar = Make<Slider>(name + " health");
        team.healthbar.gameObject.SetActive(false);
        return team;
    }

    static DanceSequence Dance(Dictionary<char, GameObject> arrows, float spawnRate, string steps)
    {
        DanceSequence dance = Make<DanceSequence>("Dance " + steps);
        dance.spawnRate = spawnRate;
        dance.playerArrows = steps.Select(step => arrows[step]).ToArray();
        return dance;
    }

    static T Make<T>(string name) where T : Component, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    // As the inspector does for a [SerializeField] private field.
    static void SetSerialized(object target, string field, object value)
    {
        // A private field declared in a base class is not found here, and a missing name makes
        // SetValue throw NullReferenceException.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
    }
}
