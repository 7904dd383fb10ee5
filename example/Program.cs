// The host: registers the scenes, starts scene 0 as the player does, then reads one command a line
// from standard input (see README) and runs the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        // The invariant culture is set for this thread and for any new thread. Numbers parsed from
        // commands and vectors printed by Show then use a dot as the decimal separator, whatever
        // the machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Console.OutputEncoding = Encoding.UTF8;
        // Scenes are registered before Boot, because Boot starts scene 0 by its index.
        Scenes.Register();
        // This is subscribed before booting, so every scene change, including the loading screen
        // giving way to the game, prints the scene being left and a Show of its state.
        Engine.SceneLeaving += scene => Console.Write("-- leaving scene " + scene + " --\n" + Show());
        Engine.Boot(0);
        string line;
        // The loop reads until the game has asked to quit or standard input ends.
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            // Runs of spaces collapse, so "tap  10 20" gives three words.
            string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines whose first word starts with # are skipped, and no frame runs
            // for them.
            if (w.Length == 0 || w[0].StartsWith("#")) continue;
            try
            {
                if (!Run(w)) break;
            }
            catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
            {
                // An absent argument (IndexOutOfRangeException) or a number that does not parse
                // (FormatException) echoes the line after "? ", and reading goes on with the next
                // line.
                Console.WriteLine("? " + line);
            }
        }
        if (Engine.QuitRequested) Console.WriteLine("-- the game has quit --");
    }

    /// <summary>
    /// This parses with the invariant culture whatever the thread setting, so "0.5" is always one
    /// half.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>Runs one command; false ends the run.</summary>
    public static bool Run(string[] w)
    {
        switch (w[0])
        {
            case "frames": Engine.Frames(int.Parse(w[1])); break;
            case "wait": Engine.Seconds(F(w[1])); break;
            case "tap":
                // Two coordinates after "tap" give the touch point; otherwise it lands on the
                // screen centre, e.g. 400,300 on an 800 by 600 screen. The touch is held for one
                // frame and released on the next.
                Input.BeginTouch(w.Length > 2 ? F(w[1]) : Screen.width / 2f, w.Length > 2 ? F(w[2]) : Screen.height / 2f);
                Engine.Frame();
                Input.Release();
                Engine.Frame();
                break;
            case "touch": Input.BeginTouch(F(w[1]), F(w[2])); Engine.Frame(); break;
            case "release": Input.Release(); Engine.Frame(); break;
            // Key names match KeyCode ignoring case, so "space" and "Space" give the same key.
            case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true)); Engine.Frame(); break;
            case "mouse": Input.PressMouse(0); Engine.Frame(); break;
            case "click":
                // An optional third word picks the N-th object of that name, counting from 1.
                if (!Click(w[1], w.Length > 2 ? int.Parse(w[2]) : 1)) Console.WriteLine("no active object named " + w[1]);
                Engine.Frame();
                break;
            case "drag":
                // The first Joystick on an active object takes the vector directly, with no touch
                // involved; when none is active, only the frame runs.
                Joystick stick = Engine.SceneObjects().Select(g => g.GetComponent<Joystick>()).FirstOrDefault(j => j != null && j.gameObject.activeInHierarchy);
                if (stick != null) stick.inputVector = new Vector2(F(w[1]), F(w[2]));
                Engine.Frame();
                break;
            case "hit":
                // The optional fourth word picks which object of the first name is used; the
                // second name always takes its first match.
                if (!Engine.Hit(Engine.Find(w[1], w.Length > 3 ? int.Parse(w[3]) : 1), Engine.Find(w[2]))) Console.WriteLine("no contact between " + w[1] + " and " + w[2]);
                Engine.Frame();
                break;
            // No frame is run here, because Drop runs its own.
            case "drop": Console.WriteLine(Drop(w)); break;
            case "show": Console.Write(Show()); break;
            case "quit": return false;
            default: Console.WriteLine("? " + string.Join(" ", w)); break;
        }
        // A command that made the game quit ends the loop at once.
        return !Engine.QuitRequested;
    }

    /// <summary>The N-th active object of that name: its Button (or Toggle) if interactable, else its EventTrigger's
    /// pointer-down entries, else OnMouseDown.</summary>
    public static bool Click(string name, int n = 1)
    {
        GameObject go = Engine.Find(name, n);
        if (go == null) return false;
        Button button = go.GetComponent<Button>();
        // A Button that is not interactable is passed over, so the object's Toggle, EventTrigger
        // or OnMouseDown can still answer.
        if (button != null && button.interactable) { button.onClick.Invoke(); return true; }
        Toggle toggle = go.GetComponent<Toggle>();
        // A Toggle is clicked by flipping isOn, e.g. off becomes on.
        if (toggle != null && toggle.interactable) { toggle.isOn = !toggle.isOn; return true; }
        EventTrigger trigger = go.GetComponent<EventTrigger>();
        if (trigger != null && trigger.Raise(EventTriggerType.PointerDown)) return true;
        // This is reached when nothing above answered, and it still returns true. False therefore
        // means only that no active object of that name exists.
        Engine.Mouse(go, "OnMouseDown");
        return true;
    }

    /// <summary>Drags NAME to screen point X Y, or onto the object TARGET (its OnMouseEnter before the drop and its
    /// OnMouseExit after), and tells where NAME is then.</summary>
    static string Drop(string[] w)
    {
        // With exactly three words the third is a target name; with four, words two and three are
        // screen coordinates X and Y.
        GameObject go = Engine.Find(w[1]), target = w.Length == 3 ? Engine.Find(w[2]) : null;
        EventTrigger trigger = go != null ? go.GetComponent<EventTrigger>() : null;
        // The dragged object needs an EventTrigger, and a named target must exist; otherwise
        // nothing is raised.
        if (trigger == null || (w.Length == 3 && target == null)) return "nothing to drag named " + w[1] + (w.Length == 3 ? " onto " + w[2] : "");
        trigger.Raise(EventTriggerType.BeginDrag);
        // For a target, the mouse is put at the target's world position.
        Input.mousePosition = target != null ? target.transform.position : new Vector3(F(w[2]), F(w[3]), 0);
        trigger.Raise(EventTriggerType.Drag);
        // One frame runs between Drag and EndDrag, so per-frame code sees the moved pointer before
        // the drop.
        Engine.Frame();
        if (target != null) Engine.Mouse(target, "OnMouseEnter");
        trigger.Raise(EventTriggerType.EndDrag);
        if (target != null) Engine.Mouse(target, "OnMouseExit");
        // The position is read after EndDrag, so it reports where the drop handlers left the
        // object.
        return "[" + go.name + "] at " + go.transform.position;
    }

    /// <summary>What a BattleHack grid's tiles show, by their animator states.</summary>
    static readonly Dictionary<string, char> Cells = new Dictionary<string, char> { ["Sea"] = '.', ["Ship"] = '#', ["Hit"] = 'X', ["Miss"] = 'o', ["Loading"] = '?' };

    /// <summary>The open window, the desktop's picture, the text of every active Text and TextMesh (a coloured
    /// TextMesh with its colour and place), the filled bars and the BattleHack grids, row by row.</summary>
    public static string Show()
    {
        var sb = new StringBuilder();
        // This takes the tag of the first active window in Task's list order. It is null when no
        // window is open or there is no Task, and the header then shows Home.
        string open = Task.instance != null ? Task.instance.Windows.Where(x => x != null && x.activeInHierarchy).Select(x => x.tag).FirstOrDefault() : null;
        // For example, "== window: Store (playing) ==" appears in scene 1, and "== scene 0 ==" on
        // the loading screen.
        sb.AppendLine("== " + (Engine.CurrentScene == 1 ? "window: " + (open ?? "Home") : "scene " + Engine.CurrentScene) + (Task.inGame ? " (playing)" : "") + " ==");
        foreach (GameObject go in Engine.SceneObjects().Where(g => g.activeInHierarchy))
        {
            Text text = go.GetComponent<Text>();
            // A disabled or empty Text prints nothing.
            if (text != null && text.enabled && text.text != "") sb.AppendLine("[" + go.name + "] " + text.text);
            TextMesh mesh = go.GetComponent<TextMesh>();
            // A white TextMesh prints only its text; any other colour adds the colour and local
            // position, as for Cmd's green and red marks.
            if (mesh != null && mesh.text != "") sb.AppendLine("[" + go.name + "] " + mesh.text + (mesh.color != Color.white ? " " + mesh.color + " at " + go.transform.localPosition : ""));
            Image image = go.GetComponent<Image>();
            // The fill is rounded to a whole percent, e.g. a fillAmount of 0.456 prints "bar 46%".
            if (image != null && image.type == Image.Type.Filled) sb.AppendLine("[" + go.name + "] bar " + Mathf.RoundToInt(image.fillAmount * 100) + "%");
            if (go.name == "Desktop") sb.AppendLine("[Desktop] " + go.GetComponent<SpriteRenderer>().sprite.name);
            if ((go.name == "Grid" || go.name == "GridEnemy") && go.transform.childCount > 0)
            {
                // Each child tile gives one character, in child order.
                string cells = string.Concat(Enumerable.Range(0, go.transform.childCount).Select(i => Cells[go.transform.GetChild(i).GetComponent<Animator>().CurrentState]));
                sb.AppendLine("[" + go.name + "]");
                // Each row takes ten characters, so a 100-tile grid prints ten rows. The child
                // count must be a multiple of ten for Substring to fit.
                for (int row = 0; row < cells.Length; row += 10) sb.AppendLine(cells.Substring(row, 10));
            }
        }
        return sb.ToString();
    }
}
