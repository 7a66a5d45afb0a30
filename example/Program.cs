// Example host: does Unity's part for the scripts in src/. It lays out the scenes of the build settings
// (0 menu, 1 shop, 2 race), runs frames of 1/60 s and passes on typed clicks, swipes and contacts.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Length of one frame in seconds. "wait" turns seconds into a frame count with it, so 0.2 s
    /// becomes Math.Round(0.2 × 60) = 12 frames.
    /// </summary>
    public const float Frame = 1f / 60;

    public static void Main()
    {
        // Float parsing of typed commands and the "0.##" output both follow the current culture,
        // so fixing it makes "0.2" parse and print with a point on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Open();
        Print();
        string line;
        // Reads commands until input ends. After a good command the whole state is printed again.
        // After a bad one only the message is printed.
        while ((line = Console.ReadLine()) != null)
        {
            var error = Run(line);
            if (error != null) Console.WriteLine(error);
            else Print();
        }
    }

    /// <summary>Registers the scenes of the build settings, loads the menu and runs its first frame.</summary>
    public static void Open()
    {
        // Each entry builds one scene by build index. LoadScene empties Engine.objects before
        // calling it, so objects never carry over between scenes.
        SceneManager.scenes[0] = () =>
        {
            Add("Play", 0, 1, 0).AddComponent<Button>().gameObject.AddComponent<PlayBtn>();
            Add("Shop", 0, -1, 0).AddComponent<Button>().gameObject.AddComponent<ShopBtn>();
        };
        SceneManager.scenes[1] = () =>
        {
            Add("Showcase", 0, 0, 0).AddComponent<Animator>().gameObject.AddComponent<AnimCtrl>();
            Add("Play", 0, -1, 0).AddComponent<Button>().gameObject.AddComponent<PlayBtn>();
        };
        SceneManager.scenes[2] = () =>
        {
            Add("Obstacles", 0, 0, 0).AddComponent<BirthObstacle>();
            var player = Runner("Player", 0, "Player");
            player.AddComponent<PlayerController>();
            // The camera and CameraCheck are children of the player with local offsets. The stub's
            // position is parent position plus localPosition, so both follow the player as it
            // moves.
            Add("Main Camera", 0, 5, -8, player.transform, "MainCamera").AddComponent<Camera>();
            Add("CameraCheck", 0, 1, 0, player.transform).AddComponent<Collider>().gameObject.AddComponent<CameraController>();
            Rival(1, -10, o => o.AddComponent<AIController1>(), o => o.AddComponent<AICheck1>());
            Rival(2, -5, o => o.AddComponent<AIController2>(), o => o.AddComponent<AICheck2>());
            Rival(3, 5, o => o.AddComponent<AIController3>(), o => o.AddComponent<AICheck3>());
            Rival(4, 10, o => o.AddComponent<AIController4>(), o => o.AddComponent<AICheck4>());
            // The finish trigger sits at z = 170, and Runner starts every runner at z = -160, so a
            // race covers 330 units.
            Add("OverLine", 0, 0, 170, tag: "OverLine").AddComponent<Collider>();
        };
        SceneManager.LoadScene(0);
        // This first frame runs Start and Update of the menu scripts that Awake already prepared
        // when they were added.
        Engine.Step(Frame);
    }

    /// <summary>
    /// SetParent comes before the localPosition write, so x, y, z are local to the parent when one
    /// is given and world coordinates otherwise.
    /// </summary>
    static GameObject Add(string name, float x, float y, float z, Transform parent = null, string tag = "Untagged")
    {
        var o = new GameObject(name) { tag = tag };
        if (parent != null) o.transform.SetParent(parent);
        o.transform.localPosition = new Vector3(x, y, z);
        return o;
    }

    static GameObject Runner(string name, float x, string tag)
    {
        var runner = Add(name, x, 0, -160, tag: tag);
        runner.AddComponent<Animator>();
        var body = runner.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0, 1, 0);
        body.height = 2;
        return runner;
    }

    static void Rival(int n, float x, Action<GameObject> controller, Action<GameObject> check)
    {
        var rival = Runner("AI" + n, x, "AI");
        controller(rival);
        // Each rival gets its own probe 1 up and 3 ahead of it, so "AI2/AICheck" picks that
        // rival's probe while a bare "AICheck" finds the first one.
        var probe = Add("AICheck", 0, 1, 3, rival.transform);
        probe.AddComponent<Collider>();
        check(probe);
    }

    /// <summary>Finds an object by name, a child's as PARENT/CHILD; the first one where several share it.</summary>
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        // Only the first and last path segments are compared. "Player/CameraCheck" matches an
        // object named CameraCheck whose parent is named Player.
        return Engine.objects.FirstOrDefault(o => o.name == names[^1] && (names.Length == 1 || o.transform.parent?.name == names[0]));
    }

    /// <summary>Runs one typed command; returns a message where it can't, else null.</summary>
    public static string Run(string line)
    {
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        float a = 0, b = 0;
        // True when the second word is a number and, if there is a third word, that one is too.
        // Otherwise a and b may stay 0; the cases that use them check it first.
        bool numbers = w.Length > 1 && float.TryParse(w[1], out a) && (w.Length < 3 || float.TryParse(w[2], out b));
        switch (w.FirstOrDefault())
        {
            case "click" when w.Length == 2:
                var button = Find(w[1])?.GetComponent<Button>();
                if (button == null) return "no button named " + w[1];
                button.onClick.Invoke();
                // The frame after the click runs Start on the scripts of a scene that the click
                // may have just loaded.
                Engine.Step(Frame);
                return null;
            case "swipe" when w.Length == 3 && numbers:
                // Two frames, Began at (0, 0) then Ended at (a, b), so the swipe's delta is
                // exactly (a, b). The touches are then cleared without a frame, so later frames
                // see no finger.
                Touch(TouchPhase.Began, 0, 0);
                Touch(TouchPhase.Ended, a, b);
                Input.touches = new Touch[0];
                return null;
            case "hit" when w.Length == 3:
                var target = Find(w[1]);
                var other = Find(w[2])?.GetComponent<Collider>();
                if (target == null) return "nothing named " + w[1];
                if (other == null) return "no collider named " + w[2];
                // Delivers the contact at once, with no frame run. Effects that need time show
                // only after a later "wait".
                target.SendMessage("OnTriggerEnter", other);
                return null;
            case "wait" when w.Length == 2 && numbers:
                // For example, "wait 0.95" runs 57 frames. A zero or negative time runs none.
                for (int i = 0; i < Math.Round(a / Frame); i++) Engine.Step(Frame);
                return null;
            default:
                return "can't read: " + line;
        }
    }

    static void Touch(TouchPhase phase, float x, float y)
    {
        Input.touches = new[] { new Touch { phase = phase, position = new Vector2(x, y) } };
        Engine.Step(Frame);
    }

    static void Print()
    {
        // Lists only objects with a script or a camera, by PARENT/NAME, with the world position
        // and the Animator's last order.
        foreach (var o in Engine.objects.Where(o => o.GetComponent<MonoBehaviour>() != null || o.GetComponent<Camera>() != null))
        {
            var p = o.transform.position;
            var name = o.transform.parent == null ? o.name : o.transform.parent.name + "/" + o.name;
            Console.WriteLine($"{name} ({p.x:0.##}, {p.y:0.##}, {p.z:0.##}) {o.GetComponent<Animator>()?.told}");
        }
        // Counts obstacles by the "(Clone)" suffix that Instantiate gives every copy.
        Console.WriteLine("obstacles laid: " + Engine.objects.Count(o => o.name.EndsWith("(Clone)")));
    }
}
