// The start: does the engine's part (builds the objects that the scenes hold, runs the frames, feeds
// keys, tilt, clicks and contacts) through the stand-in in stubs/. Standard input is one line a frame.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the menu and the game objects as one scene, then drives it: Step plays one input line as
/// one frame and Status prints one line of state. Order matters in the constructor because
/// AddComponent sends Awake at once. The MainMenu Awake loads the save from
/// Application.persistentDataPath, so that path is set first. Fields assigned after AddComponent,
/// such as displayQuestions, are seen by Start, which runs only at the first Engine.Frame.
/// </summary>
public class Example
{
    public MainMenu menu;
    public ErrorPanel errorPanel;
    public Car car;
    public GameControl control;
    public DisplayQuestions display;
    public Enemy[] enemies;
    public CarDetector[] detectors;
    public DestroyByBoundary boundary;

    public Example(string dataDir, params string[] questions)
    {
        // Engine.live is static, so without this a second Example, as the tests build, would also
        // run the components of the first.
        Engine.Clear();
        Application.persistentDataPath = dataDir;

        // The menu scene.
        menu = new GameObject("MainMenu").AddComponent<MainMenu>();
        menu.leaderboard = new GameObject("Leaderboard");
        var panel = new GameObject("ErrorPanel");
        // Deactivated before ErrorPanel is added, so ErrorPanel gets Awake but no OnEnable until
        // an "error" line activates the object.
        panel.SetActive(false);
        errorPanel = panel.AddComponent<ErrorPanel>();
        errorPanel.backPanel = new GameObject("BackPanel");
        errorPanel.backPanel.SetActive(false);

        // The game scene.
        new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>().orthographicSize = 5;
        var player = new GameObject("Player") { tag = "Player" };
        player.transform.position = new Vector2(0, -3);
        player.AddComponent<Rigidbody2D>();
        // Keeps this name when no skin applies: the skin test expects "default" for selectedCar 0
        // and 7.
        player.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "default" };
        car = Skins(player.AddComponent<Car>());

        var controller = new GameObject("GameControl");
        display = controller.AddComponent<DisplayQuestions>();
        control = controller.AddComponent<GameControl>();
        control.displayQuestions = display;
        display.targetEmoji = new GameObject("TargetEmoji").AddComponent<Text>();
        display.K0 = Key("K0");
        display.K1 = Key("K1");
        display.K2 = Key("K2");
        display.K3 = Key("K3");
        // Questions come from the command line after the data folder, in order. GameControl starts
        // at index 0.
        display.aList = new Questions { questions = questions.ToList() };
        display.emojiList = new EmojiList();
        // Images are indexed by digit 0 to 9, each with two sprites, such as "3a" and "3b". The
        // tests read a key's digit back from the first character of its sprite name.
        for (int digit = 0; digit < 10; digit++)
        {
            var emoji = new[] { new Sprite { name = digit + "a" }, new Sprite { name = digit + "b" } };
            display.emojiList.images.Add(new ListWrapper { emoji = emoji.ToList() });
        }

