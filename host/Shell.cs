// The host's typed commands: each line is the player's touch, key or pointer, or a friend's move,
// and runs one frame after it (DESIGN section 6).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// Turns each typed line into simulated input or a simulated event on the running engine, then
/// usually advances one frame. Start registers the scene builders once and loads the named scene.
/// Run passes lines to Execute until input ends or a quit command comes. Execute parses each line
/// and hands it to Do, whose return value decides whether a frame follows. Button, Find, look and
/// list walk only active objects, depth first from the roots, and match by object name, so the
/// names set by the scene builders are the names that commands use.
/// </summary>
public static class Shell
{
    // A command whose argument is wrong: its message is printed and no frame runs.
    class Refusal : Exception
    {
        public Refusal(string message) : base(message) { }
    }

    /// <summary>
    /// Keeps the scene table from being filled again when Start runs more than once.
    /// </summary>
    static bool registered;

    public static void Start(string scene)
    {
        if (!registered)
        {
            registered = true;
            Engine.RegisterScene("LogoScene", ToolScenes.LogoScene);
            Engine.RegisterScene("ToolsScene", ToolScenes.ToolsScene);
            Engine.RegisterScene("SphereScene", ToolScenes.SphereScene);
            Engine.RegisterScene("LoadingScene", LoadingScene.Build);
            Engine.RegisterScene("EditorScene", LoadingScene.BuildEditor);
        }
        try
        {
            Engine.LoadScene(scene);
        }
        catch (ArgumentException e)
        {
            Console.WriteLine(e.Message);
            return;
        }
        // One frame runs right after loading, so the scene has had an update before the first
        // command.
        Engine.Step();
    }

    public static void Run(TextReader input)
    {
        string line;
        // The loop stops at end of input or when Execute returns false, which happens only for
        // quit.
        while ((line = input.ReadLine()) != null && Execute(line))
        {
        }
    }

    public static bool Execute(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # return true without running a frame.
        if (line.Length == 0 || line.StartsWith("#")) return true;
        // A null separator splits on any whitespace. For example, "tap   btnPlay" gives ["tap",
        // "btnPlay"], and rest is "btnPlay".
        var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        var command = words[0].ToLowerInvariant();
        if (command == "quit") return false;
        var rest = line.Substring(words[0].Length).Trim();
        bool step;
        try
        {
            step = Do(command, words, rest, line);
        }
        catch (Refusal e)
        {
            Console.WriteLine(e.Message);
            step = false;
        }
        catch (Exception e)
        {
            Engine.Report(e);
            step = true;
        }
        if (step) Engine.Step();
        return true;
    }

