/*
 * Runs the game from text commands. Start rewinds the engine and every writable static field of
 * the game's assembly to its captured value, registers scenes and art, and loads Boot and then the
 * requested scene. Execute splits a command line and finds active objects by name. It performs the
 * action through Act, so an exception from game code is logged rather than ending the session, and
 * then runs two frames. Show prints the loaded scenes and the visible texts, buttons, images and
 * player.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The engine's part of running the game: a fresh start of the scripts, the persistent
    /// objects, the scene builders, the frames, and the player's clicks, taps and keys.
    /// </summary>
    public sealed class Host
    {
        /// <summary>
        /// Captured once, when Host's statics are initialized and before any Start. It covers every
        /// static field of every type in GlobalObject's assembly except consts and readonly fields.
        /// Start writes these values back, so each new game sees the statics it would see on a
        /// first start.
        /// </summary>
        static readonly Dictionary<FieldInfo, object> initialStatics = typeof(GlobalObject).Assembly.GetTypes()
            .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            .Where(f => !f.IsLiteral && !f.IsInitOnly)
            .ToDictionary(f => f, f => f.GetValue(null));

        public RuntimePlatform Platform = Application.platform;
        public string DataPath;

        public bool Quit => Engine.QuitRequested;

        /// <summary>Settings from the environment: GAME_PLATFORM and GAME_DATA_PATH.</summary>
        public static Host FromEnvironment()
        {
            var host = new Host { DataPath = Environment.GetEnvironmentVariable("GAME_DATA_PATH") };
            var platform = Environment.GetEnvironmentVariable("GAME_PLATFORM");
            // Parsing ignores case; a name that is not a RuntimePlatform member throws
            // ArgumentException, which nothing here catches.
            if (!string.IsNullOrEmpty(platform)) host.Platform = Enum.Parse<RuntimePlatform>(platform, true);
            return host;
        }

        /// <summary>Starts the game as the engine opens it: the scripts' statics as compiled, then the scene.</summary>
        public void Start(string scene)
        {
            Engine.Reset();
            foreach (var pair in initialStatics) pair.Key.SetValue(null, pair.Value);
            Application.platform = Platform;
            // An unset or empty GAME_DATA_PATH leaves persistentDataPath null.
            Application.persistentDataPath = string.IsNullOrEmpty(DataPath) ? null : DataPath;
            Scenes.Register();
            Art.Register();
            // Boot is loaded first. A null scene stops there; Program passes Title when no scene
            // is given.
            SceneManager.LoadScene("Boot");
            if (scene != null) SceneManager.LoadScene(scene);
            Frames();
        }

        /// <summary>Runs one command as the player gives it; returns what it prints.</summary>
        public string Execute(string line)
        {
            // Empty entries are dropped, so "click   Play" gives the two words click and Play, and
            // a blank line returns no output.
            var words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            // A missing argument throws ArgumentException with a message such as "slider: missing
            // argument", which the catch below returns as the output.
            string Arg(int i) => words.Length > i ? words[i] : throw new ArgumentException(words[0] + ": missing argument");
            // Invariant culture makes "0.5" parse as a half whatever the machine's locale; "abc"
            // throws FormatException, which is returned as output.
            float Number(int i) => float.Parse(Arg(i), CultureInfo.InvariantCulture);
            try
            {
                switch (words[0])
                {
                    case "click":
                        var button = Find<Button>(Arg(1));
                        if (button == null) return "no active button " + words[1];
                        if (!button.interactable || !button.enabled) return words[1] + " is not interactable";
                        Act(() => button.onClick.Invoke());
                        break;
                    case "tap": Input.Tap(); break;
                    case "key": Input.Press(Enum.Parse<KeyCode>(Arg(1), true)); break;
                    case "wait": Engine.Run(Number(1)); return "";
                    case "slider":
                        var slider = Find<Slider>(Arg(1));
                        if (slider == null) return "no active slider " + words[1];
                        Act(() => slider.value = Number(2));
                        break;
                    // Drag, send and show return their own result, and drag and send run frames
                    // themselves on success.
                    case "drag": return Drag(Arg(1), Number(2));
                    case "send": return Send(Arg(1), Arg(2), words.Skip(3).ToArray());
                    case "show": return Show();
                    case "quit": Application.Quit(); return "";
                    default: return "unknown command " + words[0];
                }
            }
            catch (Exception e) when (e is ArgumentException || e is FormatException || e is InvalidCastException)
            {
                return e.Message;
            }
            // Reached after a successful click, tap, key or slider, so their effects and any scene
            // they load start before the next command.
            Frames();
            return "";
        }

        /// <summary>The frame the action happens in, and one more so that a scene it loads has started.</summary>
        static void Frames()
        {
            Engine.RunFrame();
            Engine.RunFrame();
        }

        static void Act(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static IEnumerable<GameObject> Active(string name)
        {
            // A trailing "#n" with n above zero picks the nth match, so "ListButton0#2" skips the
            // first ListButton0. "#0", "#x" or a leading '#' leave the name whole.
            int hash = name.LastIndexOf('#'), nth = 1;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out var n) && n > 0)
            {
                nth = n;
                name = name.Substring(0, hash);
            }
            return Engine.Objects().Where(g => g.activeInHierarchy && Engine.NameMatches(g, name)).Skip(nth - 1);
        }

        static T Find<T>(string name) where T : Component =>
            Active(name).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

        /// <summary>A drag that starts on the named object (a button or a part of one), over the scroll view whose content holds it.</summary>
        string Drag(string name, float pixels)
        {
            var start = Active(name).FirstOrDefault();
            if (start == null) return "no active object " + name;
            // Picks the first active ScrollRect whose content is the start object or one of its
            // ancestors.
            var scroll = Engine.Objects().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<ScrollRect>())
                .FirstOrDefault(s => s != null && s.content && IsUnder(start.transform, s.content));
            if (scroll == null) return name + " is not in a scroll view";
            var data = new PointerEventData { pointerPressRaycast = new RaycastResult { gameObject = start } };
            Act(() => scroll.OnBeginDrag(data));
            // Only the end event carries a position, (pixels, 0), so the number given is the
            // horizontal offset of the release point.
            data.position = new Vector2(pixels, 0);
            Act(() => scroll.OnEndDrag(data));
            Frames();
            return "";
        }

        static bool IsUnder(Transform t, Transform ancestor)
        {
            for (; t != null; t = t.parent) if (t == ancestor) return true;
            return false;
        }

        /// <summary>Calls a public instance method of the object's scripts, as animation events and SendMessage do.</summary>
        string Send(string name, string method, string[] arguments)
        {
            var target = Active(name).FirstOrDefault();
            if (target == null) return "no active object " + name;
            int count = 0;
            foreach (var script in target.GetComponents<MonoBehaviour>())
            {
                // On each script, takes the first public instance method with this name and as
                // many parameters as arguments given; scripts without one are skipped.
                var m = script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(x => x.Name == method && x.GetParameters().Length == arguments.Length);
                if (m == null) continue;
                // Each string is converted to its parameter's type with invariant culture: "3"
                // becomes 3 for an int parameter, and "1.5" becomes 1.5 for a float.
                var args = m.GetParameters().Select((p, i) => Convert.ChangeType(arguments[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
                Act(() =>
                {
                    try { m.Invoke(script, args); }
                    catch (TargetInvocationException e) { throw e.InnerException; }
                });
                // Counted even if the call threw, since Act logs and swallows the exception.
                count++;
            }
            if (count == 0) return name + " has no public instance method " + method;
            Frames();
            return "";
        }

        /// <summary>The loaded scenes, every active text, button and image, and the player on a stage.</summary>
        public string Show()
        {
            var s = new StringBuilder();
            s.AppendLine("scenes: " + string.Join(", ", Engine.LoadedScenes));
            var seen = new Dictionary<string, int>();
            foreach (var g in Engine.Objects().Where(g => g.activeInHierarchy).ToList())
            {
                var path = Engine.PathOf(g);
                // Active objects sharing a path get "#2", "#3" and so on in the order they are
                // listed; the first keeps the bare path.
                seen[path] = seen.TryGetValue(path, out var k) ? k + 1 : 1;
                if (seen[path] > 1) path += "#" + seen[path];
                foreach (var c in g.GetComponents<Component>())
                {
                    switch (c)
                    {
                        case Player p:
                            s.AppendLine("player " + p.transform.position + " " + p.getStatus());
                            break;
                        case Text t when t.enabled:
                            // Newlines become " | " so each text stays on one output line.
                            s.AppendLine("text " + path + ": " + t.text.Replace("\n", " | "));
                            break;
                        case Button b:
                            s.AppendLine("button " + path + ": " + (b.interactable && b.enabled ? "interactable" : "not interactable") + " " + b.colors.normalColor);
                            break;
                        case Image i when i.enabled:
                            s.AppendLine("image " + path + ": " + (i.sprite ? i.sprite.name : "none"));
                            break;
                    }
                }
            }
            return s.ToString();
        }
    }
}
