//Unity's part for the game's scripts: the scene and prefabs built in code, the frames,
//the player's actions as commands and what the screen shows as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

/// <summary>
/// Builds a whole scene in code (prefabs, a camera with four edge markers, hidden canvases, the
/// slingshot and a controller carrying the game's scripts), filling each component's fields by
/// reflection. Load wakes the scene and runs one frame, and every later frame advances by the fixed
/// Step. Run turns one typed line into simulated input or a button press. Drag and touch feed Input
/// over ten frames, wait converts seconds into frames, and named buttons are accepted only when
/// visible and then call the same script methods the button would. Show reads canvases, audio
/// sources, tagged objects and texts back as lines, and the constructor must run before Load, Run
/// or Show because they use the fields it fills.
/// </summary>
public class Game
{
    /// <summary>
    /// Seconds handed to Engine.Frame per frame, so "wait 1" runs round(1 / 0.02) = 50 frames and
    /// the five frames after a button cover 0.1 seconds.
    /// </summary>
    public const float Step = 0.02f;

    public GameObject intro, menu, ui, pause, over, pouch, controller, balloon, bird;
    public GameObject optionPanel, creditsPanel, statsPanel, achievementsPanel, content;
    public GameManager gameManager;
    public GameStage gameStage;
    public AudioManager audioManager;
    public Achievement achievement;
    public PowerUps powerUps;
    public Spawner spawner;
    public HealthSlider healthSlider;
    public AudioSource click;
    public LineRenderer band;

