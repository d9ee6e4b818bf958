// The start: a console host that loads the main menu, runs the frame loop and plays the game from typed commands.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Host
{
    /// <summary>A command the host cannot follow; only its message is printed.</summary>
    class Refusal : Exception { public Refusal(string message) : base(message) { } }

    /// <summary>
    /// Returns 2 with the usage line on an unknown option, a missing value or a --seed that is not
    /// an integer; returns 0 once input ends.
    /// </summary>
    public static int Main(string[] args)
    {
        string prefs = null;
        int? seed = null;
        for (int i = 0; i < args.Length; i++)
        {
            // ++i skips the value just read, so --prefs p.txt --seed 7 sets prefs to p.txt, then
            // seed to 7.
            if (args[i] == "--prefs" && i + 1 < args.Length) prefs = args[++i];
            else if (args[i] == "--seed" && i + 1 < args.Length && int.TryParse(args[i + 1], NumberStyles.Integer, CultureInfo.InvariantCulture, out int s)) { seed = s; i++; }
            else { Console.Error.WriteLine("usage: example [--prefs FILE] [--seed N]"); return 2; }
        }
        Start(prefs, seed);
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
        // Runs only after ReadLine returns null at end of input, so prefs are written once, after
        // all commands.
        PlayerPrefs.Save();
        return 0;
    }

    /// <summary>Starts the program afresh on the main menu: new objects, the prefs file, the random seed.</summary>
    public static void Start(string prefsPath = null, int? seed = null)
    {
        Engine.Reset();
        if (prefsPath != null) PlayerPrefs.Path = prefsPath;
        // Seeding before the menu loads makes random draws while loading follow the seed.
        if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
        Scenes.Register();
        Engine.LoadScene("MainMenu");
        Engine.Frame();
    }

    /// <summary>Executes one command line.</summary>
    public static void Run(string line)
    {
        // A null separator splits on any whitespace and empty entries are dropped, so "  wait   2
        // " gives the two words wait and 2.
        string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with #, such as #note, are skipped.
        if (w.Length == 0 || w[0].StartsWith("#")) return;
        // A Refusal prints only its message; other exceptions go through Report, so a bad line
        // never ends the read loop in Main.
        try
        {
            switch (w[0])
            {
                case "click": Click(w); break;
                case "open": case "close": OpenClose(w); break;
                case "drag": Drag(w); break;
                case "key":
                    // Escape is accepted in any letter case.
                    if (w.Length != 2 || !w[1].Equals("escape", StringComparison.OrdinalIgnoreCase)) throw new Refusal("usage: key escape");
                    Input.PressKey(KeyCode.Escape);
                    Engine.Frame();
                    break;
                case "wait":
                    if (w.Length != 2) throw new Refusal("usage: wait seconds");
                    float t = Number(w[1]);
                    if (t < 0) throw new Refusal("bad number: " + w[1]);
                    Engine.RunFor(t);
                    break;
                case "show": Show(); break;
                default: throw new Refusal("unknown command: " + w[0]);
            }
        }
        catch (Refusal r) { Console.WriteLine(r.Message); }
        catch (Exception e) { Report(e); }
    }

    /// <summary>
    /// Unwraps one TargetInvocationException so reflected calls report their own exception;
    /// newlines become spaces to keep each error on one line.
    /// </summary>
    static void Report(Exception e)
    {
        if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
        Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message.Replace('\n', ' '));
    }

    static float Number(string s)
    {
        // The invariant culture parses 0.5 with a dot on any locale; NumberStyles.Float also
        // accepts forms like -1e3.
        if (!float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out float f)) throw new Refusal("bad number: " + s);
        return f;
    }

    // click Component.Method [number]
    static void Click(string[] w)
    {
        // The last dot splits UIControl.Play into type UIControl and method Play; dot <= 0 refuses
        // a word with no dot or a leading one.
        int dot = w.Length > 1 ? w[1].LastIndexOf('.') : -1;
        if (w.Length < 2 || w.Length > 3 || dot <= 0) throw new Refusal("usage: click Component.Method [number]");
        string typeName = w[1].Substring(0, dot), methodName = w[1].Substring(dot + 1);
        object[] args = null;
        if (w.Length == 3)
        {
            if (!int.TryParse(w[2], NumberStyles.Integer, CultureInfo.InvariantCulture, out int n)) throw new Refusal("bad number: " + w[2]);
            args = new object[] { n };
        }
        // Only the short type name is matched; the first live component of that type wins.
        Component target = Engine.Live<Component>().FirstOrDefault(c => c.GetType().Name == typeName);
        if ((object)target == null) throw new Refusal("no active component " + typeName);
        // Takes the first public instance method of that name with no parameters, or with exactly
        // one int when a number was typed; an overload taking a float is never chosen.
        MethodInfo method = target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == (args == null ? 0 : 1)
                && (args == null || m.GetParameters()[0].ParameterType == typeof(int)));
        if (method == null) throw new Refusal(typeName + " has no public method " + methodName + (args == null ? "()" : "(int)"));
        try { method.Invoke(target, args); }
        catch (TargetInvocationException e) { Report(e); }
        Engine.Frame();
    }

    // open Name / close Name
    static void OpenClose(string[] w)
    {
        if (w.Length < 2) throw new Refusal("usage: " + w[0] + " Name");
        // The remaining words are rejoined with single spaces, so open Shop Panel looks for an
        // object named Shop Panel.
        string name = string.Join(" ", w.Skip(1));
        GameObject go = Engine.FindAny(name);
        if ((object)go == null) throw new Refusal("no object named " + name);
        go.SetActive(w[0] == "open");
        Engine.Frame();
    }

    // drag x1 y1 x2 y2: down for a frame, 10 frames of moving, one held, then lifted
    static void Drag(string[] w)
    {
        if (w.Length != 5) throw new Refusal("usage: drag x1 y1 x2 y2");
        Vector2 a = new Vector2(Number(w[1]), Number(w[2])), b = new Vector2(Number(w[3]), Number(w[4]));
        GameObject panel = null;
        // Only in multiplayer is a panel chosen: the first active one whose half-open rectangle
        // holds the start point; otherwise Send does nothing and only the mouse state moves.
        if (GameUIControl.isMultiplayer)
        {
            foreach (var kv in Scenes.DragPanels)
            {
                var r = kv.Value;
                if (kv.Key != null && kv.Key.activeInHierarchy && a.x >= r.x0 && a.x < r.x1 && a.y >= r.y0 && a.y < r.y1) { panel = kv.Key; break; }
            }
        }
        Input.SetMouse(true, a);
        Send<IBeginDragHandler>(panel, h => h.OnBeginDrag(new PointerEventData(null) { position = a }));
        Engine.Frame();
        for (int i = 1; i <= 10; i++)
        {
            // Step i covers i tenths of the way: from (0,0) to (100,50) it visits (10,5), (20,10)
            // and so on, ending exactly on (100,50).
            Vector2 p = a + (b - a) * (i / 10f);
            Input.SetMouse(true, p);
            Send<IDragHandler>(panel, h => h.OnDrag(new PointerEventData(null) { position = p }));
            Engine.Frame();
        }
        Input.SetMouse(true, b);
        Engine.Frame();
        Input.SetMouse(false, b);
        Send<IEndDragHandler>(panel, h => h.OnEndDrag(new PointerEventData(null) { position = b }));
        Engine.Frame();
    }

    static void Send<T>(GameObject panel, Action<T> call) where T : class
    {
        if (panel == null) return;
        // ToList gathers the handlers before any call, and each failure is reported alone, so the
        // other handlers still get the event.
        foreach (T handler in Engine.Live<Component>().Where(c => c.gameObject == panel).OfType<T>().ToList())
        {
            try { call(handler); }
            catch (Exception e) { Report(e); }
        }
    }

    // show: the loaded scene, active menus, texts, health and coins
    static void Show()
    {
        Console.WriteLine("scene: " + Engine.SceneName);
        // Menus are the children of root Canvas objects whose own active flag is set, listed even
        // when the canvas itself is inactive.
        var menus = Engine.Live<Transform>().Where(t => t.parent == null && t.name == "Canvas")
            .SelectMany(c => Enumerable.Range(0, c.childCount).Select(i => c.GetChild(i)))
            .Where(t => t.gameObject.activeSelf).Select(t => t.name);
        Console.WriteLine("menus: " + string.Join(", ", menus));
        foreach (Text t in Engine.Live<Text>()) Console.WriteLine("text " + PathOf(t.transform) + ": " + t.text);
        foreach (PlayerControl p in Engine.Live<PlayerControl>()) Console.WriteLine("player " + p.name + " health: " + p.health);
        FieldInfo health = typeof(EnemyControl).GetField("health", BindingFlags.NonPublic | BindingFlags.Instance);
        foreach (EnemyControl e in Engine.Live<EnemyControl>()) Console.WriteLine("enemy " + e.name + " health: " + health.GetValue(e));
        // GetInt gives 0 while no coins have been saved.
        Console.WriteLine("coins: " + PlayerPrefs.GetInt("coins"));
    }

    /// <summary>
    /// Root first, e.g. Canvas/GameMenu/ScoreText.
    /// </summary>
    static string PathOf(Transform t) => t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
}
