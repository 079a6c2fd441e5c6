// The host's start: builds the scene in DATA_DIR (Scene.cs), loads it and runs the player loop on
// typed commands read from standard input (one a line), in place of the touches Unity would
// deliver. At the end of input it quits as a closing app does, so the saved values are written.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // The data folder is the first argument, or "data" when none is given. GetFullPath
        // resolves a relative folder against the working directory, so every later read and write
        // uses one absolute path.
        string dataDir = args.Length > 0 ? args[0] : "data";
        // Build resets the host and loads the scene before any command is read, so the first
        // command already sees every object the scene builders create.
        Scene.Build(System.IO.Path.GetFullPath(dataDir));
        string line;
        // ReadLine returns null only when input ends, and that ends the loop. An empty line is not
        // the end; it is skipped below.
        while ((line = System.Console.ReadLine()) != null)
        {
            line = line.Trim();
            // Trimming comes first, so a line of spaces counts as empty and an indented "#" line
            // counts as a comment. Both are dropped without echo, which also means Execute always
            // gets at least one word.
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            // Each command is echoed with a "> " prefix before its reply, so the output pairs
            // every reply with the line that caused it.
            System.Console.WriteLine("> " + line);
            System.Console.WriteLine(Commands.Execute(line));
        }
        EngineHost.Quit();
        // The exit code is 0 whatever the commands replied; refusals such as "no button named X"
        // appear only as text in the output.
        return 0;
    }
}

// The typed commands of the README ("Start"); tests drive the scene through them too.
public static class Commands
{
    /// <summary>
    /// Holds the objects that got a "drag" since their last "down" or "up". Pointer uses it to send
    /// OnBeginDrag only on the first drag and OnEndDrag only on an up that ends a drag. It is
    /// static, so it carries over from one command to the next for the whole process.
    /// </summary>
    private static readonly HashSet<GameObject> dragging = new HashSet<GameObject>();

    /// <summary>
    /// Splits on spaces and drops empty entries, so "wait   2" is read as "wait 2". The first word
    /// picks the command and the later words are its arguments. Every branch returns the text that
    /// Main prints.
    /// </summary>
    public static string Execute(string line)
    {
        string[] parts = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
        switch (parts[0])
        {
            case "wait":
                // The reply repeats the argument as typed, so "wait 0.50" answers "waited 0.50 s"
                // even though the host ran 0.5 seconds.
                EngineHost.RunSeconds(Number(parts[1]));
                return "waited " + parts[1] + " s";
            case "click":
                return Click(parts[1]);
            case "down":
            case "drag":
            case "up":
                // down, drag and up share one handler. The command word is passed on as the kind,
                // and the two numbers are screen pixels.
                return Pointer(parts[0], parts[1], Number(parts[2]), Number(parts[3]));
            case "slide":
                return Slide(parts[1], Number(parts[2]));
            case "focus":
                // Only the exact argument "1" means focus regained. Any other word, "0" included,
                // means focus lost.
                EngineHost.Focus(parts[1] == "1");
                return parts[1] == "1" ? "focus regained" : "focus lost";
            case "seed":
                // Seeding UnityEngine.Random makes later random draws repeat the same sequence
                // from run to run.
                Random.InitState(int.Parse(parts[1], CultureInfo.InvariantCulture));
                return "seeded " + parts[1];
            case "texts":
                return Texts();
            case "buttons":
                return Buttons();
            case "show":
                return Show(parts[1]);
            // An unknown first word gives a reply, not an exception, so the loop goes on.
            default:
                return "unknown command: " + parts[0];
        }
    }

    /// <summary>
    /// The invariant culture makes the dot the decimal separator, so "1.5" parses as one and a half
    /// under every system locale.
    /// </summary>
    private static float Number(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }

    // The object of that name, an active one first.
    public static GameObject Named(string name)
    {
        // Scans objects in the order SceneObjects yields and returns the first active match at
        // once. Otherwise it returns the first inactive match it saw, or null if no object has the
        // name. With a hidden and a shown object both named "X", the shown one wins even if it
        // comes later.
        GameObject inactive = null;
        foreach (GameObject go in EngineHost.SceneObjects())
        {
            if (go.name == name)
            {
                if (go.activeInHierarchy)
                {
                    return go;
                }
                inactive = inactive ?? go;
            }
        }
        return inactive;
    }

