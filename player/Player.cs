// The start: the host's frame loop and typed input around the game's scripts. It opens the logo and
// reads one command a line from standard input; each runs at least one frame and prints what it
// changed in the scene.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Player
{
    /// <summary>
    /// Messages the scripts log between commands. Main points Host.Log here, and Logged empties the
    /// list after each command, so each report covers one command only.
    /// </summary>
    static readonly List<string> logged = new List<string>();

    /// <summary>
    /// PATH is a GameObject.Find path and may contain spaces. Commands that end in a point treat
    /// every word between the command and the last two numbers as the path.
    /// </summary>
    const string Usage = "click PATH, down PATH, drag PATH X Y, tap X Y, enter A B, exit A B, hit A B NX NY, velocity PATH X Y, wait SECONDS, show [PATH], quit";

    public static void Main()
    {
        // The log is redirected before Host.Start because loading scene 0 already wakes the logo's
        // scripts, and anything they log in Awake would otherwise go straight to the console
        // instead of into the first report.
        Host.Log = logged.Add;
        // Scenes must be registered first, since Host.Start loads build index 0 from Host.Scenes.
        Scenes.Register();
        Host.Start();
        Console.WriteLine("Level progress is kept in " + Application.persistentDataPath);
        Console.WriteLine("Commands: " + Usage);
        Console.Write(Show(""));
        string line;
        // The flag is checked before each read, so a quit stops the loop without waiting for
        // another line; end of input also stops it.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Run(line));
        }
    }

    /// <summary>
    /// Runs one typed line and returns what it printed.
    /// </summary>
    public static string Run(string line)
    {
        // RemoveEmptyEntries drops repeated spaces, so a blank or all-space line gives no words
        // and runs no frame.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return "";
        }
        // The snapshot and build index are taken before the command so Changes can compare against
        // them. A command that fails returns before the comparison and reports no changes.
        Dictionary<string, string> before = Describe();
        int scene = SceneManager.GetActiveScene().buildIndex;
        // Everything after the command word, rejoined with single spaces. It is the path for
        // click, down and show.
        string rest = string.Join(" ", words.Skip(1));
        try
        {
            switch (words[0])
            {
                case "click":
                    Host.Click(Find(rest));
                    break;
                case "down":
                    Host.PointerDown(Find(rest));
                    break;
                case "drag":
                    // Two frames. BeginDrag's frame delivers pointer down, begin drag and a drag
                    // to the point; EndDrag's frame lets go at that same point. For "drag
                    // GameScene/OneBox 120 40" the path is "GameScene/OneBox" and the point is
                    // (120, 40).
                    Host.BeginDrag(Find(PathBeforePoint(words)), Point(words, words.Length - 2));
                    Host.EndDrag();
                    break;
                case "tap":
                    Host.Tap(Point(words, 1));
                    break;
                case "enter":
                    // enter, exit and hit take single-word paths, so their objects' paths cannot
                    // contain spaces. A missing second word throws IndexOutOfRangeException, which
                    // the catch below reports.
                    Host.Enter(Find(words[1]), Find(words[2]));
                    break;
                case "exit":
                    Host.Exit(Find(words[1]), Find(words[2]));
                    break;
                case "hit":
                    Host.Hit(Find(words[1]), Find(words[2]), Point(words, 3));
                    break;
                case "velocity":
                    Rigidbody2D body = Find(PathBeforePoint(words)).GetComponent<Rigidbody2D>() ?? throw new ArgumentException("it has no body");
                    // The velocity is set directly, then one frame with no input runs so the
                    // scripts' Update sees it.
                    body.velocity = Point(words, words.Length - 2);
                    Host.Step();
                    break;
                case "wait":
                    // Invariant culture makes "0.5" parse the same under any locale. Host.Wait
                    // rounds to whole 0.02-second frames with at least one, so "wait 1" runs 50
                    // frames and "wait 0" runs one.
                    Host.Wait(float.Parse(words[1], CultureInfo.InvariantCulture));
                    break;
                case "show":
                    // show runs no frame. Messages already logged stay queued for the next
                    // command's report.
                    return Show(rest);
                case "quit":
                    Host.QuitRequested = true;
                    // No frame runs. Main's loop sees the flag and stops before the next read.
                    return "";
                default:
                    return "Unknown command \"" + words[0] + "\". Commands: " + Usage + "\n";
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            return "Can't do \"" + line + "\": " + e.Message + "\n";
        }
        // Logged messages print above the scene changes.
        return Logged() + Changes(before, scene);
    }

    /// <summary>
    /// What the scripts logged during the command, each message once with how often it came.
    /// </summary>
    static string Logged()
    {
        // GroupBy keeps first-appearance order. Three logs of one message followed by one log of
        // another print the first with " (3 times)" and then the second.
        string text = string.Concat(logged.GroupBy(message => message).Select(same => same.Key + (same.Count() > 1 ? " (" + same.Count() + " times)" : "") + "\n"));
        logged.Clear();
        return text;
    }

    static GameObject Find(string path)
    {
        // Turns a failed lookup into an ArgumentException, so Run reports it as "Can't do" instead
        // of acting on null.
        return GameObject.Find(path) ?? throw new ArgumentException("no active object " + path);
    }

    static string PathBeforePoint(string[] words)
    {
        // The last two words are the point, so the path is words 1 through Length-3. For "drag
        // Canvas/One Box 10 20" (5 words) it takes 2 words, giving "Canvas/One Box".
        return string.Join(" ", words.Skip(1).Take(words.Length - 3));
    }

    static Vector2 Point(string[] words, int index)
    {
        // Too few words makes index or index+1 run past the end. The resulting
        // IndexOutOfRangeException is caught in Run.
        return new Vector2(float.Parse(words[index], CultureInfo.InvariantCulture), float.Parse(words[index + 1], CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// The active scene's build index and its objects, or one object's subtree, one a line.
    /// </summary>
    static string Show(string path)
    {
        // With no path, every root is listed, inactive ones included; Describe marks those as
        // inactive.
        IEnumerable<Transform> tops = path == "" ? Host.roots : new[] { Find(path).transform };
        return "scene " + SceneManager.GetActiveScene().buildIndex + "\n" + string.Concat(tops.Select(top => Tree(top, "")));
    }

    static string Tree(Transform node, string indent)
    {
        // Each level down the hierarchy adds two spaces of indent.
        return indent + node.name + " " + Describe(node.gameObject) + "\n" + string.Concat(node.children.Select(child => Tree(child, indent + "  ")));
    }

    static Dictionary<string, string> Describe()
    {
        Dictionary<string, string> objects = new Dictionary<string, string>();
        foreach (GameObject obj in Host.roots.SelectMany(root => root.gameObject.SelfAndDescendants()))
        {
            string key = obj.name;
            // Builds the full path from the root, e.g. "UI/GameScene/BeginButton".
            for (Transform parent = obj.transform.parent; parent != null; parent = parent.parent)
            {
                key = parent.name + "/" + key;
            }
            string unique = key;
            // Objects sharing a path get " #2", " #3" in walk order, like the three LevelButton
            // siblings. Reordering same-named siblings therefore shows up as changes.
            for (int copy = 2; objects.ContainsKey(unique); copy++)
            {
                unique = key + " #" + copy;
            }
            objects[unique] = Describe(obj);
        }
        return objects;
    }

    /// <summary>
    /// What a person would see of one object: whether it shows, its text, sprite and colour, where
    /// it is, its last animation, sound, body and particles.
    /// </summary>
    static string Describe(GameObject obj)
    {
        List<string> parts = new List<string>();
        if (!obj.activeSelf)
        {
            parts.Add("inactive");
        }
        Text text = obj.GetComponent<Text>();
        if (text != null)
        {
            parts.Add("text=\"" + text.text + "\"");
        }
        Image image = obj.GetComponent<Image>();
        if (image != null)
        {
            parts.Add((image.sprite != null ? "sprite=" + image.sprite.name + " " : "") + "colour=" + image.color);
        }
        parts.Add("at " + obj.transform.position);
        // The angle around z is printed only when it is non-zero.
        if (obj.transform.eulerAngles.z != 0)
        {
            parts.Add("turned " + obj.transform.eulerAngles.z);
        }
        // Disabled scripts are listed by type name, e.g. "Sphere off".
        parts.AddRange(obj.components.OfType<MonoBehaviour>().Where(b => !b.enabled).Select(b => b.GetType().Name + " off"));
        Animator animator = obj.GetComponent<Animator>();
        if (animator != null && animator.triggers.Count > 0)
        {
            // The last trigger fired, with the count of triggers fired so far.
            parts.Add("anim=" + animator.triggers.Last() + " (" + animator.triggers.Count + ")");
        }
        AudioSource audio = obj.GetComponent<AudioSource>();
        if (audio != null)
        {
            parts.Add(audio.isPlaying ? "playing" : "silent");
        }
        Rigidbody2D body = obj.GetComponent<Rigidbody2D>();
        if (body != null)
        {
            parts.Add("body mass " + body.mass + " velocity " + body.velocity);
        }
        Collider2D collider = obj.GetComponent<Collider2D>();
        if (collider != null)
        {
            parts.Add(collider.isTrigger ? "trigger" : "solid");
        }
        ParticleSystem particles = obj.GetComponent<ParticleSystem>();
        if (particles != null)
        {
            // Alive particle count, the first particle's position, and whether emission is off.
            parts.Add(particles.alive.Length + " particles" + (particles.alive.Length > 0 ? " at " + particles.alive[0].position : "") + (particles.emissionEnabled ? "" : ", emission off"));
        }
        return string.Join(" ", parts);
    }

    static string Changes(Dictionary<string, string> before, int scene)
    {
        // After a scene load every object is new, so an object-by-object diff would say nothing
        // useful. The whole new scene is printed under "scene 1 -> 2", the Substring dropping
        // Show's own "scene " prefix.
        if (SceneManager.GetActiveScene().buildIndex != scene)
        {
            return "scene " + scene + " -> " + Show("").Substring("scene ".Length);
        }
        Dictionary<string, string> after = Describe();
        List<string> lines = new List<string>();
        // Removed paths ("-") come first, then added ("+") and changed ("~") ones in the order of
        // the new snapshot.
        lines.AddRange(before.Keys.Where(key => !after.ContainsKey(key)).Select(key => "- " + key));
        foreach (KeyValuePair<string, string> obj in after)
        {
            if (!before.TryGetValue(obj.Key, out string was))
            {
                lines.Add("+ " + obj.Key + " " + obj.Value);
            }
            else if (was != obj.Value)
            {
                lines.Add("~ " + obj.Key + " " + obj.Value);
            }
        }
        // An empty diff still prints one line, so every command produces output.
        return lines.Count == 0 ? "(nothing changed)\n" : string.Join("\n", lines) + "\n";
    }
}
