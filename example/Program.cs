// The start: builds what the scene and prefabs would hold, then runs a 0.1 s frame a line of input.
using System;
using System.Collections.Generic;
using System.Linq;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Pads keyed by the number typed: "+1" attaches key 1, and "1:A" or "-1" find it here.
    /// </summary>
    private static readonly Dictionary<int, InputDevice> pads = new Dictionary<int, InputDevice> ();
    public static House house;
    public static RectTransform bar;

    public static void Main ()
    {
        Build ();
        string line;
        while ((line = Console.ReadLine ()) != null)
        {
            Console.WriteLine (Frame (line));
        }
    }

    public static void Build ()
    {
        // Clearing the scene and pads lets each test call Build afresh. The GameManager comes
        // first so its Awake subscribes before any pad attaches.
        Engine.Clear ();
        pads.Clear ();
        new GameObject ("GameManager").AddComponent<GameManager> ();
        house = new GameObject ("House").AddComponent<House> ();
        // Codes 1 to 4 show as A, B, X and Y, so the rows read TV:AB, Fridge:XAY and Lamp:BB.
        AddHackable ("TV", 1, 2);
        AddHackable ("Fridge", 3, 1, 4);
        AddHackable ("Lamp", 2, 2);
        var healthBar = house.gameObject.AddComponent<HouseHealthBarController> ();
        healthBar.connectedHouse = house;
        // Full width is 500; the tests expect 250 at health 50 and 500 at health 150.
        healthBar.foregroundBarImageRectTransform = bar = house.gameObject.AddComponent<RectTransform> ();
        bar.sizeDelta = new Vector2 (500, 40);

        Resources.prefabs["ButtonIcon"] = new GameObject ("ButtonIcon").AddComponent<Image> ().gameObject;
        // ShowRow finds the row's children by the names Image and Panel.
        var row = new GameObject ("Row");
        AddChild (row, "Image").AddComponent<Image> ();
        AddChild (row, "Panel");
        var icons = "ABXY".Select (c => new Sprite { name = c.ToString () }).ToList ();
        for (int n = 1; n <= 4; n++)
        {
            var player = new GameObject ("Player" + n);
            // The Rigidbody2D goes first because Player's Awake, sent on AddComponent, looks it
            // up.
            player.AddComponent<Rigidbody2D> ();
            player.AddComponent<Player> ().playerN = n;
            var ui = AddChild (house.gameObject, "Terminal" + n);
            ui.AddComponent<Animator> ();
            var terminal = player.GetComponent<Player> ().terminal = ui.AddComponent<TerminalUI> ();
            terminal.house = house;
            terminal.rowPrefab = row;
            terminal.allRows = new List<GameObject> ();
            terminal.contentObject = AddChild (ui, "Content");
            terminal.rowsCanvasGroup = ui.AddComponent<CanvasGroup> ();
            terminal.sequenceCanvasGroup = ui.AddComponent<CanvasGroup> ();
            terminal.sequenceInputField = ui.AddComponent<InputField> ();
            terminal.buttonIconsPrefabs = icons;
        }
    }

    private static void AddHackable (string name, params int[] sequence)
    {
        var hackable = new GameObject (name).AddComponent<BaseHackableObject> ();
        hackable.gameObject.AddComponent<SpriteRenderer> ().sprite = new Sprite { name = name };
        hackable.sequence = new HackSequence { sequence = sequence.ToList () };
        house.hackableObjects.Add (hackable);
    }

    private static GameObject AddChild (GameObject parent, string name)
    {
        var child = new GameObject (name);
        child.transform.parent = parent.transform;
        return child;
    }

    // Runs a frame and returns what it shows.
    public static string Frame (string line)
    {
        foreach (var pad in pads.Values)
        {
            // Controls reset each frame, so a held button must be typed on every line; the old
            // values feed the pressed and released tests.
            pad.NextFrame ();
        }
        // Words are health=N, +N or -N to attach or detach pad N, N:x=V or N:y=V for the stick,
        // and N:A or N:RB for a button.
        foreach (var word in line.Split (' ', StringSplitOptions.RemoveEmptyEntries))
        {
            var parts = word.Split (':', '=');
            if (parts[0] == "health")
            {
                house.health = float.Parse (parts[1]);
            }
            else if (word[0] == '+')
            {
                // int.Parse("+2") gives 2; the attach event makes GameManager create the pad's
                // PlayerController.
                InputManager.AttachDevice (pads[int.Parse (word)] = new InputDevice ());
            }
            else if (word[0] == '-')
            {
                // -int.Parse("-1") gives key 1; the detach event then destroys the pad's
                // controller.
                pads.Remove (-int.Parse (word), out var pad);
                InputManager.DetachDevice (pad);
            }
            else if (parts.Length > 2)
            {
                // A value splits into two non-negative directions: x=-0.5 sets LeftStickLeft to
                // 0.5 and LeftStickRight to 0. Any axis name but x counts as y.
                var value = float.Parse (parts[2]);
                var controls = pads[int.Parse (parts[0])].controls;
                controls[parts[1] == "x" ? InputControlType.LeftStickRight : InputControlType.LeftStickUp] = Math.Max (value, 0);
                controls[parts[1] == "x" ? InputControlType.LeftStickLeft : InputControlType.LeftStickDown] = Math.Max (-value, 0);
            }
            else
            {
                // A, B, X and Y become Action1 to Action4 by their place in ABXY.
                var button = parts[1] == "RB" ? "RightBumper" : "Action" + ("ABXY".IndexOf (parts[1]) + 1);
                pads[int.Parse (parts[0])].controls[Enum.Parse<InputControlType> (button)] = 1;
            }
        }
        Engine.Frame (0.1f);

        var gameManager = GameManager.Get ();
        // An example summary is "MainMenu Connected Connected Disconnected Disconnected bar=(500,
        // 40)".
        var shown = gameManager.gameState + " " + string.Join (" ", gameManager.player.Select (p => p.state)) + " bar=" + bar.sizeDelta;
        foreach (var pad in pads)
        {
            shown += " | pad" + pad.Key + " rumble=" + pad.Value.rumble;
            // The Unity bool test skips the details when the controller's player is missing or
            // destroyed.
            var player = UnityEngine.Object.FindObjectsOfType<PlayerController> ().First (c => c.Actions.Device == pad.Value).player;
            if (player)
            {
                var terminal = player.terminal;
                shown += " " + player.playerState + " v=" + player.GetComponent<Rigidbody2D> ().velocity + " State=" + terminal.anim.GetInteger ("State")
                    + " rows=" + string.Join (",", terminal.allRows.Select (ShowRow)) + " field=" + terminal.sequenceInputField.text;
            }
        }
        return shown;
    }

    private static string ShowRow (GameObject row)
    {
        // A row prints as its Image sprite name, a colon and its icon names, e.g. Fridge:XAY.
        var icons = row.transform.Find ("Panel").children.Select (icon => icon.GetComponent<Image> ().sprite.name);
        return row.transform.Find ("Image").GetComponent<Image> ().sprite.name + ":" + string.Concat (icons);
    }
}