    /// <summary>
    /// Checks run in this order: a Button on the named object, the object active in its hierarchy,
    /// then the Button interactable and enabled. The first check that fails is the reply, and
    /// onClick runs only when all of them pass.
    /// </summary>
    private static string Click(string name)
    {
        GameObject go = Named(name);
        Button button = go != null ? go.GetComponent<Button>() : null;
        if (button == null)
        {
            return "no button named " + name;
        }
        if (!go.activeInHierarchy)
        {
            return name + " is not active";
        }
        if (!button.interactable || !button.enabled)
        {
            return name + " is not interactable";
        }
        // The listeners run through Invoke, so an exception in one is logged and the reply is
        // still "clicked".
        Invoke(() => button.onClick.Invoke());
        return "clicked " + name;
    }

    /// <summary>
    /// Runs a handler and logs any exception through Debug.LogException instead of letting it
    /// escape. One failing handler then neither skips the handlers after it nor stops the command
    /// loop.
    /// </summary>
    private static void Invoke(System.Action action)
    {
        try
        {
            action();
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Sends the event to the active and enabled MonoBehaviours on the named object that implement
    /// the matching handler interface. No hit test is made, so x and y only fill the event data and
    /// Input.mousePosition.
    /// </summary>
    private static string Pointer(string kind, string name, float x, float y)
    {
        GameObject go = Named(name);
        if (go == null)
        {
            return "no object named " + name;
        }
        if (!go.activeInHierarchy)
        {
            return name + " is not active";
        }
        // Set before any handler runs, so a handler that reads Input.mousePosition sees the same
        // point as the event data.
        Input.mousePosition = new Vector3(x, y, 0f);
        // One PointerEventData, with pointer id 0, is shared by every handler this command calls.
        var data = new PointerEventData(null) { pointerId = 0, position = new Vector2(x, y) };
        var handlers = new List<MonoBehaviour>();
        // Handlers are collected first and called afterwards. Whether a component takes part
        // depends on its state before any handler of this event runs.
        foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb.isActiveAndEnabled)
            {
                handlers.Add(mb);
            }
        }
        foreach (MonoBehaviour mb in handlers)
        {
            if (kind == "down" && mb is IPointerDownHandler down)
            {
                Invoke(() => down.OnPointerDown(data));
            }
            if (kind == "drag")
            {
                // OnBeginDrag goes only to an object not yet in dragging. For "drag, drag, drag"
                // the first command sends begin and drag, and the next two send only drag.
                if (!dragging.Contains(go) && mb is IBeginDragHandler begin)
                {
                    Invoke(() => begin.OnBeginDrag(data));
                }
                if (mb is IDragHandler drag)
                {
                    Invoke(() => drag.OnDrag(data));
                }
            }
            if (kind == "up")
            {
                // OnEndDrag comes before OnPointerUp on the same component, and only while a drag
                // is open. A "down" then "up" with no drag in between sends no end-drag.
                if (dragging.Contains(go) && mb is IEndDragHandler end)
                {
                    Invoke(() => end.OnEndDrag(data));
                }
                if (mb is IPointerUpHandler up)
                {
                    Invoke(() => up.OnPointerUp(data));
                }
            }
        }
        // This runs after all handlers. "drag" marks the object as dragging, and both "down" and
        // "up" clear it, so a new "down" also closes an open drag without sending OnEndDrag.
        if (kind == "drag")
        {
            dragging.Add(go);
        }
        else
        {
            dragging.Remove(go);
        }
        return kind + " " + name + " at " + x.ToString(CultureInfo.InvariantCulture) + " " + y.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The reply reads slider.value back after the set, so it shows what the Slider holds rather
    /// than the number that was typed.
    /// </summary>
    private static string Slide(string name, float value)
    {
        GameObject go = Named(name);
        Slider slider = go != null ? go.GetComponent<Slider>() : null;
        if (slider == null)
        {
            return "no slider named " + name;
        }
        if (!go.activeInHierarchy)
        {
            return name + " is not active";
        }
        slider.value = value;
        return name + " set to " + slider.value.ToString(CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Gives one "name: text" line per enabled Text or TextMeshProUGUI on an active object, so an
    /// object with both gives two lines. TrimEnd drops the last newline, and a scene with no text
    /// gives an empty string.
    /// </summary>
    public static string Texts()
    {
        var sb = new StringBuilder();
        foreach (GameObject go in EngineHost.SceneObjects())
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            Text text = go.GetComponent<Text>();
            if (text != null && text.enabled)
            {
                sb.AppendLine(go.name + ": " + text.text);
            }
            TMPro.TextMeshProUGUI tmp = go.GetComponent<TMPro.TextMeshProUGUI>();
            if (tmp != null && tmp.enabled)
            {
                sb.AppendLine(go.name + ": " + tmp.text);
            }
        }
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// Lists every active object that holds a Button and marks the ones not interactable. Unlike
    /// Click, it doesn't check whether the Button component itself is enabled.
    /// </summary>
    public static string Buttons()
    {
        var sb = new StringBuilder();
        foreach (GameObject go in EngineHost.SceneObjects())
        {
            Button button = go.GetComponent<Button>();
            if (button != null && go.activeInHierarchy)
            {
                sb.AppendLine(go.name + (button.interactable ? "" : " (not interactable)"));
            }
        }
        return sb.ToString().TrimEnd();
    }

    public static string Show(string name)
    {
        GameObject go = Named(name);
        if (go == null)
        {
            return "no object named " + name;
        }
        var sb = new StringBuilder();
        // activeSelf true with activeInHierarchy false means the object is switched on but an
        // ancestor is off. That case prints as "inactive (parent hidden)".
        sb.AppendLine(name + ": " + (go.activeInHierarchy ? "active" : go.activeSelf ? "inactive (parent hidden)" : "inactive")
            + ", position " + go.transform.position + ", tag " + go.tag);
        // Components are described in the order GetComponents returns them; Describe returns null
        // for types it doesn't cover, and those are left out.
        foreach (Component c in go.GetComponents<Component>())
        {
            string state = Describe(c);
            if (state != null)
            {
                sb.AppendLine("  " + state);
            }
        }
        return sb.ToString().TrimEnd();
    }

    /// <summary>
    /// Cases are tried top to bottom, so the specific UI and engine types come before the
    /// MonoBehaviour case. That last case names any other script by its type and marks it when
    /// disabled.
    /// </summary>
    private static string Describe(Component c)
    {
        switch (c)
        {
            case Text t:
                return "Text \"" + t.text + "\" color " + t.color;
            case TMPro.TextMeshProUGUI t:
                return "TextMeshProUGUI \"" + t.text + "\"";
            case Image i:
                return "Image sprite " + (i.sprite != null ? i.sprite.name : "none") + ", fill " + F(i.fillAmount) + ", color " + i.color;
            case RawImage r:
                return "RawImage texture " + (r.texture != null ? r.texture.name : "none") + ", color " + r.color;
            case Button b:
                return "Button " + (b.interactable ? "interactable" : "not interactable");
            case Slider s:
                return "Slider value " + F(s.value);
            case Renderer r:
                return "Renderer " + (r.enabled ? "on" : "off") + ", color " + r.material.color;
            case AudioSource a:
                // The last clip played and its volume are reported apart from isPlaying, so the
                // line still names a clip when nothing is playing now.
                return "AudioSource clip " + (a.clip != null ? a.clip.name : "none") + (a.isPlaying ? ", playing" : "")
                    + ", last played " + (a.lastClipPlayed != null ? a.lastClipPlayed.name + " at volume " + F(a.lastVolumePlayed) : "nothing");
            case UnityEngine.Video.VideoPlayer v:
                return "VideoPlayer " + (v.isPlaying ? "playing" : "stopped");
            case ParticleSystem p:
                return "ParticleSystem " + (p.isPlaying ? "playing" : "stopped") + ", emission " + (p.emission.enabled ? "on" : "off");
            case Rigidbody rb:
                return "Rigidbody velocity " + rb.velocity;
            case MonoBehaviour mb:
                return mb.GetType().Name + (mb.enabled ? "" : " (disabled)");
            default:
                return null;
        }
    }

    /// <summary>
    /// Up to three decimals, with trailing zeros dropped: 0.5 gives "0.5", 1 gives "1" and 0.12345
    /// gives "0.123".
    /// </summary>
    private static string F(float v)
    {
        return v.ToString("0.###", CultureInfo.InvariantCulture);
    }
}