    // Runs one command; says whether a frame follows.
    static bool Do(string command, string[] words, string rest, string line)
    {
        switch (command)
        {
            // Down, up and click all happen before the single frame that follows.
            case "tap":
                var item = Button(rest);
                item.SimulateDown();
                item.SimulateUp();
                item.SimulateClick();
                return true;
            case "press":
                Button(rest).SimulateDown();
                return true;
            case "release":
                Button(rest).SimulateUp();
                return true;
            case "key":
                Input.PressKey(Key(rest));
                return true;
            case "mouse":
                Need(words, 3, "mouse X Y");
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                return true;
            case "aim":
                var target = Find(rest);
                if (Camera.main == null) throw new Refusal("No main camera");
                // The object's world position is projected through the main camera and the depth
                // is dropped, so the pointer lands over the object on screen.
                var point = Camera.main.WorldToScreenPoint(target.transform.position);
                Input.mousePosition = new Vector3(point.x, point.y, 0);
                return true;
            case "down":
                Input.SetMouseButton(MouseButton(words), true);
                return true;
            case "up":
                Input.SetMouseButton(MouseButton(words), false);
                return true;
            // The button is held down for one frame and released before the frame that Execute
            // then runs.
            case "click":
                var button = MouseButton(words);
                Input.SetMouseButton(button, true);
                Engine.Step();
                Input.SetMouseButton(button, false);
                return true;
            case "gui":
                Need(words, 2, "gui TEXT");
                GUILayout.QueueClick(rest);
                return true;
            case "type":
                Need(words, 3, "type LABEL TEXT");
                // The label is every word between the command and the last word, and the text is
                // the last word alone. For example, "type Player name Bob" gives the label "Player
                // name" and the text "Bob".
                GUILayout.QueueText(string.Join(" ", words, 1, words.Length - 2), words[words.Length - 1]);
                return true;
            case "wait":
                Need(words, 2, "wait SECONDS");
                var seconds = Number(words[1]);
                if (seconds < 0) throw new Refusal("Not a duration: " + words[1]);
                // The frame count is seconds divided by the frame time, rounded. With a frame time
                // of 0.02, "wait 1" runs 50 frames and "wait 0" runs none. The command returns
                // false because it has already stepped.
                for (int i = (int)Math.Round(seconds / Time.FrameTime); i > 0; i--) Engine.Step();
                return false;
            case "look":
                Look();
                return true;
            case "list":
                List(ComponentType(rest));
                return true;
            case "offline":
                Application.internetReachability = NetworkReachability.NotReachable;
                return true;
            case "online":
                Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
                return true;
            case "friend":
                Need(words, 3, "friend NAME SCORE");
                int score;
                // The score is the last word, and the name is every word between, so names may
                // contain spaces.
                if (!int.TryParse(words[words.Length - 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out score))
                    throw new Refusal("Not a score: " + words[words.Length - 1]);
                FB.AddFriend(string.Join(" ", words, 1, words.Length - 2), score);
                return true;
            case "gift":
                Need(words, 2, "gift NAME");
                FB.ReceiveGift(rest);
                return true;
            case "ask":
                Need(words, 2, "ask NAME");
                FB.ReceiveAsk(rest);
                return true;
            case "collide":
                Need(words, 3, "collide A B");
                var a = Find(words[1]);
                // Sends the message to A with a Collision2D built around B. Only A's handlers are
                // called.
                a.SendMessage("OnCollisionEnter2D", new Collision2D(Find(words[2])));
                return true;
            default:
                Console.WriteLine("Unknown command: " + line);
                return false;
        }
    }

    static void Look()
    {
        var objects = Active();
        foreach (var go in objects)
        {
            var text = go.GetComponent<tk2dTextMesh>();
            // Prints every active text mesh with its full path. Newlines are escaped, so each
            // entry stays on one line.
            if (text != null) Console.WriteLine(Path(go.transform) + ": " + (text.text ?? "").Replace("\n", "\\n"));
        }
        // TrimEnd removes the trailing space, so with no tappable buttons the line reads
        // "buttons:".
        Console.WriteLine(("buttons: " + string.Join(", ", objects.Where(go => Tappable(go) != null).Select(go => go.name))).TrimEnd());
        if (GUILayout.Drawn.Count > 0) Console.WriteLine("gui: " + string.Join(", ", GUILayout.Drawn));
    }

    static void List(Type type)
    {
        // Prints the world position and local scale of each active object that has the component.
        foreach (var go in Active())
        {
            if (go.GetComponent(type) == null) continue;
            Console.WriteLine(Path(go.transform) + " " + Show(go.transform.position) + " scale " + Show(go.transform.localScale));
        }
    }

    // Active objects, depth first from each scene root.
    static List<GameObject> Active()
    {
        var list = new List<GameObject>();
        foreach (var go in Engine.GameObjects)
        {
            // Only roots start a walk, and children are reached through them.
            if (go.transform.parent == null) Collect(go.transform, list);
        }
        return list;
    }

    static void Collect(Transform t, List<GameObject> list)
    {
        // An inactive object ends the walk there, so its whole subtree is skipped even if its
        // children are set active themselves.
        if (!t.gameObject.activeInHierarchy) return;
        list.Add(t.gameObject);
        foreach (Transform child in t) Collect(child, list);
    }

    static string Path(Transform t)
    {
        // For example, UI/MainMenuPanel/btnPlay.
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    static string Show(Vector3 v)
    {
        return "(" + Show(v.x) + ", " + Show(v.y) + ", " + Show(v.z) + ")";
    }

    static string Show(float f)
    {
        // Values that round to zero print as 0.0, so a small negative such as -0.04 shows without
        // a sign.
        return (Math.Round(f, 1) == 0 ? 0 : f).ToString("0.0", CultureInfo.InvariantCulture);
    }

    static tk2dUIItem Tappable(GameObject go)
    {
        var item = go.GetComponent<tk2dUIItem>();
        var box = go.GetComponent<BoxCollider>();
        // A button counts only when its item is active and enabled and an enabled BoxCollider sits
        // on the same object.
        return item != null && item.isActiveAndEnabled && box != null && box.enabled ? item : null;
    }

    static tk2dUIItem Button(string name)
    {
        // If several tappable buttons share a name, the first one in depth-first order wins.
        var item = Active().Select(Tappable).FirstOrDefault(i => i != null && i.name == name);
        if (item == null) throw new Refusal("No button " + name);
        return item;
    }

    static GameObject Find(string name)
    {
        var go = Active().FirstOrDefault(g => g.name == name);
        if (go == null) throw new Refusal("No object " + name);
        return go;
    }

    static Type ComponentType(string name)
    {
        // The engine assembly is searched first, then the game's. The first type with that simple
        // name that is a Component is used.
        foreach (var assembly in new[] { typeof(GameObject).Assembly, typeof(LogoSceneLoader).Assembly })
        {
            var type = assembly.GetTypes().FirstOrDefault(t => t.Name == name && typeof(Component).IsAssignableFrom(t));
            if (type != null) return type;
        }
        throw new Refusal("No component type " + name);
    }

    static KeyCode Key(string name)
    {
        KeyCode key;
        // Enum.TryParse also accepts numeric strings. Requiring a leading letter keeps a word such
        // as "5" from being taken as a key.
        if (name.Length == 0 || !char.IsLetter(name[0]) || !Enum.TryParse(name, true, out key))
            throw new Refusal("No key " + name);
        return key;
    }

    static int MouseButton(string[] words)
    {
        if (words.Length < 2) return 0;
        // With no argument the button is 0. Only "0" or "1" are accepted, and the character is
        // turned into its digit.
        if (words[1] == "0" || words[1] == "1") return words[1][0] - '0';
        throw new Refusal("No mouse button " + words[1]);
    }

    static float Number(string word)
    {
        float value;
        // Parsing uses the invariant culture, so a dot is always the decimal mark.
        if (!float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value)) throw new Refusal("Not a number: " + word);
        return value;
    }

    static void Need(string[] words, int count, string usage)
    {
        // The count includes the command word itself, so 3 means the command and two arguments.
        if (words.Length < count) throw new Refusal("Usage: " + usage);
    }
}