    public Game()
    {
        // Engine.Clear empties the scene list, coroutines, time and ad records, so the objects
        // made below start a fresh scene.
        Engine.Clear();

        //Prefabs
        GameObject floatingText = Make("Floating Text", null, "Destory");
        Add<TextMesh>(floatingText);
        Add<FloatingText>(floatingText, new { speed = 1f });
        Add<Animator>(floatingText, new { clipLength = 1f, clipEvent = "DestoryText" });
        GameObject pop = Make("Pop", null, "Destory");
        Add<ParticleSystem>(pop);
        Add<ParticleSystemRenderer>(pop);
        // The pop's AudioSource is what Show looks for: an object tagged Destory with a playing
        // source counts as a "pop" sound, while floating texts have none.
        Add<FloatingText>(pop, new { audioSource = Add<AudioSource>(pop) });
        balloon = Make("Balloon", null, "Balloons");
        Add<Balloon>(balloon, new { floatingText, popUp = pop });
        Add<Renderer>(balloon);
        Add<Collider>(balloon, new { isTrigger = true });
        bird = Make("Bird", null, "Birds");
        Add<Animator>(bird);
        // The flight source is added first and the source passed as soundHit second, so Show reads
        // index 0 as the "calling" sound and index 1 as "bird hit".
        AudioSource flight = Add<AudioSource>(bird);
        Add<Bird>(bird, new { floatingText, soundHit = Add<AudioSource>(bird), sound = flight });
        Add<Collider>(bird, new { isTrigger = true });
        Add<Renderer>(Make("Cube", Make("Symétrie", bird.transform).transform));
        GameObject stone = Make("Stone", null, "Throwables");
        Add<Rigidbody>(stone);
        Add<Collider>(stone, new { radius = 0.25f });
        Add<Stone>(stone);
        // The entry is a UI root with a RectTransform, so Make gives each child made under it a
        // RectTransform as well.
        GameObject entry = Make("Achievement", null, "Achievements", true);
        Add<Text>(entry);
        Add<Image>(Make("Slider", entry.transform, "AchievementSlider"));
        GameObject achieve = Make("Achieve", entry.transform, "Achieve");
        Add<Text>(achieve);
        // Check starts at zero scale, and Show reports an achievement as done once its x scale is
        // above zero.
        Make("Check", achieve.transform).transform.localScale = Vector3.zero;
        Make("To Do", achieve.transform);
        foreach (GameObject prefab in new[] { floatingText, pop, balloon, bird, stone, entry })
        {
            // Prefab removes each template from the scene roots and marks it an asset, so Load
            // does not wake it and tag searches do not find it.
            Engine.Prefab(prefab);
        }

        //Camera and the four screen-edge markers
        GameObject cam = Make("Main Camera", null, "MainCamera");
        cam.transform.position = new Vector3(0f, 4f, -10f);
        Add<Camera>(cam);
        GameView[] views = new GameView[4];
        for (int i = 0; i < 4; i++)
        {
            GameObject marker = Make("View " + (i + 1));
            marker.transform.position = new Vector3(0f, 4f, 0.6f);
            Add<Renderer>(marker);
            // The markers get dir values 1 to 4 and go to the Spawner together as its gameView
            // array.
            views[i] = Add<GameView>(marker, new { dir = i + 1 });
        }

        //Canvases
        menu = Make("Menu Canvas", null, null, true);
        optionPanel = Make("Option Panel", menu.transform);
        Image musicIMG = Add<Image>(Make("Music", optionPanel.transform));
        Image soundIMG = Add<Image>(Make("Sound", optionPanel.transform));
        creditsPanel = Make("Credits Panel", menu.transform);
        statsPanel = Make("Stats Panel", menu.transform);
        GameObject[] stats = new GameObject[5];
        string[] statNames = { "High Score", "Total Score", "Balloons", "Birds", "Games Played" };
        // The five texts keep this order, the same length as the five-int statsValue given to
        // GameManager, and Show reads them back by these names.
        for (int i = 0; i < 5; i++)
        {
            stats[i] = Make(statNames[i], statsPanel.transform);
            Add<Text>(stats[i]);
        }
        achievementsPanel = Make("Achievements Panel", menu.transform);
        content = Make("Content", achievementsPanel.transform, "Content");

        over = Make("Game Over Canvas", null, null, true);
        Add<Animator>(Make("Black BG", over.transform));
        GameObject overPanel = Make("GameOverPanel", over.transform);
        Add<Animator>(overPanel);
        Add<Text>(Make("Value", Make("High Score", overPanel.transform).transform));
        Add<Text>(Make("Value", Make("Score", overPanel.transform).transform));
        GameObject retry = Make("Retry", overPanel.transform);

        ui = Make("Game Canvas", null, null, true);
        Text score = Add<Text>(Make("Score", ui.transform));
        GameObject health = Make("Health", ui.transform, "HealthSlider");
        Add<Slider>(health);
        Add<Animator>(Make("Alert", health.transform));
        // Show prints the slider value against startHealth, as in "100.0/100".
        healthSlider = Add<HealthSlider>(health, new { overCanvas = over, startHealth = 100f });
        GameObject power = Make("Power", ui.transform, "Power");
        // Each Cool call builds a separate prefab icon whose number matches its CoolDown
        // powerIndex, from 1 for the multiplier to 5 for the fast rate.
        PowerCool powerCool = Add<PowerCool>(power, new { multiplierCooldown = Cool(1), slowMotionCooldown = Cool(2), balloonScreenCooldown = Cool(3), timerCooldown = Cool(4), fastRateCooldown = Cool(5), powerActive = new List<GameObject>() });
        GameObject powerUp = Make("PowerUp", ui.transform);
        Text powerUpText = Add<Text>(powerUp);
        Add<Animator>(powerUp);

        pause = Make("Pause Canvas", null, null, true);
        // Everything here is deactivated before Load, and Engine.Load only wakes active objects,
        // so these stay unwoken until a button shows them.
        foreach (GameObject hidden in new[] { menu, optionPanel, creditsPanel, statsPanel, achievementsPanel, over, ui, pause })
        {
            hidden.SetActive(false);
        }

        //The slingshot: its pouch hangs between the holder's ends
        GameObject holder = Make("Holder");
        holder.transform.position = new Vector3(0f, 0f, 0.6f);
        Make("H_Left", holder.transform).transform.localPosition = Vector3.left;
        Make("H_Right", holder.transform).transform.localPosition = Vector3.right;
        pouch = Make("Pouch", null, "Player");
        pouch.transform.position = new Vector3(0f, 0f, 0.6f);
        Add<Rigidbody>(pouch, new { isKinematic = true, useGravity = false });
        Add<Collider>(pouch);
        Spring spring = Add<Spring>(pouch, new { springJoints = new List<SpringJoint>(), holder, strength = 30f, damper = 6f, timer = 1f });
        // stones gets the prefab that is thrown, and stone gets a separate child of the pouch; the
        // stretch source is added before release, the order Show names them in.
        Controls controls = Add<Controls>(pouch, new { stones = stone, distance = 10.6f, holder, stone = Make("Stone", pouch.transform), stretch = Add<AudioSource>(pouch), release = Add<AudioSource>(pouch) });
        // One band runs from each holder end to the pouch, and the band field ends up holding the
        // H_Right band that Show prints.
        foreach (string end in new[] { "H_Left", "H_Right" })
        {
            GameObject line = Make("Band " + end);
            band = Add<LineRenderer>(line);
            Add<RubberBand>(line, new { lineRenderer = band, startPos = holder.transform.Find(end), endPos = pouch.transform });
        }

        //The game controller
        controller = Make("Game Controller", null, "GameController");
        // Music is the controller's first AudioSource and click its second; Show relies on that
        // order for both "playing" and its sound names.
        AudioSource music = Add<AudioSource>(controller);
        click = Add<AudioSource>(controller);
        gameManager = Add<GameManager>(controller, new { text = score, statsObj = stats, statsValue = new int[5], timer = 3, retry });
        audioManager = Add<AudioManager>(controller, new { music = Sprites("Music On", "Music Off"), sound = Sprites("Sound On", "Sound Off"), musicIMG, soundIMG, musicActive = true, soundActive = true, source = music });
        // Each entry pairs a description with its target count; index numbers them from 1.
        achievement = Add<Achievement>(controller, new { achieveButton = entry, achievements = new[]
        {
            new Achievements { text = "Pop 10 balloons", toDo = 10, index = 1 },
            new Achievements { text = "Hit 5 birds", toDo = 5, index = 2 },
            new Achievements { text = "Score 20 in a round", toDo = 20, index = 3 },
            new Achievements { text = "Score 100 in all", toDo = 100, index = 4 }
        } });
        Add<AdsManager>(controller);
        powerUps = Add<PowerUps>(controller, new { powerUpText, powerCool, multiplierTimer = 10, multiplier = 2, slowMotionTimer = 5, slowSpeed = 0.01f, balloonScreenTimer = 5, timegap = 0.5f, timerStopTimer = 5, fastRateTimer = 5, spawnRate = 0.2f,
            balloons = new Balloons { balloon = balloon, speed = 3f, points = 1, bPoints = 2, mat = new Material { name = "Screen" } } });
        // Difficulty 1 starts at a score of 30, with shorter spawn timers (1 and 3 seconds against
        // 1.5 and 4) and speed 3 against 2; Show prints the index of spawner.index's entry.
        spawner = Add<Spawner>(controller, new { difficulties = new[] { Level(0, 0, 1.5f, 4f, 2f), Level(1, 30, 1f, 3f, 3f) }, canSpawnBloons = true, canSpawnBird = true,
            bloonZ = new Vector2(0.6f, 0.6f), birdZ = new Vector2(0.6f, 0.6f), loonsMaterial = Materials("Red", "Blue", "Green", "Yellow"), birdsMaterial = Materials("Brown", "Grey"),
            bloon = new Balloons { balloon = balloon, speed = 4f, points = 1, bPoints = 1 }, gameView = views });
        gameStage = Add<GameStage>(controller, new { menuCanvas = menu, uiCanvas = ui, pauseCanvas = pause });
        // This is set after every script exists because the array refers to Spring, Controls,
        // Spawner, HealthSlider, PowerUps and the power-up Text made above.
        Set(gameManager, new { scripts = new Behaviour[] { spring, controls, spawner, healthSlider, powerUps, powerUpText } });

        intro = Make("Intro");
        // The Intro object has its own GameStage and stays active, so the start screen lists
        // "intro" and the intro button is offered while that object exists.
        Add<GameStage>(intro, new { menuCanvas = menu, uiCanvas = ui, pauseCanvas = pause });
    }

