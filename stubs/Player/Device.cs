// Stand-in for the Unity player and the device it runs on (not the engine itself): it loads
// Assembly-CSharp, sets the screen and platform, calls every [RuntimeInitializeOnLoadMethod], runs
// frames and carries out typed commands (click, type, drag, hold, pinch, point, wait, show, quit), each
// naming an object by the end of its path.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public class Device
{
    const float FrameTime = 1f / 30f;
    readonly StringBuilder _output = new StringBuilder();

    public bool Quit { get; private set; }

    /// <summary>Starts the program: [--screen WxH] [--platform Name] [--data FOLDER].
    /// The data folder stands for Application.persistentDataPath.</summary>
    public string Start(string[] args)
    {
        Host.Output = line => _output.AppendLine(line);
        // The screen defaults to 1920x1080 on every platform unless --screen is given, whereas a
        // real player reports the device's own resolution.
        Screen.width = 1920;
        Screen.height = 1080;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            string value = args[i + 1];
            switch (args[i])
            {
                case "--screen":
                    var size = value.Split('x');
                    Screen.width = int.Parse(size[0]);
                    Screen.height = int.Parse(size[1]);
                    break;
                case "--platform": Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), value); break;
                case "--data": Application.persistentDataPath = value; break;
                default: throw new ArgumentException("unknown option " + args[i]);
            }
        }
        var scripts = Assembly.Load("Assembly-CSharp");
        // Application.version comes from the script assembly's informational version attribute
        // here; in Unity it is the version set in the player settings.
        Application.version = scripts.GetCustomAttribute<AssemblyInformationalVersionAttribute>().InformationalVersion;
        Host.RunInitializeMethods(scripts);
        Host.Step();
        return Flush();
    }

    /// <summary>Carries out one typed command and returns what it printed.</summary>
    public string Execute(string line)
    {
        var words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return "";
        string rest = words.Length > 1 ? words[1] : "";
        try
        {
            switch (words[0])
            {
                case "click": Click(Target(rest, true)); break;
                case "type":
                    int space = rest.IndexOf(' ');
                    string path = space < 0 ? rest : rest.Substring(0, space);
                    Target(path, false).GetComponent<UIInput>().value = space < 0 ? "" : rest.Substring(space + 1);
                    Frames(1);
                    break;
                case "drag":
                    var parts = rest.Split(' ');
                    Drag(Target(parts[0], true), new Vector2(Number(parts[1]), Number(parts[2])));
                    break;
                case "hold": Hold(Target(rest, true)); break;
                case "pinch":
                    var pinch = rest.Split(' ');
                    Pinch(Target(pinch[0], true), Number(pinch[1]));
                    break;
                case "point":
                    Physics.Pointed = Target(rest, false).GetComponent<Collider>();
                    Output("pointing at " + PathOf(Physics.Pointed.gameObject));
                    Frames(1);
                    break;
                // Seconds become frames at a fixed 1/30 s each, so wait 0.5 runs 15 frames and
                // anything shorter still runs one, while a real player's frame time varies.
                case "wait": Frames(Mathf.Max(1, Mathf.RoundToInt(Number(rest) / FrameTime))); break;
                case "show": Show(); break;
                case "quit": Quit = true; break;
                default: Output("unknown command: " + words[0]); break;
            }
        }
        catch (MissingTargetException e) { Output(e.Message); }
        return Flush();
    }

    static float Number(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    string Flush()
    {
        string text = _output.ToString();
        _output.Clear();
        return text;
    }

    void Output(string line) { _output.AppendLine(line); }

    static void Frames(int count) { for (int i = 0; i < count; i++) Host.Step(); }

    class MissingTargetException : Exception { public MissingTargetException(string message) : base(message) { } }

    #region finding objects
    static IEnumerable<GameObject> All(GameObject go)
    {
        yield return go;
        foreach (Transform child in go.transform)
            foreach (var g in All(child.gameObject)) yield return g;
    }

    static string PathOf(GameObject go)
    {
        return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
    }

    /// <summary>The active object whose path ends with the given one (PATH#N: the N-th of them, for
    /// clones of one name); for a pointer event it must be hit as NGUI hits it: an enabled collider and
    /// a visible widget.</summary>
    static GameObject Target(string path, bool pointer)
    {
        int hash = path.LastIndexOf('#'), nth = hash < 0 ? 1 : int.Parse(path.Substring(hash + 1));
        if (hash >= 0) path = path.Substring(0, hash);
        var found = Host.SceneRoots.SelectMany(All)
            .Where(g => g.activeInHierarchy && ("/" + PathOf(g)).EndsWith("/" + path))
            .ToList();
        if (found.Count < nth) throw new MissingTargetException("no active object at " + path);
        if (!pointer) return found[nth - 1];
        var hit = found.Where(g => g.GetComponent<Collider>() != null && g.GetComponent<Collider>().enabled && Alpha(g) >= 0.001f).Skip(nth - 1).FirstOrDefault();
        if (hit == null) throw new MissingTargetException("nothing to touch at " + path + " (no enabled collider, or not visible)");
        return hit;
    }

    /// <summary>NGUI's final alpha: the alpha of each widget or panel up the chain, multiplied.</summary>
    static float Alpha(GameObject go)
    {
        float alpha = 1f;
        for (var t = go.transform; t != null; t = t.parent)
        {
            var rect = t.GetComponent<UIRect>();
            if (rect != null) alpha *= rect.alpha;
        }
        return alpha;
    }
    #endregion

    #region touches
    static void PointerAt(GameObject go)
    {
        var camera = GameObject.Find("Camera");
        // Without an object named Camera, the pointer is set to the object's world position
        // itself, whereas Unity's Input.mousePosition is in screen pixels.
        Input.mousePosition = camera == null ? go.transform.position : camera.GetComponent<Camera>().WorldToScreenPoint(go.transform.position);
    }

    static void Press(GameObject go)
    {
        PointerAt(go);
        UICamera.hoveredObject = go;
        go.SendMessage("OnPress", true);
        if (UICamera.selectedObject != go) UICamera.selectedObject = go;
    }

    static void Click(GameObject go)
    {
        // Press, release and click all reach the object by SendMessage within one frame, whereas
        // NGUI's UICamera raycasts and sends them as input arrives.
        Press(go);
        go.SendMessage("OnPress", false);
        go.SendMessage("OnClick");
        Frames(1);
    }

    static void Drag(GameObject go, Vector2 delta)
    {
        const int steps = 5;
        Press(go);
        Frames(1);
        go.SendMessage("OnDragStart");
        for (int i = 0; i < steps; i++)
        {
            Vector2 step = delta / steps;
            Input.mousePosition += (Vector3)step;
            UICamera.currentTouch = new UICamera.MouseOrTouch { delta = step };
            Input.touches = new[] { new Touch { phase = TouchPhase.Moved, position = Input.mousePosition, deltaPosition = step } };
            go.SendMessage("OnDrag", step);
            Frames(1);
        }
        Input.touches = new Touch[0];
        go.SendMessage("OnDragEnd");
        go.SendMessage("OnPress", false);
        Frames(1);
    }

    /// <summary>Two fingers on the object spread apart (factor above 1) or close in, over five frames,
    /// as Lean Touch reports it.</summary>
    static void Pinch(GameObject go, float factor)
    {
        PointerAt(go);
        UICamera.hoveredObject = go;
        Lean.Touch.LeanTouch.PinchScale = Mathf.Pow(factor, 0.2f);
        Frames(5);
        Lean.Touch.LeanTouch.PinchScale = 1f;
        Frames(1);
    }

    static void Hold(GameObject go)
    {
        Press(go);
        Frames(Mathf.RoundToInt(1f / FrameTime));
        go.SendMessage("OnLongPress");
        go.SendMessage("OnPress", false);
        Frames(1);
    }
    #endregion

    #region show
    void Show()
    {
        Output("screen " + Screen.width + "x" + Screen.height + (Screen.fullScreen ? ", full screen" : ""));
        var eye = Camera.main;
        if (eye != null) Output("3-D camera at " + Round(eye.transform.position) + ", turned " + Round(eye.transform.eulerAngles));
        foreach (var r in Host.SceneRoots.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Renderer>()).Where(r => r != null && r.material.mainTexture != null))
            Output("3-D " + r.name + " [texture " + r.material.mainTexture.width + "x" + r.material.mainTexture.height + "]");
        foreach (var root in Host.SceneRoots.Where(g => g.activeInHierarchy && g.name == "UI Root"))
            Show(root, 0);
    }

    static string Round(Vector3 v)
    {
        return string.Join(",", new[] { v.x, v.y, v.z }.Select(f => f.ToString("0", CultureInfo.InvariantCulture)));
    }

    void Show(GameObject go, int depth)
    {
        var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        var input = go.GetComponent<UIInput>();
        var label = go.GetComponent<UILabel>();
        var texture = go.GetComponent<UITexture>();
        var sprite = go.GetComponent<UISprite>();
        var toggle = go.GetComponent<UIToggle>();
        if (input != null) line.Append(" [input \"").Append(input.value).Append("\"]");
        else if (label != null) line.Append(" \"").Append(label.text.Replace("\n", "\\n")).Append('"');
        if (texture != null) line.Append(texture.mainTexture == null ? " [texture none]" : " [texture " + texture.mainTexture.width + "x" + texture.mainTexture.height + "]");
        if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) line.Append(" [sprite ").Append(sprite.spriteName).Append(']');
        if (toggle != null) line.Append(toggle.value ? " [on]" : " [off]");
        var at = go.transform.localPosition;
        if (go.GetComponent<Collider>() != null) line.Append(" [at ").Append(at.x.ToString("0", CultureInfo.InvariantCulture)).Append(',').Append(at.y.ToString("0", CultureInfo.InvariantCulture)).Append(']');
        float alpha = Alpha(go);
        if (alpha < 0.999f) line.Append(" [alpha ").Append(alpha.ToString("0.00", CultureInfo.InvariantCulture)).Append(']');
        Output(line.ToString());
        foreach (Transform child in go.transform)
            if (child.gameObject.activeSelf) Show(child.gameObject, depth + 1);
    }
    #endregion
}
