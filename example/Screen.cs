// The engine's part for this game: builds each screen in code (the scenes are not written),
// starts its scripts, runs the host's commands on it and prints what shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only a screen's name and its button-to-panel map. The objects themselves live in
/// GameObject.All, and Open clears that list first, so at any time only one screen's objects exist.
/// </summary>
public class Screen
{
    public readonly string Name;
    /// <summary>A button on a panel is pressed only while that panel's object is active.</summary>
    readonly Dictionary<string, string> panels;

    Screen(string name, Dictionary<string, string> panels)
    {
        Name = name;
        this.panels = panels;
    }

    /// <summary>Destroys the old screen's objects, builds NAME ("Home" opens the vehicle screen) and sends Awake, then Start.</summary>
    public static Screen Open(string name)
    {
        // ToArray copies the list first, because Destroy removes objects, and their children, from
        // GameObject.All while the loop runs.
        foreach (GameObject old in GameObject.All.ToArray())
            UnityEngine.Object.Destroy(old);
        // Any name but "Levels" builds the vehicle screen, so "Home", "Vehicles" or a misspelt
        // name all give it.
        Screen screen = name == "Levels" ? BuildLevels() : BuildVehicles();
        // Every active object gets Awake before any gets Start. Each pass takes a new copy of the
        // list, so an object a script makes during Awake misses Awake but still gets Start.
        foreach (string message in new[] { "Awake", "Start" })
            foreach (GameObject o in GameObject.All.ToArray())
                if (o.activeInHierarchy)
                    o.SendMessage(message);
        return screen;
    }

    /// <summary>Any object of the screen by name, shown or not.</summary>
    public GameObject this[string name] => GameObject.All.FirstOrDefault(o => o.name == name);

    /// <summary>One command: NAME (a button), touch NAME, wait SECONDS or reset. Returns what to report, or null.</summary>
    public string Run(string command)
    {
        // A count of 2 keeps everything after the first space as one word, so "touch Coin1" gives
        // "touch" and "Coin1". A bare "touch" or "wait" has no second word, and reading words[1]
        // then throws.
        string[] words = command.Split(' ', 2);
        if (words[0] == "touch")
            return Touch(words[1]);
        if (words[0] == "wait")
            Time.Advance(double.Parse(words[1], CultureInfo.InvariantCulture));
        else if (words[0] == "reset")
            new GameObject("History").AddComponent<DeleHistory>().gameObject.SendMessage("Start");
        else if (panels.TryGetValue(words[0], out string panel) && !this[panel].activeInHierarchy)
            return words[0] + ": not on screen";
        else if (!GameObject.All.ToArray().Where(o => o.activeInHierarchy).Aggregate(false, (found, o) => o.SendMessage(words[0]) | found))
            return words[0] + ": no such button";
        return null;
    }

    /// <summary>
    /// Imitates a trigger hit. Both objects must be found active and carry an enabled Collider. The
    /// car gets OnTriggerEnter with the other's collider first, then the other gets the car's.
    /// </summary>
    string Touch(string name)
    {
        GameObject player = GameObject.Find("Player"), other = GameObject.Find(name);
        Collider mine = player?.GetComponent<Collider>(), theirs = other?.GetComponent<Collider>();
        if (mine == null || theirs == null || !mine.enabled || !theirs.enabled)
            return "touch " + name + ": nothing met";
        player.SendMessage("OnTriggerEnter", theirs);
        other.SendMessage("OnTriggerEnter", mine);
        return null;
    }

    /// <summary>Runs one frame (Update), then opens the screen a LoadLevel asked for; returns the screen showing.</summary>
    public Screen Frame()
    {
        // A fresh copy of the list, so objects made during Update don't get Update until the next
        // frame.
        foreach (GameObject o in GameObject.All.ToArray())
            if (o.activeInHierarchy)
                o.SendMessage("Update");
        // LoadLevel only stores a name. Taking it and clearing it here means a request made by a
        // button in Run, or during this Update, opens its screen exactly once.
        string next = Application.levelToLoad;
        Application.levelToLoad = null;
        return next == null ? this : Open(next);
    }

    public override string ToString()
    {
        // The first line is the screen name, marked while the banner flag is set. Then comes one
        // line for each active object, in creation order.
        var lines = new List<string> { "== " + Name + (ADManager.Instance.bannerShown ? " (banner shown)" : "") };
        foreach (GameObject o in GameObject.All.Where(o => o.activeInHierarchy))
        {
            string line = o.name;
            // Text is a Behaviour and so is MonoBehaviour, so both arms must come before the
            // Behaviour arm. Otherwise a Text would print as "Text:on", and every script would
            // print its type.
            foreach (Component c in o.GetComponents<Component>())
                line += c switch
                {
                    Text text => " \"" + text.text + "\"",
                    MonoBehaviour => "",
                    Behaviour b => " " + b.GetType().Name + (b.enabled ? ":on" : ":off"),
                    Rigidbody body => body.isKinematic ? " kinematic" : "",
                    _ => "",
                };
            // Nothing is printed for an object left at the origin, since default is (0, 0, 0).
            if (o.transform.position != default)
                line += " at " + o.transform.position + " " + o.transform.rotation;
            lines.Add(line);
        }
        return string.Join(Environment.NewLine, lines);
    }