    //The scene starts and runs its first frame
    public void Load()
    {
        // Load calls Awake on the active objects, then one frame runs their Start before any
        // command arrives.
        Engine.Load();
        Frame(1);
    }

    public void Frame(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(Step);
        }
    }

    private static GameObject Make(string name, Transform parent = null, string tag = null, bool ui = false)
    {
        // A child of a RectTransform gets one too, so UI descendants stay UI; a null tag keeps the
        // object's default tag.
        GameObject go = ui || parent is RectTransform ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.tag = tag ?? go.tag;
        return go;
    }

    //To add a component and set its fields, public or serialized, as the inspector does
    private static T Add<T>(GameObject go, object fields = null) where T : Component
    {
        T component = go.AddComponent<T>();
        // Set runs right after AddComponent, before the scene is loaded, so the values are in
        // place by the time Awake and Start run.
        Set(component, fields);
        return component;
    }

    private static void Set(object target, object fields)
    {
        // Each property of the anonymous object must name a field of the same name on the target's
        // own type, public or not; a name with no such field makes GetField return null and
        // SetValue throws. A null fields object sets nothing.
        foreach (PropertyInfo field in fields?.GetType().GetProperties() ?? new PropertyInfo[0])
        {
            target.GetType().GetField(field.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, field.GetValue(fields));
        }
    }

    //A cooldown icon: a child Image carrying CoolDown
    private static GameObject Cool(int powerIndex)
    {
        // The icon is a UI root holding a Fill child that carries the Image and a CoolDown with
        // this powerIndex, and the whole icon becomes a prefab.
        GameObject icon = Make("Cooldown " + powerIndex, null, null, true);
        GameObject fill = Make("Fill", icon.transform);
        Add<Image>(fill);
        Add<CoolDown>(fill, new { powerIndex });
        Engine.Prefab(icon);
        return icon;
    }

    private static Material[] Materials(params string[] names)
    {
        // Bare materials whose names are all Show prints, as a balloon's or bird's colour.
        return Array.ConvertAll(names, name => new Material { name = name });
    }

    private static Sprite[] Sprites(params string[] names)
    {
        return Array.ConvertAll(names, name => new Sprite { name = name });
    }

    //Plain balloons, the five power-up balloons and two birds
    private Difficulties Level(int index, int score, float bloonTimer, float birdTimer, float speed)
    {
        // A plain balloon weighs 60 and each of the five power balloons 4, 80 in all; the two
        // birds weigh 70 and 30. At speed 2 the birds fly at 3 and 5.
        List<Balloons> balloons = new List<Balloons> { new Balloons { balloon = balloon, speed = speed, points = 1, bPoints = 2, probability = 60 } };
        string[] powers = { "Multiplier", "Slow", "Screen", "Freeze", "Balloonza" };
        for (int i = 0; i < 5; i++)
        {
            // powerUps runs 1 to 5, in the same order as the material names, so a balloon's power
            // number and colour name agree.
            balloons.Add(new Balloons { balloon = balloon, speed = speed, points = 2, bPoints = 2, powerUps = i + 1, mat = new Material { name = powers[i] }, probability = 4 });
        }
        return new Difficulties { index = index, score = score, bloonTimer = bloonTimer, birdTimer = birdTimer, balloons = balloons.ToArray(), birds = new[]
        {
            new Birds { bird = bird, speed = speed + 1f, points = 3, bPoints = 5, probability = 70 },
            new Birds { bird = bird, speed = speed + 3f, points = 5, bPoints = 8, probability = 30 }
        } };
    }

    //One command, as the player types it; what it prints
    public string Run(string line)
    {
        // Empty entries are dropped, so "drag  10 20  30 40" still gives five words.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        // One number per word, the command included; a word that does not parse becomes NaN.
        // Invariant culture makes "0.5" parse the same on every system.
        float[] numbers = Array.ConvertAll(words, word => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : float.NaN);
        // Only the four panel commands pick a panel; every other command leaves it null.
        GameObject panel = command == "options" ? optionPanel : command == "credits" ? creditsPanel : command == "stats" ? statsPanel : command == "achievements" ? achievementsPanel : null;
        if (command == "show" || command == "")
        {
            return command == "" ? "" : Show();
        }
        // Exactly four numbers must follow the command; numbers[1..] skips the command word
        // itself.
        if ((command == "drag" || command == "touch") && numbers.Length == 5 && Array.TrueForAll(numbers[1..], n => !float.IsNaN(n)))
        {
            Drag(command == "touch", numbers[1], numbers[2], numbers[3], numbers[4]);
            return "";
        }
        if (command == "wait" && numbers.Length == 2 && numbers[1] >= 0)
        {
            // "wait 1" gives 50 frames, and "wait 0.01" gives 0.5, which MathF.Round takes to the
            // even 0, so no frame runs; negative waits are turned down above.
            Frame((int)MathF.Round(numbers[1] / Step));
            return "";
        }
        if (command == "key" && words.Length == 2 && Enum.TryParse(words[1], out KeyCode key))
        {
            // The key counts as pressed for exactly one frame, then is cleared.
            Input.keysDown.Add(key);
            Frame(1);
            Input.keysDown.Clear();
            return "";
        }
        if (panel == null && Array.IndexOf(new[] { "intro", "play", "pause", "home", "retry", "music", "sound" }, command) < 0)
        {
            return "unknown command: " + line + "\n";
        }
        // Each button is checked against what shows it: intro while the Intro object exists, music
        // and sound while the option panel is visible, pause during play without game over, home
        // on pause or game over, retry when game over offers it, and play and the panels while the
        // menu is up.
        bool onScreen = command == "intro" ? intro : command == "music" || command == "sound" ? optionPanel.activeInHierarchy : command == "pause" ? ui.activeSelf && !over.activeSelf
            : command == "home" ? pause.activeSelf || over.activeSelf : command == "retry" ? over.activeSelf && gameManager.retry.activeSelf : menu.activeSelf;
        if (!onScreen)
        {
            return command + ": no such button on the screen\n";
        }

        //A button: the click, then what the button does
        gameStage.IconSound(click);
        if (command == "intro")
        {
            // The Intro object's own GameStage is used, not the controller's.
            intro.GetComponent<GameStage>().Intro();
        }
        else if (command == "play")
        {
            gameManager.Starts();
            menu.SetActive(false);
            ui.SetActive(true);
        }
        else if (command == "pause")
        {
            gameStage.PauseToggle();
        }
        else if (command == "home")
        {
            // Pause and game over are closed through the same calls their own buttons use, before
            // the game stops and the menu comes back.
            if (pause.activeSelf)
            {
                gameStage.PauseToggle();
            }
            if (over.activeSelf)
            {
                gameStage.Panel(over);
            }
            gameManager.Stops();
            ui.SetActive(false);
            menu.SetActive(true);
        }
        else if (command == "retry")
        {
            gameManager.Retry();
            gameStage.Panel(over);
        }
        else if (command == "music")
        {
            audioManager.MusicToggle();
            audioManager.BGAudio();
        }
        else if (command == "sound")
        {
            audioManager.SoundToggle();
        }
        else
        {
            gameStage.Panel(panel);
            //The panel's open animation brings it back to full size
            panel.transform.localScale = new Vector3(1f, 1f, 1f);
            // The achievements are only checked when this click opened the panel, not when it
            // closed it.
            if (panel == achievementsPanel && panel.activeSelf)
            {
                achievement.CheckAchievement();
            }
        }
        //As long as a player takes between two buttons
        Frame(5);
        return "";
    }

    //Press at the first point, move to the second over a few frames, release
    private void Drag(bool touch, float x1, float y1, float x2, float y2)
    {
        const int moves = 8;
        for (int i = 0; i <= moves + 1; i++)
        {
            // Min caps part at 1, so frame 0 presses at the start, frames 1 to 8 move by eighths,
            // and frame 9 releases at the end point.
            float part = Math.Min(i, moves) / (float)moves;
            Input.mousePosition = new Vector3(x1 + (x2 - x1) * part, y1 + (y2 - y1) * part, 0f);
            if (touch)
            {
                // A touch gets Began on frame 0, Moved on frames 1 to 8 and Ended on frame 9.
                Input.touches.Add(new Touch { phase = i == 0 ? TouchPhase.Began : i > moves ? TouchPhase.Ended : TouchPhase.Moved, position = Input.mousePosition });
            }
            else
            {
                // Down is true only on frame 0, held on frames 0 to 8, and up only on frame 9.
                Input.mouseDown = i == 0;
                Input.mouseHeld = i <= moves;
                Input.mouseUp = i > moves;
            }
            Frame(1);
            // Input is reset after every frame, so each press, move or release is seen by exactly
            // one frame.
            Input.touches.Clear();
            Input.mouseDown = Input.mouseHeld = Input.mouseUp = false;
        }
    }

    //What the screen shows, as text
    public string Show()
    {
        StringBuilder s = new StringBuilder();
        List<string> open = new List<string>();
        foreach ((GameObject canvas, string name) in new[] { (intro, "intro"), (menu, "menu"), (ui, "game"), (pause, "pause"), (over, "game over") })
        {
            // A GameObject tests false once it no longer exists; canvases are listed in this fixed
            // order.
            if (canvas && canvas.activeInHierarchy)
            {
                open.Add(name);
            }
        }
        s.AppendLine("screen: " + string.Join(", ", open));
        if (menu.activeSelf)
        {
            foreach (GameObject panel in new[] { optionPanel, creditsPanel, statsPanel, achievementsPanel })
            {
                if (panel.activeSelf)
                {
                    // A panel whose x scale is 0 is active but invisible and is marked "(shrunk
                    // away)".
                    s.AppendLine("panel open: " + panel.name + (panel.transform.localScale.x == 0f ? " (shrunk away)" : ""));
                }
            }
        }
        // Music counts as playing from the controller's first AudioSource, the music source.
        s.AppendLine("music: " + (audioManager.musicActive ? "on" : "off") + ", icon " + Icon(optionPanel, "Music") + ", " + (controller.GetComponent<AudioSource>().isPlaying ? "playing" : "silent")
            + "; sound: " + (audioManager.soundActive ? "on" : "off") + ", icon " + Icon(optionPanel, "Sound"));
        List<string> sounds = new List<string>();
        foreach ((GameObject go, string names) in new[] { (controller, "music click"), (pouch, "stretch release") })
        {
            AudioSource[] sources = go.GetComponents<AudioSource>();
            for (int i = 0; i < sources.Length; i++)
            {
                if (sources[i].isPlaying)
                {
                    // Source i takes the i-th name, so the controller gives "music" then "click"
                    // and the pouch "stretch" then "release".
                    sounds.Add(names.Split(' ')[i]);
                }
            }
        }
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Destory"))
        {
            // Floating texts have no AudioSource, so only pops can add a sound here.
            if (go.GetComponent<AudioSource>() && go.GetComponent<AudioSource>().isPlaying)
            {
                sounds.Add("pop");
            }
        }
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("Birds"))
        {
            // Index 1 is the hit sound, by the order the bird's sources were added.
            if (go.GetComponents<AudioSource>()[1].isPlaying)
            {
                sounds.Add("bird hit");
            }
        }
        s.AppendLine("sounds playing: " + (sounds.Count == 0 ? "none" : string.Join(", ", sounds)));
        if (statsPanel.activeInHierarchy)
        {
            s.AppendLine("stats: high score " + Texts(statsPanel, "High Score") + ", total score " + Texts(statsPanel, "Total Score") + ", balloons " + Texts(statsPanel, "Balloons")
                + ", birds " + Texts(statsPanel, "Birds") + ", games played " + Texts(statsPanel, "Games Played"));
        }
        if (content.activeInHierarchy)
        {
            foreach (GameObject entry in GameObject.FindGameObjectsWithTag("Achievements"))
            {
                // The Achieve text is printed with its line breaks removed, and fill is the
                // slider's fill amount to two decimals.
                s.AppendLine("achievement: " + entry.GetComponent<Text>().text + " | " + Texts(entry, "Achieve").Replace("\n", "") + " | fill "
                    + entry.transform.Find("Slider").GetComponent<Image>().fillAmount.ToString("0.00") + (entry.transform.Find("Achieve").Find("Check").localScale.x > 0f ? " | done" : ""));
            }
        }
        if (ui.activeSelf)
        {
            // ALERT shows when the Alert child's Animator bool is set.
            s.AppendLine("score: " + Texts(ui, "Score") + "; difficulty " + spawner.difficulties[spawner.index].index + "; health: " + healthSlider.GetComponent<Slider>().value.ToString("0.0") + "/" + healthSlider.startHealth
                + (healthSlider.GetComponentInChildren<Animator>().GetBool("Alert") ? " ALERT" : "") + "; power-up: " + Texts(ui, "PowerUp"));
            for (int i = 1; i <= 5; i++)
            {
                // Cooldowns are looked up by name under Power, so only an object named "Cooldown
                // i" sitting there is printed.
                Transform icon = ui.transform.Find("Power").Find("Cooldown " + i);
                if (icon != null)
                {
                    s.AppendLine("cooldown " + i + ": " + icon.GetComponentInChildren<Image>().fillAmount.ToString("0.00"));
                }
            }
            s.AppendLine("slingshot: pouch " + At(pouch.transform.position) + ", band to " + At(band.GetPosition(1)));
            List<string> things = new List<string>();
            foreach (GameObject stone in GameObject.FindGameObjectsWithTag("Throwables"))
            {
                things.Add("stone " + At(stone.transform.position));
            }
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("Balloons"))
            {
                Balloon b = go.GetComponent<Balloon>();
                // The material name is a colour or a power name, and the power part is shown only
                // for power balloons.
                things.Add("balloon " + go.GetComponent<Renderer>().material.name + " +" + b.points + (b.power > 0 ? " power " + b.power : "") + " " + At(go.transform.position));
            }
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("Birds"))
            {
                // A bird is "falling" when its up axis points downward, as after a 180 degree turn
                // about z.
                things.Add("bird " + ((go.transform.rotation * Vector3.up).y < 0f ? "falling " : "") + At(go.transform.position) + (go.GetComponent<AudioSource>().isPlaying ? " calling" : ""));
            }
            foreach (GameObject go in GameObject.FindGameObjectsWithTag("Destory"))
            {
                // Objects with a TextMesh are floating texts; the others under this tag are pops.
                things.Add(go.GetComponent<TextMesh>() ? "text \"" + go.GetComponent<TextMesh>().text + "\" " + At(go.transform.position) : "pop " + At(go.transform.position));
            }
            s.AppendLine("in play: " + (things.Count == 0 ? "nothing" : string.Join(", ", things)));
        }
        if (over.activeSelf)
        {
            s.AppendLine("game over: high score " + Texts(over.transform.Find("GameOverPanel").gameObject, "High Score") + ", score " + Texts(over.transform.Find("GameOverPanel").gameObject, "Score")
                + (gameManager.retry.activeSelf ? ", retry offered" : ""));
        }
        s.AppendLine("ads shown: " + (Advertisement.shown.Count == 0 ? "none" : string.Join(", ", Advertisement.shown)));
        return s.ToString();
    }

    //The text of a child, or of that child's child named Value
    private static string Texts(GameObject parent, string child)
    {
        Transform found = parent.transform.Find(child);
        // Stat texts sit on the named child itself, while the game over scores sit on its Value
        // child. A name with no child leaves found null, and the call throws.
        return (found.Find("Value") ?? found).GetComponent<Text>().text;
    }

    private static string Icon(GameObject panel, string child)
    {
        return panel.transform.Find(child).GetComponent<Image>().sprite.name;
    }

    private static string At(Vector3 position)
    {
        Vector3 point = Camera.main.WorldToScreenPoint(position);
        // The int cast truncates toward zero: 12.7 gives 12 and -0.5 gives 0.
        return "(" + (int)point.x + ", " + (int)point.y + ")";
    }
}
