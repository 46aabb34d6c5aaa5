// Does the engine's part: builds scene 1 in code, loads it, then plays it from typed commands.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

// Builds the scene and runs its first frame before anything is read, so the behaviours of active
// objects have had Start by the time the opening status line prints.
Player.Load();
Console.WriteLine(Player.Status());
string line;
// Reading stops at end of input or once Application.Quit has set hasQuit, so a quitting command
// ends the session without more input.
while (!Application.hasQuit && (line = Console.ReadLine()) != null)
{
    Console.WriteLine(Player.Do(line));
}

public static class Player
{
    /// <summary>
    /// These are the only method names that click forwards. Any other word makes Do answer unknown
    /// command, so typed text can never reach another method of the tunnel's behaviours.
    /// </summary>
    static readonly string[] buttons = { "Play", "Sound", "exitgame", "Yes", "No", "Share", "More", "RateUs", "Restart" };
    /// <summary>
    /// Colliders kept from Build for the hit command. Build reassigns cube for each ring, so it
    /// ends as the collider of Piece 70, the first piece of Ring 7.
    /// </summary>
    static Collider cube, gem;

    public static void Load()
    {
        // LoadLevel first clears every object and pending routine, then calls the builder
        // registered for the index, so any later load of level 1 rebuilds this scene from scratch.
        Application.levels[1] = Build;
        Application.LoadLevel(1);
        // Awake already ran inside each AddComponent. This frame gives Start and a first Update,
        // after Build has filled every field they may read.
        Frames(1);
    }

    /// <summary>
    /// With no parent the object is a root. Setting the parent also adds it to the parent's
    /// children, which GetChild and childCount read.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null)
    {
        GameObject obj = new GameObject(name);
        obj.transform.parent = parent?.transform;
        return obj;
    }

    /// <summary>
    /// Assets here are empty objects carrying only a name, which is all the status line and the
    /// printed sound lines read.
    /// </summary>
    static T Blank<T>(string name) where T : UnityEngine.Object, new()
    {
        return new T { name = name };
    }