    /// <summary>
    /// The new object is already in GameObject.All. Its tag and active state are set before any
    /// script can see it.
    /// </summary>
    static GameObject Make(string name, bool active = true, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.SetActive(active);
        return o;
    }

    /// <summary>Gives every unset object or component field of the script an object of the field's name.</summary>
    static void Fill(MonoBehaviour script)
    {
        // GetFields without flags gives only public fields, and only null ones are filled, so a
        // field set by hand before Fill keeps its object. For example, a Text field named Runs
        // gets a new active object "Runs", and the field holds that object's Text.
        foreach (FieldInfo field in script.GetType().GetFields())
            if (field.GetValue(script) == null && (field.FieldType == typeof(GameObject) || field.FieldType.IsSubclassOf(typeof(Component))))
            {
                GameObject o = Make(field.Name);
                field.SetValue(script, field.FieldType == typeof(GameObject) ? o : o.AddComponent(field.FieldType));
            }
    }

    static Screen BuildVehicles()
    {
        // All the objects the car-choice script names are made here, empty and active. Its own
        // Awake and Start then decide which show.
        Fill(Make("CarController").AddComponent<CarController>());
        return new Screen("Vehicles", new Dictionary<string, string> { ["btnNext"] = "btnNextPlay", ["btnBuy"] = "btnBuyVehicle" });
    }

    static Screen BuildLevels()
    {
        GamePlay play = Make("GamePlay").AddComponent<GamePlay>();
        // Forty levels and six cars start hidden. Level index i gets position (10 * i, 1, 0), so
        // index 1 gives (10, 1, 0), as a test checks.
        play.Levels = Enumerable.Range(1, 40).Select(i => Make("Level" + i, false)).ToArray();
        play.PlayerPosition = Enumerable.Range(0, 40).Select(i => new Vector3(10 * i, 1, 0)).ToArray();
        play.PlayerRotation = Enumerable.Range(0, 40).Select(i => new Quaternion(0, 90 * i, 0, 1)).ToArray();
        play.Cars = Enumerable.Range(1, 6).Select(i => Make("Car" + i, false)).ToArray();
        // The selected car is renamed and tagged Player and given a body and a collider, which
        // Touch and the track scripts look for. The other five keep their Car names and stay
        // hidden.
        GameObject car = play.Cars[CarController.CarSelected];
        car.name = car.tag = "Player";
        car.SetActive(true);
        car.AddComponent<Rigidbody>();
        car.AddComponent<BoxCollider>();
        Fill(car.AddComponent<Collectable>());
        Fill(car.AddComponent<GateScript>());
        LevelComplete complete = car.AddComponent<LevelComplete>();
        // Player and Ccc are set before Fill so that Fill leaves them alone. The camera object
        // carries the RCC_Camera behaviour.
        complete.Player = car;
        complete.Ccc = Make("Camera");
        complete.Ccc.AddComponent<RCC_Camera>();
        Fill(complete);
        car.AddComponent<DeathZone>();
        Fill(play);
        // The panels are hidden only after every Fill has made them, so they show only when a
        // script opens them.
        foreach (GameObject panel in new[] { play.PPanel, complete.LcPanel, complete.ReviewPanel, complete.ComingSoonLevel })
            panel.SetActive(false);
        Make("Vfx");
        Make("VfxStarsThin");
        foreach (string coin in new[] { "Coin1", "Coin2" })
        {
            // Each coin's effect is a hidden child of the coin, so it is destroyed with the coin
            // and shows only when switched on.
            Track(coin, "Coin").AddComponent<MeshRenderer>();
            Make(coin + "Effect", false).transform.SetParent(GameObject.Find(coin).transform);
        }
        Track("GateTrigger", "Gate");
        Track("Finish", "Complete");
        Track("DeathZone", "DeathZone");
        DestroyObj crate = Track("Crate", "Untagged").AddComponent<DestroyObj>();
        // The crate is placed off the origin so that its pose prints. CrateBroken is parked at y =
        // -100 and is kept as DVersion.
        crate.transform.position = new Vector3(5, 0, 40);
        crate.transform.rotation = Quaternion.Euler(0, 30, 0);
        crate.DVersion = Make("CrateBroken");
        crate.DVersion.transform.position = new Vector3(0, -100, 0);
        // For example, btnNext and btnHome answer only while LcPanel shows.
        return new Screen("Levels", new Dictionary<string, string>
        {
            ["btnResume"] = "PPanel", ["btnNext"] = "LcPanel", ["btnHome"] = "LcPanel", ["btnLater"] = "ReviewPanel",
            ["btnYesREview"] = "ReviewPanel", ["btnClsoeCominSoonPanel"] = "ComingSoonLevel",
        });
    }

    /// <summary>A tagged object of the track that the car can meet.</summary>
    static GameObject Track(string name, string tag)
    {
        // Active, tagged and with an enabled BoxCollider, so Touch accepts it.
        GameObject o = Make(name, true, tag);
        o.AddComponent<BoxCollider>();
        return o;
    }
}
