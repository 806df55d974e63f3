// The start: the Unity player's part. Registers the game's scenes, loads the boot scene and runs
// frames, taking one command a line from standard input as a person's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    /// <summary>
    /// The shared state across commands is EventSystem.pointerTarget. The touch, drag, release and
    /// click commands set it, and Run clears it once the command's frame has stepped, so a target
    /// lasts for exactly one frame.
    /// </summary>
    public static class Player
    {
        /// <summary>
        /// Runs Start once, then feeds each input line to Run until standard input ends or Run
        /// returns false. Engine.Quit runs in both cases, and the exit code is always 0.
        /// </summary>
        public static int Main()
        {
            // Invariant culture makes parsing and printing use "." as the decimal point whatever
            // the machine's locale is. The default covers threads started later; CurrentCulture
            // covers this one.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Run(line)) break;
            }
            Engine.Quit();
            return 0;
        }

        /// <summary>Registers the scenes, loads the boot scene and runs until the first scene after it.</summary>
        public static void Start()
        {
            // Scenes must be registered before LoadSceneNow can find the boot scene by name.
            Scenes.SceneRegistry.RegisterAll();
            Engine.LoadSceneNow(Scenes.BootScene.Name);
            // Steps frames while the boot scene is still active, stopping at the first frame on
            // which another scene has become active. It gives up after 10 frames even if the boot
            // scene never leaves.
            for (int i = 0; i < 10 && SceneManager.GetActiveScene().name == Scenes.BootScene.Name; i++) Engine.Step();
            // One more frame after the switch, or after the tenth try, before any command runs.
            Engine.Step();
        }

        /// <summary>Runs one command and one frame; false once the player quits.</summary>
        public static bool Run(string line)
        {
            // A blank line or a "#" line returns before any frame is stepped, so it costs no time.
            line = line.Trim();
            if (line.Length == 0 || line.StartsWith("#")) return true;
            // Only the first space splits the line. For example, "click Canvas/Play" gives cmd
            // "click" and rest "Canvas/Play". A bare "wait" leaves rest "", so float.Parse throws
            // and the catch below prints the error.
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            Engine.RunStarts();
            try
            {
                switch (cmd)
                {
                    // Returns before the frame step below, so quitting advances no frame.
                    case "quit": return false;
                    case "show": Show(); break;
                    case "scene": Console.WriteLine(SceneManager.GetActiveScene().name); break;
                    case "wait": Engine.Run(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                    case "click": Click(rest); break;
                    case "slide": Slide(rest); break;
                    case "type": TypeText(rest); break;
                    // Void methods and sets return NoResult and print nothing. Every other result,
                    // null included, prints as "= " plus Format's text.
                    case "call": var result = Call(rest); if (result != NoResult) Console.WriteLine("= " + Format(result)); break;
                    case "touch": Input.Press(Point(rest)); EventSystem.pointerTarget = Blocker(null); break;
                    case "drag": Input.Drag(Point(rest)); EventSystem.pointerTarget = Blocker(null); break;
                    case "release": Input.Release(); EventSystem.pointerTarget = Blocker(null); break;
                    // Key names match case-insensitively. An unknown name throws, and the catch
                    // reports it.
                    case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest, true)); break;
                    default: Console.WriteLine($"unknown command '{cmd}'"); break;
                }
            }
            catch (Exception e)
            {
                // Members invoked by reflection wrap their own exceptions in
                // TargetInvocationException, so the inner message is the one that explains the
                // failure.
                Console.WriteLine("error: " + (e is TargetInvocationException t ? t.InnerException?.Message : e.Message));
            }
            // The frame runs even when the command failed, so every command other than quit
            // advances exactly one frame.
            Engine.Step();
            EventSystem.pointerTarget = null;
            return !Engine.QuitRequested;
        }

        /// <summary>
        /// Takes "x y" with any run of spaces between the numbers. With fewer than two numbers, the
        /// indexing throws and Run reports it.
        /// </summary>
        static Vector2 Point(string s)
        {
            var p = s.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return new Vector2(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
        }

        // ---------------- show ----------------
        public static string Path(Transform t) => t.parent == null ? t.name : Path(t.parent) + "/" + t.name;

        /// <summary>The visible UI, one line per active object with a Text, Button, filled Image, Slider, Toggle or InputField.</summary>
        public static void Show()
        {
            foreach (var line in ShowLines()) Console.WriteLine(line);
        }

        /// <summary>
        /// Depth-first, parent before children, over each root Engine.Roots yields, in that order.
        /// </summary>
        public static List<string> ShowLines()
        {
            var lines = new List<string>();
            foreach (var root in Engine.Roots()) Walk(root.transform, lines);
            return lines;
        }

        static void Walk(Transform t, List<string> lines)
        {
            var go = t.gameObject;
            // An inactive object ends the walk of its branch, since all its children are inactive
            // in the hierarchy too.
            if (!go.activeInHierarchy) return;
            var parts = new List<string>();
            var text = go.GetComponent<Text>();
            // Escaping newlines keeps each object on a single output line.
            if (text != null && text.enabled) parts.Add("\"" + text.text.Replace("\n", "\\n") + "\"");
            var input = go.GetComponent<InputField>();
            if (input != null) parts.Add("input \"" + input.text + "\"");
            var button = go.GetComponent<Button>();
            if (button != null && button.enabled) parts.Add(button.interactable ? "[button]" : "[button, not interactable]");
            var image = go.GetComponent<Image>();
            // Only Filled-type images report a fill. For example, 0.5 prints as "fill 0.50".
            if (image != null && image.enabled && image.type == Image.Type.Filled) parts.Add("fill " + image.fillAmount.ToString("0.00", CultureInfo.InvariantCulture));
            var slider = go.GetComponent<Slider>();
            // "0.##" drops trailing zeros: 3 prints "3", 0.5 prints "0.5" and 0.333 prints "0.33".
            if (slider != null) parts.Add("slider " + slider.value.ToString("0.##", CultureInfo.InvariantCulture));
            var toggle = go.GetComponent<Toggle>();
            if (toggle != null) parts.Add(toggle.isOn ? "[on]" : "[off]");
            // Gives, for example, Canvas/Menu/Play: "Play" [button]. Objects with nothing to
            // report add no line, but their children are still walked.
            if (parts.Count > 0) lines.Add(Path(t) + ": " + string.Join(" ", parts));
            foreach (Transform c in t) Walk(c, lines);
        }

        // ---------------- click / type ----------------
        /// <summary>Finds an active object by its hierarchy path (or by name).</summary>
        public static GameObject Find(string path)
        {
            // GameObject.Find sees only active objects. The loop below retries under each root by
            // path, then checks that the object found is active in the hierarchy.
            var go = GameObject.Find(path);
            if (go == null)
            {
                foreach (var root in Engine.Roots())
                {
                    if (!path.StartsWith(root.name + "/") && path != root.name) continue;
                    // A path equal to a root's name means the root itself. Otherwise
                    // "Canvas/Menu/Play" under root "Canvas" is looked up as "Menu/Play" beneath
                    // it.
                    var t = path == root.name ? root.transform : root.transform.Find(path.Substring(root.name.Length + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
            }
            // Throws ArgumentException, which Run prints as an error line.
            if (go == null) throw new ArgumentException($"no active object '{path}'");
            return go;
        }

        /// <summary>
        /// A person's tap on the active Button at the path: the pointer goes down on it for the
        /// frame, and the button is pressed unless the event system is off or a full-screen UI
        /// overlay drawn above it catches the tap.
        /// </summary>
        public static void Click(string path)
        {
            // `click gui:TEXT`: the immediate-mode GUI button with that text (OnGUI's GUI.Button).
            if (path.StartsWith("gui:")) { GUI.Click(path.Substring(4)); return; }
            // Reach returns null, after printing the reason, when the tap is refused, so Press is
            // skipped.
            Reach<Button>(path)?.Press();
        }

        /// <summary>A finger moves the active Slider at the path to the value and lets it go (its EventTrigger's PointerUp).</summary>
        public static void Slide(string rest)
        {
            // The last space splits the line, so the path may contain spaces. For example,
            // "Canvas/Volume 0.75" gives 0.75. With no space, sp is -1, Substring throws and Run
            // reports it.
            int sp = rest.LastIndexOf(' ');
            var slider = Reach<Slider>(rest.Substring(0, sp));
            if (slider == null) return;
            // Assigning Slider.value clamps the number to the slider's range and fires
            // onValueChanged.
            slider.value = float.Parse(rest.Substring(sp + 1), CultureInfo.InvariantCulture);
            // A slider without an EventTrigger gets only the value change.
            foreach (var entry in slider.GetComponent<EventTrigger>()?.triggers ?? new List<EventTrigger.Entry>())
            {
                // Each PointerUp entry gets fresh event data for the current event system.
                if (entry.eventID == EventTriggerType.PointerUp) entry.callback.Invoke(new PointerEventData(EventSystem.current));
            }
        }

        /// <summary>
        /// The pointer goes down on the active T at the path for the frame; the T, or null (saying why)
        /// when it is not interactable, the event system is off or an overlay above it catches the touch.
        /// </summary>
        static T Reach<T>(string path) where T : Selectable
        {
            // Find and the component check throw when the path or the component is missing. Every
            // other refusal prints its reason and returns null.
            var go = Find(path);
            var target = go.GetComponent<T>();
            if (target == null) throw new ArgumentException($"'{path}' has no {typeof(T).Name}");
            // Set before pressing so that the frame's pointer lands on this object. It remains set
            // even when a check below refuses, until Run clears it.
            EventSystem.pointerTarget = go;
            var cam = Camera.main;
            // Presses at the object's screen position through the main camera, or at (0,0) without
            // one, and releases at once.
            Input.Press(cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : Vector2.zero);
            Input.Release();
            if (!target.IsInteractable()) { Console.WriteLine($"'{path}' is not interactable"); return null; }
            if (EventSystem.current != null && !EventSystem.current.enabled) { Console.WriteLine("input is off"); return null; }
            var blocker = Blocker(go);
            if (blocker != null) { Console.WriteLine($"'{path}' is covered by '{Path(blocker.transform)}'"); return null; }
            return target;
        }

        /// <summary>An active full-screen raycast target drawn after the object (above it; with no object, anywhere), if any.</summary>
        static GameObject Blocker(GameObject target)
        {
            // With no target, every graphic counts. With one, only graphics met after it in root
            // order and depth-first child order count.
            bool after = target == null;
            foreach (var root in Engine.Roots())
                foreach (var g in root.GetComponentsInChildren<Graphic>())
                {
                    // The target itself is never its own blocker.
                    if (g.gameObject == target) { after = true; continue; }
                    if (!after || !g.enabled || !g.raycastTarget) continue;
                    var rt = g.rectTransform;
                    // Full-screen here means anchors stretched exactly from 0,0 to 1,1; offsets
                    // are not checked.
                    if (rt.anchorMin != Vector2.zero || rt.anchorMax != Vector2.one) continue;
                    // Ancestors and descendants are skipped, for example a stretched panel that
                    // contains the button. IsChildOf is also true for the object itself.
                    if (target != null && (target.transform.IsChildOf(g.transform) || g.transform.IsChildOf(target.transform))) continue;
                    return g.gameObject;
                }
            return null;
        }

        public static void TypeText(string rest)
        {
            // The first space ends the path, so the path has no spaces but the text may. "type
            // Canvas/Name" with no text types "".
            int sp = rest.IndexOf(' ');
            string path = sp < 0 ? rest : rest.Substring(0, sp);
            string text = sp < 0 ? "" : rest.Substring(sp + 1);
            var field = Find(path).GetComponent<InputField>();
            if (field == null) throw new ArgumentException($"'{path}' has no InputField");
            field.EndEdit(text);
        }

        // ---------------- call ----------------
        /// <summary>What Call returns for a void method or a set.</summary>
        public static readonly object NoResult = new object();
        /// <summary>
        /// Searched in this order, so a scene-assembly type shadows an engine type with the same
        /// name.
        /// </summary>
        static readonly Assembly[] assemblies = { typeof(Scenes.SceneRegistry).Assembly, typeof(Engine).Assembly };

        /// <summary>
        /// Tries the exact full name first, then the first type GetTypes yields whose short or full
        /// name matches. Throws when neither assembly has one.
        /// </summary>
        public static Type FindType(string name)
        {
            foreach (var a in assemblies)
            {
                var t = a.GetType(name) ?? a.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
                if (t != null) return t;
            }
            throw new ArgumentException($"no type '{name}'");
        }

        /// <summary>Invokes Type.Method with the arguments (or reads a property), as an inspector-wired button does.</summary>
        public static object Call(string rest)
        {
            // Split honours double quotes. The first word is Type.Member and the remaining words
            // are arguments.
            var words = Split(rest);
            string target = words[0];
            var args = words.Skip(1).ToArray();
            // The last dot separates type from member: "Game.Shop.Open" gives type "Game.Shop" and
            // member "Open". With no dot, dot is -1 and Substring throws.
            int dot = target.LastIndexOf('.');
            var type = FindType(target.Substring(0, dot));
            string member = target.Substring(dot + 1);
            // FlattenHierarchy adds inherited public static members to the lookups.
            const BindingFlags all = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static | BindingFlags.FlattenHierarchy;
            // It is a read when there are no arguments and no method of that name. Reads pass the
            // purchase check, so paid records can be looked at but not set.
            bool reads = args.Length == 0 && type.GetMethods(all).All(m => m.Name != member);
            if (!reads && OnThePurchasePath(type, member))
            {
                Console.WriteLine($"call refuses {type.Name}.{member}: it is on the purchase path, which only the billing service's answer may pass");
                return NoResult;
            }
            object instance = null;
            // The member is static if some static overload takes at least as many parameters as
            // there are arguments. Failing that, it is static when the property getter or the
            // field is static, and false if neither exists.
            bool staticMember = type.GetMethods(all).Any(m => m.Name == member && m.IsStatic && m.GetParameters().Length >= args.Length)
                || (type.GetProperty(member, all)?.GetMethod?.IsStatic ?? type.GetField(member, all)?.IsStatic ?? false);
            // Only plain, concrete, non-Unity classes are constructed. Unity objects are found in
            // the scene further down.
            if (!staticMember && !typeof(UnityEngine.Object).IsAssignableFrom(type) && !type.IsAbstract)
            {
                // A plain class: its constructor takes the first arguments, the member the rest.
                var ctor = type.GetConstructors().Where(c => c.GetParameters().Length <= args.Length)
                    .OrderByDescending(c => c.GetParameters().Length).FirstOrDefault();
                // The constructor with the most parameters that the arguments can fill runs. For
                // example, with ctor(int) and Add(int,int), "call Calc.Add 2 3 4" constructs with
                // 2 and adds 3 and 4. A parameterless constructor is never invoked here.
                if (ctor != null && ctor.GetParameters().Length > 0)
                {
                    var ps = ctor.GetParameters();
                    instance = ctor.Invoke(ps.Select((p, i) => Convert(args[i], p.ParameterType)).ToArray());
                    args = args.Skip(ps.Length).ToArray();
                }
            }
            // Picks the non-generic overload with the fewest parameters that takes all the
            // remaining arguments, where every extra parameter is optional. With Foo(int) and
            // Foo(int, int b = 1), one argument picks Foo(int).
            var method = type.GetMethods(all).Where(m => m.Name == member && m.GetParameters().Length >= args.Length
                    && m.GetParameters().Skip(args.Length).All(p => p.IsOptional) && !m.IsGenericMethodDefinition)
                .OrderBy(m => m.GetParameters().Length).FirstOrDefault();
            // Recomputed because the constructor may have consumed arguments.
            bool isStatic = method != null ? method.IsStatic : (type.GetProperty(member, all)?.GetMethod?.IsStatic ?? type.GetField(member, all)?.IsStatic ?? false);
            if (!isStatic && instance == null)
            {
                // Instance members without a constructed object use an existing scene object of
                // that type.
                instance = UnityEngine.Object.FindObjectOfType(type);
                if (instance == null) throw new ArgumentException($"no active {type.Name}");
            }
            if (method != null)
            {
                var ps = method.GetParameters();
                // Missing trailing arguments take their declared defaults.
                var values = ps.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
                var r = method.Invoke(instance, values);
                return method.ReturnType == typeof(void) ? NoResult : r;
            }
            var prop = type.GetProperty(member, all);
            if (prop != null)
            {
                // Exactly one argument sets the member; any other count reads it.
                if (args.Length == 1) { prop.SetValue(instance, Convert(args[0], prop.PropertyType)); return NoResult; }
                return prop.GetValue(instance);
            }
            var field = type.GetField(member, all);
            if (field != null)
            {
                if (args.Length == 1) { field.SetValue(instance, Convert(args[0], field.FieldType)); return NoResult; }
                return field.GetValue(instance);
            }
            throw new ArgumentException($"no member {type.Name}.{member}");
        }

        /// <summary>The classes that ask the billing service or grant what it pays, and the saved values a paid purchase records.</summary>
        static readonly string[] purchaseClasses = { "IAPController", "IAPManager", "IAPUnit", "StarterPack", "StarterPackBuySucces", "GemUiIAPHandler" };
        /// <summary>
        /// Names of ClientDataCache members, checked only when the type is ClientDataCache itself.
        /// </summary>
        static readonly string[] paidRecords = { "BuyIAPMax", "CheckRemoveAds", "CheckRemoveIronAds", "CheckBuyStarterPack", "CheckButtonStarterPack", "CheckButtonSupperStarterPack", "CheckButtonMiniStarterPack" };

        /// <summary>
        /// Matches on the short class name, so a listed name is refused in any namespace.
        /// </summary>
        static bool OnThePurchasePath(Type type, string member) =>
            purchaseClasses.Contains(type.Name) || type.Namespace == "EasyMobile" || (type.Namespace ?? "").StartsWith("UnityEngine.Purchasing")
            || (type == typeof(ClientDataCache) && paidRecords.Contains(member));

        /// <summary>
        /// Spaces separate words. A double quote starts a word that runs to the next quote, or to
        /// the end if there is none. For example, Shop.Say "hi there" 3 splits into Shop.Say, hi
        /// there and 3. There is no escape character.
        /// </summary>
        static string[] Split(string s)
        {
            var list = new List<string>();
            int i = 0;
            while (i < s.Length)
            {
                if (s[i] == ' ') { i++; continue; }
                if (s[i] == '"')
                {
                    int end = s.IndexOf('"', i + 1);
                    if (end < 0) end = s.Length;
                    list.Add(s.Substring(i + 1, end - i - 1));
                    i = end + 1;
                }
                else
                {
                    int end = s.IndexOf(' ', i);
                    if (end < 0) end = s.Length;
                    list.Add(s.Substring(i, end - i));
                    i = end;
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Strings pass through unchanged, and enum names match case-insensitively. Unity object
        /// types are resolved as a path through Find, giving the GameObject itself or its
        /// component, or null when the component is absent.
        /// </summary>
        static object Convert(string value, Type type)
        {
            if (type == typeof(string)) return value;
            if (type.IsEnum) return Enum.Parse(type, value, true);
            if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            {
                var go = Find(value);
                return type == typeof(GameObject) ? go : (object)go.GetComponent(type);
            }
            // Everything else converts with invariant culture, so "1.5" becomes float 1.5.
            return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The string case comes before IEnumerable, so text is not split into characters.
        /// Collections print recursively, for example "[1, 2]".
        /// </summary>
        static string Format(object o)
        {
            switch (o)
            {
                case null: return "null";
                case string s: return s;
                case float f: return f.ToString(CultureInfo.InvariantCulture);
                case System.Collections.IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
                default: return o.ToString();
            }
        }
    }
}