        enemies = new Enemy[2];
        detectors = new CarDetector[2];
        for (int i = 0; i < 2; i++)
        {
            var enemy = new GameObject("Enemy" + i) { tag = "Enemy" };
            // Enemy 0 starts at (-1, 6) and enemy 1 at (1, 8), both above the top of the view at y
            // 5.
            enemy.transform.position = new Vector2(2 * i - 1, 6 + 2 * i);
            enemy.AddComponent<Rigidbody2D>();
            enemy.AddComponent<SpriteRenderer>();
            enemy.AddComponent<Collider2D>();
            enemies[i] = Skins(enemy.AddComponent<Enemy>());
            enemy.AddComponent<DestroyByContact>();
            // A disabled Animator is the normal state. Status reports "wrecked" once a contact has
            // enabled it.
            enemy.AddComponent<Animator>().enabled = false;
            enemy.AddComponent<AudioSource>();
            // Detector i watches enemy i. The "bump" line uses only detector 0.
            detectors[i] = new GameObject("Detector" + i).AddComponent<CarDetector>();
            detectors[i].car = enemies[i];
        }
        boundary = new GameObject("Boundary") { tag = "Boundary" }.AddComponent<DestroyByBoundary>();
    }

    /// <summary>
    /// A new array on each call, in the order that "k0" to "k3" index.
    /// </summary>
    public Button[] keys => new[] { display.K0, display.K1, display.K2, display.K3 };

    // Blank placeholder art, named after the field that it fills.
    static T Skins<T>(T script)
    {
        // Each public Sprite field gets a sprite named after the field, so a test can tell which
        // skin was chosen from the name alone, such as "greenCar".
        foreach (var field in typeof(T).GetFields().Where(f => f.FieldType == typeof(Sprite)))
        {
            field.SetValue(script, new Sprite { name = field.Name });
        }
        return script;
    }

    static Button Key(string name)
    {
        var key = new GameObject(name).AddComponent<Button>();
        key.image = key.gameObject.AddComponent<Image>();
        return key;
    }

    // The engine tells both sides of a contact.
    static void Contact(GameObject a, GameObject b)
    {
        // Each side gets a Collision2D that names the other object, a first, then b.
        a.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = b });
        b.SendMessage("OnCollisionEnter2D", new Collision2D { gameObject = a });
    }

    /// <summary>
    /// One frame with the line's key or tilt held, then the line's click or contact; an enemy below
    /// the screen leaves through the boundary.
    /// </summary>
    public void Step(string line)
    {
        // A tilt line is "tilt 0.5". It switches the platform to Android for that frame and parses
        // the value with the invariant culture. Every other line gives zero tilt on the desktop
        // platform.
        var words = line.Split(' ');
        bool tilt = words[0] == "tilt";
        Application.platform = tilt ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
        Input.acceleration = new Vector3(tilt ? float.Parse(words[1], CultureInfo.InvariantCulture) : 0, 0, 0);
        // Keys are held only for the line that names them, exactly "a" or "d". Frame copies them
        // into Input.previous, so a run of the same line counts as a key press only on its first
        // frame.
        Input.held.Clear();
        if (line == "a") Input.held.Add(KeyCode.A);
        if (line == "d") Input.held.Add(KeyCode.D);
        // The frame runs before the click or contact, so its effects show in this line's Status,
        // but any motion they cause starts next frame.
        Engine.Frame();
        switch (line)
        {
            // line[1] - '0' turns "k2" into index 2.
            case "k0": case "k1": case "k2": case "k3": keys[line[1] - '0'].onClick.Invoke(); break;
            // Hits the first enemy still alive, so enemy 1 only after enemy 0 is destroyed. With
            // none alive the line does nothing.
            case "crash" when enemies.Any(e => e): Contact(enemies.First(e => e).gameObject, car.gameObject); break;
            case "bump" when enemies.All(e => e):
                // Detector 0 first sees enemy 1's collider, then the two enemies touch.
                detectors[0].gameObject.SendMessage("OnTriggerEnter2D", enemies[1].GetComponent<Collider2D>());
                Contact(enemies[0].gameObject, enemies[1].gameObject);
                break;
            case "error": errorPanel.gameObject.SetActive(true); break;
            case "exit": errorPanel.ExitPanel(); break;
        }
        // With orthographicSize 5, any live enemy below y -6 is sent out through the boundary's
        // trigger exit.
        foreach (var enemy in enemies.Where(e => e && e.transform.position.y < -Camera.main.orthographicSize - 1))
        {
            boundary.gameObject.SendMessage("OnTriggerExit2D", enemy.GetComponent<Collider2D>());
        }
    }

    public string Status()
    {
        // A destroyed enemy prints "gone". Otherwise the line gives its speed to one decimal, its
        // colour, the Animator's SelectedCar and whether it is wrecked.
        var cars = enemies.Select(e => !e ? "gone" : $"{e.speed:F1} colorCar {e.colorCar}"
            + $" SelectedCar {e.GetComponent<Animator>().GetInteger("SelectedCar")}"
            + (e.GetComponent<Animator>().enabled ? " wrecked" : ""));
        return $"x {car.transform.position.x:F2} score {control.score} highScore {LocalSave.instance.highScore} gameOver {control.gameOver}"
            + $" keys {string.Join(" ", keys.Select(k => k.image.sprite))} enemies {string.Join(", ", cars)}"
            + $" leaderboard {menu.leaderboard.activeSelf} error {errorPanel.gameObject.activeSelf} backdrop {errorPanel.backPanel.activeSelf}";
    }

    public static void Main(string[] args)
    {
        // Makes F1 and F2 in Status print a dot as the decimal sign.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // args[0] is the save folder. The remaining arguments are the questions.
        System.IO.Directory.CreateDirectory(args[0]);
        var game = new Example(args[0], args.Skip(1).ToArray());
        // One Status line is printed for each input line, until standard input ends.
        for (string line; (line = Console.ReadLine()) != null;)
        {
            game.Step(line.Trim());
            Console.WriteLine(game.Status());
        }
    }
}