    /// <summary>
    /// Names matter, because GameObject.Find looks up active objects by name. Fields are set only
    /// after AddComponent has already run Awake, so Awake would see them unset, while Start in the
    /// first frame sees them filled.
    /// </summary>
    static void Build()
    {
        GameObject tunnel = Make("Tunnel");
        tunnel.AddComponent<AudioSource>();
        CirleGenerator generator = tunnel.AddComponent<CirleGenerator>();
        for (int i = 0; i < 8; i++)
        {
            GameObject ring = Make("Ring " + i, tunnel);
            ring.AddComponent<MeshRenderer>();
            ring.AddComponent<Animator>();
            for (int p = 0; p < 4; p++)
            {
                // The digits are concatenated, not added: ring 1, piece 2 gives "Piece 12".
                GameObject piece = Make("Piece " + i + p, ring);
                piece.AddComponent<MeshRenderer>();
                // Only the first piece of each ring is tagged Cube and given a collider.
                if (p == 0)
                {
                    piece.tag = "Cube";
                    cube = piece.AddComponent<Collider>();
                }
            }
        }
        // Three levels: EmptySphere holds GameObjectR, which holds Sphere. Status reports Sphere's
        // world z as ball z and GameObjectR's z angle as turn.
        GameObject ball = Make("Sphere", Make("GameObjectR", Make("EmptySphere")));
        ball.AddComponent<MeshRenderer>();
        // Crash starts hidden and is Sphere's first child.
        Make("Crash", ball).SetActive(false);
        ColliderA collider = ball.AddComponent<ColliderA>();
        collider.Sa = Blank<Sprite>("Sa");
        collider.Sb = Blank<Sprite>("Sb");
        collider.Sc = Blank<Sprite>("Sc");
        collider.Sd = Blank<Sprite>("Sd");
        collider.Se = Blank<Sprite>("Se");
        collider.acd = Make("acd");
        GameObject diamond = Make("diamond");
        diamond.tag = "Diamond";
        diamond.AddComponent<SpriteRenderer>();
        gem = diamond.AddComponent<Collider>();
        Make("DIR");
        foreach (string name in new[] { "Top", "Coin", "Last" })
        {
            Make(name).AddComponent<Text>();
        }
        foreach (string name in new[] { "Particle System", "Particle System (1)", "Particle System (2)" })
        {
            Make(name);
        }
        generator.MainMenuPanel1 = Make("MainMenuPanel");
        generator.ExitPanel1 = Make("ExitPanel");
        generator.GameOverPanel1 = Make("GameOverPanel");
        // SoundButton sits under the menu panel, so Find cannot reach it while the menu is hidden.
        // Status therefore reads it through the generator's field.
        generator.SoundButton = Make("SoundButton", generator.MainMenuPanel1);
        generator.SoundButton.AddComponent<Image>();
        generator.Sound_On_Sprite = Blank<Sprite>("Sound_On_Sprite");
        generator.Sound_Off_Sprite = Blank<Sprite>("Sound_Off_Sprite");
        generator.SoundCrash = Blank<AudioClip>("SoundCrash");
        generator.SoundDiamond = Blank<AudioClip>("SoundDiamond");
        generator.SoundTickTick = Blank<AudioClip>("SoundTickTick");
        generator.SoundStart = Blank<AudioClip>("SoundStart");
        generator.ballrotation = 5;
        Make("StartAppBackPlugin").AddComponent<StartAppBackPlugin>();
        Make("AdsManager").AddComponent<AdsManager>();
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each frame is 1/60 s of real time, which Engine.Frame scales by Time.timeScale.
            Engine.Frame(1 / 60f);
        }
    }

    // Runs one command and answers with the status line.
    public static string Do(string line)
    {
        // Runs of spaces collapse, so "wait   1" gives two words. arg is set only when there are
        // exactly two words, which makes "wait 1 2" an unknown command.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length == 0 ? "" : words[0];
        string arg = words.Length == 2 ? words[1] : null;
        // A null arg fails to parse, so number is false for one-word lines. The invariant culture
        // reads "0.5" the same on every machine.
        bool number = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float n);
        if (command == "wait" && number)
        {
            // Seconds become whole frames: 0.6 gives 36, 0.005 rounds to 0 and runs none, and a
            // negative count also runs none.
            Frames((int)Math.Round(n * 60));
        }
        else if (command == "click" && buttons.Contains(arg))
        {
            CirleGenerator.Instance.gameObject.SendMessage(arg);
            Frames(1);
        }
        else if (command == "drag" && number)
        {
            // The button is pressed at x 0 in one frame and moved to x n while held in the next,
            // so "drag 60" is a 60-pixel move to the right. Engine.Frame clears mouseDown after
            // the first frame, and the release here is seen from the next command on.
            Input.mousePosition = Vector3.zero;
            Input.mouseDown = Input.mouseHeld = true;
            Frames(1);
            Input.mousePosition = new Vector3(n, 0, 0);
            Frames(1);
            Input.mouseHeld = false;
        }
        else if (command == "escape" && words.Length == 1)
        {
            // keyDown lasts the first frame and keyUp the second; Engine.Frame clears each one.
            Input.keyDown = KeyCode.Escape;
            Frames(1);
            Input.keyUp = KeyCode.Escape;
            Frames(1);
        }
        else if (command == "hit" && (arg == "cube" || arg == "diamond"))
        {
            // Hands the collider straight to the Sphere's behaviours as a trigger, with no physics
            // involved.
            GameObject.Find("Sphere").SendMessage("OnTriggerEnter", arg == "cube" ? cube : gem);
            Frames(1);
        }
        else
        {
            // An unknown line runs no frame and leaves the game untouched.
            return "unknown command: " + line;
        }
        return Status();
    }

    public static string Label(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    public static string Panel()
    {
        CirleGenerator game = CirleGenerator.Instance;
        // Panels are checked in this order, so if menu and exit are both active the answer is
        // menu. "none" means no panel is shown, as during a run.
        return game.MainMenuPanel1.activeSelf ? "menu" : game.ExitPanel1.activeSelf ? "exit" : game.GameOverPanel1.activeSelf ? "game over" : "none";
    }

    public static string Status()
    {
        CirleGenerator game = CirleGenerator.Instance;
        // Top, Coin, Last and Sphere are found by name, so they must be active when the status is
        // taken. The 0.## format shows a ball z of 12.3456 as 12.35.
        return string.Format(CultureInfo.InvariantCulture, "panel {0} | timeScale {1} | {2} | Coin {3} | Last {4} | ball z {5:0.##} | turn {6:0.##} | sound {7}",
            Panel(), Time.timeScale, Label("Top"), Label("Coin"), Label("Last"), GameObject.Find("Sphere").transform.position.z,
            GameObject.Find("GameObjectR").transform.eulerAngles.z, game.SoundButton.GetComponent<Image>().sprite.name);
    }
}
