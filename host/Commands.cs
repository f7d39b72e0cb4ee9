/*
 * Turns one typed line into simulated player input and screen readouts for the game. Execute
 * splits the line into words, with double quotes grouping words, and Run dispatches on the first
 * word. The handlers reach the game through Engine and by raising EasyTouch gestures and
 * EventSystems pointer events directly. Every name lookup walks the active hierarchy afresh
 * through AllActive, so nothing is kept between commands. Output and errors collect in one
 * StringBuilder that Execute returns, and only a HostException is turned into a '! ' line.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The typed commands: what a player's fingers and eyes do. Objects are named by their name or by
    /// the end of their path ("topUI/textGold"), "#n" picking the n-th of several, or a button by its label;
    /// only active objects count.
    /// </summary>
    public static class Commands
    {
        /// <summary>
        /// Printed verbatim by the help command, which is itself not listed here; the lines should
        /// stay in step with the cases in Run.
        /// </summary>
        public const string Help =
            "wait <seconds> [real]              run frames (real: at the pace of the clock)\n" +
            "call <Class>.<Method>[@object] [args]  press what a button or event trigger would\n" +
            "press <object>                     click the Button on that object\n" +
            "tap <object> | tap <x> <y>         tap on an object, or at a world point\n" +
            "drag <object> <dx> <dy>            drag an object (screen pixels)\n" +
            "swipe <dx> <dy> [fingers]          swipe across the screen (screen pixels)\n" +
            "type <object> <text>               type into an InputField and submit\n" +
            "key <KeyCode>                      press a key (e.g. Return)\n" +
            "print [object]                     print the screen, or one object's part of it\n" +
            "pause | resume                     send the game to the background and back\n" +
            "quit                               quit (the game saves)\n";

        /// <summary>
        /// Returns what the command prints, or an empty string for a blank line or one whose first
        /// word starts with '#', so command files can hold comment lines. Any exception other than
        /// HostException, such as a FormatException from Convert, leaves Execute uncaught.
        /// </summary>
        public static string Execute(string line)
        {
            List<string> words = Split(line);
            if (words.Count == 0 || words[0].StartsWith("#"))
            {
                return "";
            }
            StringBuilder output = new StringBuilder();
            try
            {
                Run(words, output);
            }
            catch (HostException e)
            {
                output.AppendLine("! " + e.Message);
            }
            return output.ToString();
        }

        /// <summary>
        /// Dispatches on the exact, case-sensitive first word. Arg throws a HostException naming
        /// the command when a required word is missing, and Float rejects anything that is not an
        /// invariant-culture number.
        /// </summary>
        static void Run(List<string> words, StringBuilder output)
        {
            switch (words[0])
            {
                case "wait":
                    // 'wait 2 real' paces frames against a stopwatch, while plain 'wait 2' hands
                    // the whole span to Engine.Run. Only the exact word 'real' in third place
                    // picks the paced form.
                    if (words.Count > 2 && words[2] == "real")
                    {
                        WaitReal(Float(words[1]));
                    }
                    else
                    {
                        Engine.Run(Float(Arg(words, 1)));
                    }
                    break;
                case "call":
                    Call(words, output);
                    break;
                case "press":
                    Button button = Find(Arg(words, 1)).GetComponent<Button>();
                    if (button == null)
                    {
                        throw new HostException(words[1] + " has no button");
                    }
                    // The click is raised with null event data inside Engine.Do, as Call wraps its
                    // own invocation.
                    Engine.Do(() => button.OnPointerClick(null));
                    break;
                case "tap":
                    Tap(words);
                    break;
                case "drag":
                    GameObject dragged = Find(Arg(words, 1));
                    // The gesture sits at the object's current screen point, and its start is set
                    // back by the delta. Dragging an object at screen (100, 200) by '30 0' gives
                    // startPosition (70, 200), position (100, 200) and deltaPosition (30, 0). The
                    // same gesture object goes to all three EasyTouch events.
                    Gesture drag = NewGesture(dragged, ScreenPoint(dragged.transform.position), new Vector2(Float(Arg(words, 2)), Float(Arg(words, 3))), 1);
                    EasyTouch.RaiseDragStart(drag);
                    EasyTouch.RaiseDrag(drag);
                    EasyTouch.RaiseDragEnd(drag);
                    // The drag is then replayed through the begin, drag and end handlers on the
                    // object itself. Scripts listening either to EasyTouch or to EventSystems drag
                    // handlers therefore see it, and both kinds run on every drag.
                    PointerEventData pointer = new PointerEventData(null) { delta = drag.deltaPosition, position = drag.position };
                    ExecuteEvents.Execute(dragged, pointer, ExecuteEvents.beginDragHandler);
                    ExecuteEvents.Execute(dragged, pointer, ExecuteEvents.dragHandler);
                    ExecuteEvents.Execute(dragged, pointer, ExecuteEvents.endDragHandler);
                    break;
                case "swipe":
                    // The optional finger count is read as a float and truncated, so '2.7' means
                    // two fingers; without it, one finger swipes.
                    Swipe(new Vector2(Float(Arg(words, 1)), Float(Arg(words, 2))), words.Count > 3 ? (int)Float(words[3]) : 1);
                    break;
                case "type":
                    InputField field = Find(Arg(words, 1)).GetComponent<InputField>();
                    if (field == null)
                    {
                        throw new HostException(words[1] + " has no input field");
                    }
                    // Everything after the field name is rejoined with single spaces, so 'type
                    // name a   b' submits 'a b'. A quoted argument keeps its inner spacing because
                    // Split leaves it as one word.
                    string typed = string.Join(" ", words.Skip(2));
                    Engine.Do(() => field.SubmitText(typed));
                    break;
                case "key":
                    // Key names are parsed ignoring case, so 'return' and 'Return' both work. An
                    // unknown name makes Enum.Parse throw an ArgumentException, which Execute does
                    // not catch.
                    Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), Arg(words, 1), true));
                    break;
                case "print":
                    // Without a name the whole active scene is printed; any words after the name
                    // are ignored.
                    Print(words.Count > 1 ? words[1] : null, output);
                    break;
                case "pause":
                    Engine.Pause(true);
                    break;
                case "resume":
                    Engine.Pause(false);
                    break;
                case "quit":
                    Engine.Quit();
                    output.AppendLine("bye");
                    break;
                case "help":
                    output.Append(Help);
                    break;
                default:
                    throw new HostException("unknown command " + words[0] + " (help lists them)");
            }
        }

        /// <summary>Runs frames at the pace of the clock, for the timers that read the device's clock.</summary>
        static void WaitReal(float seconds)
        {
            // Frame i is due i * FrameStep seconds after the stopwatch started. After each frame
            // the loop sleeps off any lead, and when it is behind it runs frames back to back.
            // With a FrameStep of 0.02, 'wait 1 real' runs 50 frames over about a second, and
            // 'wait 0 real' still runs one frame. The loop ends early once the game has quit.
            System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
            for (int i = 1; i <= Math.Max(1, (int)Math.Round(seconds / Engine.FrameStep)) && !Engine.HasQuit; i++)
            {
                Engine.Frame();
                int ahead = (int)(i * Engine.FrameStep * 1000 - clock.ElapsedMilliseconds);
                if (ahead > 0)
                {
                    System.Threading.Thread.Sleep(ahead);
                }
            }
        }

        /// <summary>
        /// 'call BaseCamp.OnTapGoButton@3 x' splits at the first '@' into the target and the object
        /// name '3'. It then splits at the last '.' into the class 'BaseCamp' and the method
        /// 'OnTapGoButton', and the remaining words ('x') become the arguments.
        /// </summary>
        static void Call(List<string> words, StringBuilder output)
        {
            string target = Arg(words, 1);
            string objectName = null;
            int at = target.IndexOf('@');
            if (at >= 0)
            {
                objectName = target.Substring(at + 1);
                target = target.Substring(0, at);
            }
            int dot = target.LastIndexOf('.');
            // A dot at index 0, or no dot at all, leaves no class name, as in '.Run' or 'Run'.
            if (dot <= 0)
            {
                throw new HostException("call takes Class.Method");
            }
            string className = target.Substring(0, dot), methodName = target.Substring(dot + 1);
            string[] args = words.Skip(2).ToArray();
            // The first match in hierarchy order wins. The component's own type or one of its base
            // types must have the given short name, since IsA compares Type.Name, which holds no
            // namespace. A disabled Behaviour is passed over, and with '@name' the component's
            // object must match that name or path suffix.
            Component component = AllActive()
                .SelectMany(go => go.GetComponents<Component>())
                .Where(c => c != null && IsA(c.GetType(), className) && (!(c is Behaviour) || ((Behaviour)c).enabled))
                .FirstOrDefault(c => objectName == null || Matches(c.gameObject, objectName));
            if (component == null)
            {
                throw new HostException("no active " + className + (objectName != null ? " on " + objectName : ""));
            }
            // Only the handlers the game's own scripts declare: nothing static, nothing of the engine's.
            MethodInfo method = component.GetType()
                .GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && m.DeclaringType.Assembly == typeof(GameController).Assembly
                    && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
            // Null means no public instance method of that name declared in GameController's
            // assembly fits: its required parameters must all be covered by the words, and the
            // words must not outnumber its parameters. Among fitting overloads the first in
            // reflection order is taken.
            if (method == null)
            {
                throw new HostException(className + " has no public handler " + methodName + " taking " + args.Length + " argument(s)");
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                // Parameters beyond the given words take their declared default. Given words go
                // through Convert, so the word '3' reaching an int parameter becomes the int 3.
                values[i] = i < args.Length ? Convert(args[i], parameters[i].ParameterType) : parameters[i].DefaultValue;
            }
            object result = null;
            // The return value is captured through the closure, so it can be printed after
            // Engine.Do returns.
            Engine.Do(() => result = method.Invoke(component, values));
            // Only non-void methods print, as '= ' plus the value's string form; a null result
            // prints '= ' alone.
            if (method.ReturnType != typeof(void))
            {
                output.AppendLine("= " + result);
            }
        }

        /// <summary>
        /// Walks from the type up its base chain comparing short names, so asking for a base class
        /// such as BaseTeam finds a TeamA component. A null type gives false.
        /// </summary>
        static bool IsA(Type type, string name)
        {
            for (; type != null; type = type.BaseType)
            {
                if (type.Name == name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Maps one word to a parameter type. Enums ignore case, and bools take 'true' or 'false'
        /// in any case. A GameObject is looked up with Find, and a Component is that object's
        /// component of the parameter's type, or null if it has none. Everything else goes through
        /// ChangeType with the invariant culture, so '0.5' is a float on any locale, and a word
        /// that fails there throws a FormatException.
        /// </summary>
        static object Convert(string text, Type type)
        {
            if (type == typeof(string))
            {
                return text;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, text, true);
            }
            if (type == typeof(bool))
            {
                return bool.Parse(text);
            }
            if (typeof(GameObject).IsAssignableFrom(type))
            {
                return Find(text);
            }
            if (typeof(Component).IsAssignableFrom(type))
            {
                return Find(text).GetComponent(type);
            }
            return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
        }

        static void Tap(List<string> words)
        {
            GameObject picked;
            Vector2 screen;
            // The words are read as a world point only when two words follow the command and the
            // first parses as a number. Otherwise the first word names an object, so 'tap 5' looks
            // for an object called '5'.
            if (words.Count > 2 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float x))
            {
                Vector2 world = new Vector2(x, Float(words[2]));
                // The object at a world point is any 2D collider within 0.5 world units of it;
                // when there is none, the tap still fires with nothing picked.
                Collider2D hit = Physics2D.OverlapCircle(world, 0.5f);
                picked = hit != null ? hit.gameObject : null;
                screen = ScreenPoint(world);
            }
            else
            {
                picked = Find(Arg(words, 1));
                // For a UI object, its transform position is taken as an offset from the screen
                // centre: on an 800 by 600 screen, a RectTransform at (-100, 50) is tapped at
                // (300, 350). Other objects go through the main camera.
                screen = picked.transform is RectTransform
                    ? (Vector2)picked.transform.position + new Vector2(Engine.ScreenWidth / 2f, Engine.ScreenHeight / 2f)
                    : ScreenPoint(picked.transform.position);
            }
            // A tap is four EasyTouch events in press order, sharing one zero-delta, one-finger
            // gesture. No EventSystems event is sent, so a UI Button is clicked with press rather
            // than tap.
            Gesture tap = NewGesture(picked, screen, Vector2.zero, 1);
            EasyTouch.RaiseTouchStart(tap);
            EasyTouch.RaiseTouchDown(tap);
            EasyTouch.RaiseSimpleTap(tap);
            EasyTouch.RaiseTouchUp(tap);
        }

        static void Swipe(Vector2 delta, int fingers)
        {
            // Swipes always start at the screen centre with nothing picked. 'swipe 200 0' on an
            // 800 by 600 screen starts at (400, 300) and ends at (600, 300) with a swipeLength of
            // 200.
            Vector2 start = new Vector2(Engine.ScreenWidth / 2f, Engine.ScreenHeight / 2f);
            Gesture g = NewGesture(null, start, Vector2.zero, fingers);
            EasyTouch.RaiseTouchStart(g);
            EasyTouch.RaiseSwipeStart(g);
            // The start events carry a zero-delta gesture at the start point, and the remaining
            // events share a second gesture at the end point.
            g = NewGesture(null, start + delta, delta, fingers);
            EasyTouch.RaiseTouchDown(g);
            EasyTouch.RaiseSwipe(g);
            EasyTouch.RaiseSwipeEnd(g);
            EasyTouch.RaiseTouchUp(g);
        }

        static Gesture NewGesture(GameObject picked, Vector2 position, Vector2 delta, int fingers)
        {
            // The start position is the position minus the delta, and the swipe direction and
            // length come from the delta. isOverGui is true only for a picked object with a
            // RectTransform, so world taps and all swipes count as off the GUI.
            return new Gesture
            {
                pickedObject = picked,
                position = position,
                startPosition = position - delta,
                deltaPosition = delta,
                swipe = EasyTouch.DirectionOf(delta),
                swipeLength = delta.magnitude,
                swipeVector = delta,
                touchCount = fingers,
                isOverGui = picked != null && picked.transform is RectTransform,
            };
        }

        static Vector2 ScreenPoint(Vector3 world)
        {
            Camera camera = Camera.main;
            // Without a main camera, the world x and y are used unchanged as screen pixels; the z
            // from WorldToScreenPoint is always dropped.
            return camera != null ? (Vector2)camera.WorldToScreenPoint(world) : (Vector2)world;
        }

        // ---- finding objects ----

        static IEnumerable<GameObject> AllActive()
        {
            // Yields objects depth first, in parent-before-child order, starting from the roots in
            // Engine.RootObjects order. Find, Call and Print rely on this order for 'first' and
            // for '#n'.
            foreach (GameObject root in Engine.RootObjects)
            {
                foreach (GameObject go in Walk(root))
                {
                    yield return go;
                }
            }
        }

        static IEnumerable<GameObject> Walk(GameObject go)
        {
            // An inactive object hides its whole subtree, even children that are active
            // themselves; null entries are skipped.
            if (go == null || !go.activeSelf)
            {
                yield break;
            }
            yield return go;
            for (int i = 0; i < go.transform.childCount; i++)
            {
                foreach (GameObject child in Walk(go.transform.GetChild(i).gameObject))
                {
                    yield return child;
                }
            }
        }

        static string PathOf(GameObject go)
        {
            // Joins names from the root down with '/', for example 'Canvas/topUI/textGold'.
            string path = go.name;
            for (Transform t = go.transform.parent; t != null; t = t.parent)
            {
                path = t.name + "/" + path;
            }
            return path;
        }

        static bool Matches(GameObject go, string name)
        {
            // The leading '/' keeps suffixes on whole names. 'textGold' and 'topUI/textGold' both
            // match 'Canvas/topUI/textGold', but 'Gold' does not, and a root matches only by its
            // exact name.
            return go.name == name || PathOf(go).EndsWith("/" + name);
        }

        public static GameObject Find(string name)
        {
            // 'name#2' picks the second matching object in hierarchy order. The '#' must not be
            // the first character and the rest must be an integer; otherwise the whole text, '#'
            // included, is taken as a name.
            int hash = name.LastIndexOf('#'), nth;
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
            {
                return AllActive().Where(go => Matches(go, name.Substring(0, hash))).Skip(nth - 1).FirstOrDefault()
                    ?? throw new HostException("no active object " + name);
            }
            // When no object matches the name, the lookup falls back to a Button whose first Text,
            // on itself or a child, reads exactly that label. 'press OK' can therefore find a
            // button by what it shows.
            GameObject found = AllActive().FirstOrDefault(go => Matches(go, name))
                ?? AllActive().FirstOrDefault(go => go.GetComponent<Button>() != null && go.GetComponentInChildren<Text>() != null && go.GetComponentInChildren<Text>().text == name);
            if (found == null)
            {
                throw new HostException("no active object " + name);
            }
            return found;
        }

        // ---- printing the screen ----

        static void Print(string name, StringBuilder output)
        {
            // The header gives the active scene and Time.time to one decimal, for example '[scene
            // Base, 12.3 s]'.
            output.AppendLine("[scene " + Engine.ActiveScene.name + ", " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s]");
            // Without a name, the active roots are walked. With a name, every active object
            // matching it is walked as its own top. Each printed line is the object's full path
            // followed by what Shown found, and objects that show nothing are left out.
            IEnumerable<GameObject> tops = name == null ? Engine.RootObjects.Where(r => r != null && r.activeSelf) : AllActive().Where(go => Matches(go, name));
            foreach (GameObject top in tops)
            {
                foreach (GameObject go in Walk(top))
                {
                    string shown = Shown(go);
                    if (shown.Length > 0)
                    {
                        output.AppendLine(PathOf(go) + ":" + shown);
                    }
                }
            }
        }

        /// <summary>
        /// Builds one piece per enabled component, in component order, each starting with a space,
        /// so an empty result means there is nothing to show. An Image's fill is added to two
        /// decimals only when below 1, as in '[bar 0.25]'.
        /// </summary>
        static string Shown(GameObject go)
        {
            StringBuilder s = new StringBuilder();
            foreach (Component c in go.GetComponents<Component>())
            {
                // Only Behaviours carry this flag here; a SpriteRenderer is a Renderer and a
                // TextMesh a plain Component, so they are shown even when switched off.
                if (c is Behaviour && !((Behaviour)c).enabled)
                {
                    continue;
                }
                if (c is Text)
                {
                    s.Append(" \"" + Escape(((Text)c).text) + "\"");
                }
                else if (c is TMPro.TextMeshPro)
                {
                    s.Append(" \"" + Escape(((TMPro.TextMeshPro)c).text) + "\"");
                }
                else if (c is TextMesh)
                {
                    s.Append(" \"" + Escape(((TextMesh)c).text) + "\"");
                }
                else if (c is Image && ((Image)c).sprite != null)
                {
                    Image image = (Image)c;
                    s.Append(" [" + image.sprite.name + (image.fillAmount < 1f ? " " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : "") + "]");
                }
                else if (c is SpriteRenderer && ((SpriteRenderer)c).sprite != null)
                {
                    s.Append(" [" + ((SpriteRenderer)c).sprite.name + "]");
                }
                else if (c is Scrollbar)
                {
                    s.Append(" bar " + ((Scrollbar)c).size.ToString("0.00", CultureInfo.InvariantCulture));
                }
                else if (c is InputField)
                {
                    s.Append(" input \"" + Escape(((InputField)c).text) + "\"");
                }
                else if (c is Button)
                {
                    s.Append(((Button)c).interactable ? " (button)" : " (button, off)");
                }
            }
            return s.ToString();
        }

        static string Escape(string text)
        {
            // Keeps each printed object on one line. Null becomes empty, carriage returns are
            // dropped, and newlines become the two characters backslash and n.
            return (text ?? "").Replace("\r", "").Replace("\n", "\\n");
        }

        // ---- words ----

        static List<string> Split(string line)
        {
            // Splits on whitespace outside double quotes, and the quote characters themselves are
            // never kept. A quote toggles quoting and opens a word, so '""' gives an empty word
            // and 'a"b c"d' gives 'ab cd'. An unclosed quote runs to the end of the line.
            List<string> words = new List<string>();
            StringBuilder word = null;
            bool quoted = false;
            foreach (char ch in line.Trim())
            {
                if (ch == '"')
                {
                    quoted = !quoted;
                    word = word ?? new StringBuilder();
                }
                else if (char.IsWhiteSpace(ch) && !quoted)
                {
                    if (word != null)
                    {
                        words.Add(word.ToString());
                        word = null;
                    }
                }
                else
                {
                    (word = word ?? new StringBuilder()).Append(ch);
                }
            }
            if (word != null)
            {
                words.Add(word.ToString());
            }
            return words;
        }

        static string Arg(List<string> words, int i)
        {
            // Index 0 is the command word, so Arg(words, 1) is the first argument.
            if (i >= words.Count)
            {
                throw new HostException(words[0] + " needs more arguments (help lists them)");
            }
            return words[i];
        }

        static float Float(string text)
        {
            // Uses the invariant culture, so '0.5' and '1e3' are accepted but '0,5' is not.
            if (!float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out float value))
            {
                throw new HostException("not a number: " + text);
            }
            return value;
        }
    }

    /// <summary>
    /// Execute prints the message after '! ' and carries on.
    /// </summary>
    public class HostException : Exception
    {
        public HostException(string message) : base(message)
        {
        }
    }
}
