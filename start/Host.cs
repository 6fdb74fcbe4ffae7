/*
 * Starts the game on the engine and then drives it from typed commands. The constructor points the
 * data folder and the device and share settings at saved settings, sets gravity, loads the first
 * scene and runs frames around giving focus. Execute splits each line into a command and its rest
 * and dispatches it. Click, type and drag find an object by path. They act on it through UI event
 * handlers or, outside any canvas, by moving the mouse and sending mouse messages. Every message
 * goes through Print into Output, and also to the console when Echo is set.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The engine's part of starting the game: sets the data folder, loads the first scene, runs frames at a fixed
/// step and turns typed commands into the user's input (click, type, key, drag, wait, show, quit).
/// </summary>
public class Host
{
    public readonly StringBuilder Output = new StringBuilder();
    public bool Echo;

    public Host(string dataDir, bool echo)
    {
        Echo = echo;
        Directory.CreateDirectory(dataDir);
        Application.persistentDataPath = Path.GetFullPath(dataDir);
        SystemInfo.deviceUniqueIdentifier = HttpUrls.Setting("deviceId");
        cn.sharesdk.unity3d.ShareSDK.Settings["wechat_state"] = HttpUrls.Setting("wechat_state");
        cn.sharesdk.unity3d.ShareSDK.Settings["wechat_openid"] = HttpUrls.Setting("wechat_openid");
        Physics2D.gravity = new Vector2(0, -10.5f);
        Engine.Reset();
        Engine.Log = Print;
        Engine.Scenes = Scenes.Table;
        if (!Engine.Assemblies.Contains(typeof(XDontDestroyUIPanel).Assembly)) Engine.Assemblies.Add(typeof(XDontDestroyUIPanel).Assembly);
        Engine.LoadScene(Scenes.First);
        // The first scene runs one frame before gaining focus and one after, before the first
        // command.
        Engine.Frame();
        Engine.Focus(true);
        Engine.Frame();
    }

    void Print(string line)
    {
        Output.AppendLine(line);
        if (Echo) Console.WriteLine(line);
    }

    /// <summary>
    /// Stops early once the game asks to quit, so later commands run no further frames.
    /// </summary>
    public void Frames(int n) { for (int i = 0; i < n && !Engine.QuitRequested; i++) Engine.Frame(); }
    /// <summary>
    /// The frame count is the time divided by the frame step, with halves rounded to even. If
    /// FrameTime were 0.1, wait 0.25 would run 2 frames and wait 0.04 none.
    /// </summary>
    public void Wait(float seconds) { Frames((int)Math.Round(seconds / Engine.FrameTime)); }

    /// <summary>The object at a path from its root ("Canvas_Login/panel_login/btn_login"); active roots first.</summary>
    public static GameObject Find(string path)
    {
        var parts = path.Split('/');
        // Roots of the same name are tried in turn, active ones first, and the first whose whole
        // path resolves wins. A root whose path breaks off does not end the search.
        foreach (var root in Engine.Roots().OrderBy(r => r.activeInHierarchy ? 0 : 1))
        {
            if (root.name != parts[0]) continue;
            Transform t = root.transform;
            // Empty parts are skipped, so doubled or trailing slashes change nothing.
            for (int i = 1; i < parts.Length && t != null; i++) if (parts[i].Length > 0) t = Child(t, parts[i]);
            if (t != null) return t.gameObject;
        }
        return null;
    }

    /// <summary>The child of that name; "name[i]" is the i-th (from 0) of the children so named.</summary>
    static Transform Child(Transform parent, string part)
    {
        int index = 0;
        int open = part.LastIndexOf('[');
        // For "row[2]", open is 3, the index text is "2" and the name becomes "row". A bracket at
        // the start, or index text that is not a number, leaves the part as a literal name with
        // index 0.
        if (open > 0 && part.EndsWith("]") && int.TryParse(part.Substring(open + 1, part.Length - open - 2), out index)) part = part.Substring(0, open);
        foreach (Transform child in parent)
            if (child.name == part && index-- == 0) return child;
        return null;
    }

    /// <summary>Runs one command line; returns false on quit.</summary>
    public bool Execute(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # are skipped and never end the run.
        if (line.Length == 0 || line.StartsWith("#")) return true;
        var parts = line.Split(new[] { ' ' }, 2);
        string cmd = parts[0], rest = parts.Length > 1 ? parts[1].Trim() : "";
        try
        {
            switch (cmd)
            {
                // Quit drops focus and returns false at once, without checking QuitRequested.
                case "quit": Engine.Focus(false); return false;
                case "wait": Wait(float.Parse(rest, CultureInfo.InvariantCulture)); break;
                case "show": Show(rest); break;
                case "key":
                    {
                        var words = rest.Split(' ');
                        // The key name is matched to KeyCode ignoring case, and any second word
                        // other than "down" releases the key. A missing second word throws and is
                        // refused.
                        Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[0], true), words[1] == "down");
                        Frames(1);
                        break;
                    }
                case "click": Click(rest); break;
                case "type": Type(rest); break;
                case "drag": Drag(rest); break;
                default: Print("unknown command: " + cmd); break;
            }
        }
        catch (Exception e) when (!(e is OutOfMemoryException))
        {
            // Bad numbers, missing words and refused targets all end here as one printed line, so
            // the next command still runs. Only an out-of-memory error escapes.
            Print("refused: " + e.Message);
        }
        // A quit the game requests during the command also ends the run.
        return !Engine.QuitRequested;
    }

    static GameObject Target(string path)
    {
        var go = Find(path);
        if (go == null) throw new ArgumentException("no object " + path);
        if (!go.activeInHierarchy) throw new ArgumentException(path + " is inactive");
        return go;
    }

    public void Click(string path)
    {
        var go = Target(path);
        // Objects outside a canvas get a mouse press and release at their screen point instead of
        // UI events.
        if (IsWorld(go))
        {
            Press(go);
            Release(go);
            return;
        }
        var selectable = go.GetComponent<Selectable>();
        // A disabled or non-interactable Selectable refuses the click; an object with no
        // Selectable is not checked.
        if (selectable != null && (!selectable.interactable || !selectable.enabled)) throw new ArgumentException(path + " is not interactable");
        // Handlers get a pointer at the screen centre, so any that read the position see the
        // centre, not the object's place.
        var data = new PointerEventData { position = new Vector2(Screen.width / 2f, Screen.height / 2f) };
        data.pressPosition = data.position;
        var clicks = go.GetComponents<IPointerClickHandler>();
        var downs = go.GetComponents<IPointerDownHandler>();
        var ups = go.GetComponents<IPointerUpHandler>();
        bool mouse = go.GetComponents<MonoBehaviour>().Any(m => Engine.Has(m, "OnMouseDown"));
        // An object with no pointer handler and no OnMouseDown refuses the click instead of
        // ignoring it.
        if (clicks.Length + downs.Length + ups.Length == 0 && !mouse) throw new ArgumentException(path + " takes no click");
        // Handlers run in the order down, OnMouseDown, up, click, and only then does one frame
        // run.
        foreach (var h in downs) h.OnPointerDown(data);
        foreach (var m in go.GetComponents<MonoBehaviour>()) if (Engine.Has(m, "OnMouseDown")) Engine.Send(m, "OnMouseDown");
        foreach (var h in ups) h.OnPointerUp(data);
        foreach (var h in clicks) h.OnPointerClick(data);
        Frames(1);
    }

    public void Type(string rest)
    {
        var parts = rest.Split(new[] { ' ' }, 2);
        var go = Target(parts[0]);
        var field = go.GetComponent<InputField>();
        if (field == null) throw new ArgumentException(parts[0] + " is not an input field");
        if (!field.interactable) throw new ArgumentException(parts[0] + " is not interactable");
        // Text after the first space is kept whole, spaces included. With no text the field is
        // emptied.
        field.text = parts.Length > 1 ? parts[1] : "";
        // Invoking onEndEdit with the new text makes its listeners act as though editing had
        // finished.
        field.onEndEdit.Invoke(field.text);
        Frames(1);
    }

    public void Drag(string rest)
    {
        var words = rest.Split(' ');
        var go = Target(words[0]);
        var delta = new Vector2(float.Parse(words[1], CultureInfo.InvariantCulture), float.Parse(words[2], CultureInfo.InvariantCulture));
        if (IsWorld(go))
        {
            Vector3 from = go.transform.position;
            Press(go);
            // The mouse moves in DragFrames equal steps of a delta in world units. A delta of
            // (2,0) passes 0.5, 1, 1.5 and 2 units from the start, sending OnMouseDrag and running
            // a frame at each step.
            for (int i = 1; i <= DragFrames; i++)
            {
                Input.mousePosition = Camera.main.WorldToScreenPoint(from + (Vector3)(delta * i / DragFrames));
                foreach (var m in go.GetComponents<MonoBehaviour>()) Engine.Send(m, "OnMouseDrag");
                Frames(1);
            }
            Release(go);
            return;
        }
        var start = new Vector2(Screen.width / 2f, Screen.height / 2f);
        var data = new PointerEventData { pressPosition = start, position = start, delta = Vector2.zero };
        var begins = go.GetComponents<IBeginDragHandler>();
        var drags = go.GetComponents<IDragHandler>();
        var ends = go.GetComponents<IEndDragHandler>();
        if (begins.Length + drags.Length + ends.Length == 0) throw new ArgumentException(words[0] + " takes no drag");
        foreach (var h in begins) h.OnBeginDrag(data);
        // A UI drag is one OnDrag carrying the whole delta from the screen centre, with no frame
        // between begin, drag and end.
        data.position = start + delta;
        data.delta = delta;
        foreach (var h in drags) h.OnDrag(data);
        foreach (var h in ends) h.OnEndDrag(data);
        Frames(1);
    }

    const int DragFrames = 4;

    /// <summary>An object of the scene, not of a UI canvas: the mouse presses it where the camera shows it.</summary>
    static bool IsWorld(GameObject go) { return go.GetComponentInParent<Canvas>() == null && Camera.main != null; }

    void Press(GameObject go)
    {
        // The mouse sits on the object's pivot as the main camera shows it, and Mouse0 stays held
        // until Release.
        Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
        Input.SetKey(KeyCode.Mouse0, true);
        foreach (var m in go.GetComponents<MonoBehaviour>()) Engine.Send(m, "OnMouseDown");
        Frames(1);
    }

    void Release(GameObject go)
    {
        Input.SetKey(KeyCode.Mouse0, false);
        foreach (var m in go.GetComponents<MonoBehaviour>()) Engine.Send(m, "OnMouseUp");
        Frames(1);
    }

    /// <summary>Prints the active objects under a path (all roots when empty) with their texts, values and art.</summary>
    public void Show(string path)
    {
        var sb = new StringBuilder();
        // An empty path walks every root, but Describe still leaves out inactive ones.
        if (path.Length == 0) foreach (var r in Engine.Roots()) Describe(r, 0, sb);
        else Describe(Find(path) ?? throw new ArgumentException("no object " + path), 0, sb);
        Print(sb.ToString().TrimEnd('\n'));
    }

    public static string Describe(GameObject go)
    {
        var sb = new StringBuilder();
        Describe(go, 0, sb);
        return sb.ToString();
    }

    static void Describe(GameObject go, int depth, StringBuilder sb)
    {
        // An inactive object is left out together with all its children.
        if (!go.activeInHierarchy) return;
        sb.Append(new string(' ', depth * 2)).Append(go.name);
        foreach (var c in go.GetComponents<Component>()) sb.Append(Detail(c));
        // Only scene objects that are not roots get a position, rounded to one decimal place.
        if (go.GetComponentInParent<Canvas>() == null && go.transform.parent != null)
            sb.Append(string.Format(CultureInfo.InvariantCulture, " @({0:0.#},{1:0.#})", go.transform.position.x, go.transform.position.y));
        // Rounding to tenths before the modulo turns 359.96 into 360 and then 0, so near-zero
        // turns print nothing.
        float angle = Mathf.Round(go.transform.localEulerAngles.z * 10) / 10 % 360;
        if (angle != 0) sb.Append(" rot " + angle.ToString(CultureInfo.InvariantCulture));
        sb.Append('\n');
        foreach (Transform child in go.transform) Describe(child.gameObject, depth + 1, sb);
    }

    static string Detail(Component c)
    {
        // The first matching case wins, so each component adds at most one detail. Types with no
        // case add nothing.
        switch (c)
        {
            case Text t: return t.text.Length > 0 ? " \"" + t.text.Replace("\n", "\\n") + "\"" : "";
            case InputField f: return " [input \"" + f.text + "\"" + (f.interactable ? "" : " off") + "]";
            case Button b: return b.interactable ? " [button]" : " [button off]";
            // The first on/off is the toggle's state; a trailing ", off" marks it not
            // interactable.
            case Toggle t: return " [toggle " + (t.isOn ? "on" : "off") + (t.interactable ? "" : ", off") + "]";
            case Slider s: return " [slider " + s.value.ToString("0.##", CultureInfo.InvariantCulture) + "]";
            case Scrollbar s: return " [scrollbar " + s.value.ToString("0.##", CultureInfo.InvariantCulture) + "]";
            case ScrollRect s: return " [scroll " + s.verticalNormalizedPosition.ToString("0.##", CultureInfo.InvariantCulture) + "]";
            case Image i: return i.sprite != null ? " (" + i.sprite.name + ")" : "";
            case RawImage r: return r.texture != null ? " (texture " + r.texture.name + ")" : "";
            case SpriteRenderer s: return s.sprite != null ? " (" + s.sprite.name + ")" : "";
            case TextMesh t: return " \"" + t.text + "\"";
            case Animator a: return Animation(a.CurrentState);
            case Spine.Unity.SkeletonAnimation s: return Animation(s.state.GetCurrent(0));
            case Spine.Unity.SkeletonGraphic s: return Animation(s.AnimationState.GetCurrent(0));
            case DragonBones.UnityArmatureComponent d: return Animation(d.animation.lastAnimationState?.name);
            default: return "";
        }
    }

    /// <summary>
    /// A null or empty name adds nothing to the line.
    /// </summary>
    static string Animation(object name) { return name == null || name.ToString().Length == 0 ? "" : " [anim " + name + "]"; }
}
