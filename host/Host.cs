// The host's side of Unity: it loads the scenes that SceneBuilder builds, runs frames of the
// player loop, turns commands into input and presses of the scene's controls (only as a user
// could press them) and prints the screen (the active Texts). Program feeds it standard input; the
// tests drive it directly.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Host
{
    public const float FrameSeconds = 1f / 30f;
    public static readonly string DefaultUniverseFile = Path.Combine(AppContext.BaseDirectory, "universe.txt");
    public bool quit;
    private readonly bool realTime;
    private readonly Stopwatch clock = new Stopwatch();
    private Dropdown openList;

    /// <summary>realTime paces frames to 30 a second; without it frames run back to back.</summary>
    public Host(string universeFile, bool realTime)
    {
        this.realTime = realTime;
        PlayerLoop.sceneLoader = index => index == 0 ? new[] { SceneBuilder.BuildLoadingScene() } : SceneBuilder.BuildMainScene(universeFile);
        // Unity's script execution order: the universe is loaded and moved before anything reads it.
        PlayerLoop.executionOrder[typeof(UniverseManager)] = -100;
        Application.quitHandler = () => quit = true;
    }

    /// <summary>Loads scene 0, as the player does at start.</summary>
    public void Start()
    {
        PlayerLoop.LoadScene(0);
    }

    /// <summary>Runs count frames, and more while a scene loaded by the last has not run its first.</summary>
    public void RunFrames(int count)
    {
        for (int i = 0; (i < count || PlayerLoop.firstFramePending) && !quit; i++)
        {
            clock.Restart();
            PlayerLoop.RunFrame();
            Input.mouseButtonDown[0] = false;
            Input.mouseButtonUp[0] = false;
            Input.mouseScrollDelta = Vector2.zero;
            Input.keysDown.Clear();
            double left = FrameSeconds - clock.Elapsed.TotalSeconds;
            if (realTime && left > 0) System.Threading.Thread.Sleep(TimeSpan.FromSeconds(left));
        }
    }

    public void RunSeconds(double seconds)
    {
        var watch = Stopwatch.StartNew();
        while (watch.Elapsed.TotalSeconds < seconds && !quit)
        {
            RunFrames(1);
            // Frames run back to back without real time: a short pause keeps their count down.
            if (!realTime) System.Threading.Thread.Sleep(5);
        }
    }

    /// <summary>Runs one command line; returns what it printed.</summary>
    public string Execute(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return "";
        string output = "";
        try
        {
            switch (w[0])
            {
                case "wait":
                    if (w[1].EndsWith("s")) RunSeconds(Num(w[1].TrimEnd('s')));
                    else RunFrames(int.Parse(w[1]));
                    break;
                case "press":
                    output = Press(w[1], w.Length > 2 ? w[2] : null);
                    break;
                case "tap":
                    Tap(Num(w[1]), Num(w[2]));
                    break;
                case "drag":
                    Drag(Num(w[1]), Num(w[2]), Num(w[3]), Num(w[4]));
                    break;
                case "scroll":
                    Input.mouseScrollDelta = new Vector2(0, Num(w[1]));
                    RunFrames(1);
                    break;
                case "key":
                    Input.keysDown.Add((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
                    RunFrames(1);
                    break;
                case "where":
                    string name = string.Join(" ", w, 1, w.Length - 1);
                    Vector3 p = Camera.main.WorldToScreenPoint(Find(name).transform.position);
                    output = string.Format(CultureInfo.InvariantCulture, "{0} at {1:F0} {2:F0} (depth {3:G3})", name, p.x, p.y, p.z);
                    break;
                case "show":
                    output = ShowScreen();
                    break;
                case "quit":
                    quit = true;
                    break;
                default:
                    output = "unknown command: " + w[0];
                    break;
            }
        }
        catch (Exception e)
        {
            output = "error: " + (e is TargetInvocationException ? e.InnerException : e).Message;
        }
        if (output.Length > 0) Console.WriteLine(output);
        return output;
    }

    /// <summary>
    /// Presses the control at path as a user can, only while its object is active in the hierarchy
    /// and the control enabled and interactable. A Button runs its On Click list (held down for
    /// value seconds when it has pointer entries); a Dropdown opens or closes its list, or takes
    /// the option numbered value (when its item, if it has items, is interactable), as a press on
    /// that item of its open list does; a Slider takes value.
    /// </summary>
    private string Press(string path, string value)
    {
        GameObject go = Find(path);
        Selectable control = go.GetComponent<Selectable>();
        if (!CanPress(control)) return path + " can't be pressed";
        Dropdown owner = go.transform.parent?.GetComponentInParent<Dropdown>();
        if (control is Toggle && owner != null)
        {
            for (int i = 0; i < go.transform.parent.childCount; i++)
                if (go.transform.parent.GetChild(i) == go.transform) value = i.ToString(CultureInfo.InvariantCulture);
            control = owner;
            go = owner.gameObject;
        }
        PointerEvents pointer = go.GetComponent<PointerEvents>();
        if (control is Dropdown list)
        {
            if (value == null && openList != list)
            {
                openList = list;
                list.Show();
                pointer?.down.Invoke();
            }
            else
            {
                int option = value == null ? list.value : int.Parse(value);
                if (option < 0 || option >= list.options.Count) return path + " has no option " + option;
                if (list.template != null && !list.template.GetChild(option).GetComponent<Selectable>().interactable) return path + " can't be pressed";
                openList = null;
                list.Hide();
                list.value = option;
                pointer?.up.Invoke();
            }
        }
        else if (control is Slider slider)
        {
            slider.value = Mathf.Clamp(Num(value), slider.minValue, slider.maxValue);
        }
        else if (control is Button button)
        {
            if (pointer != null)
            {
                pointer.down.Invoke();
                if (value != null) RunSeconds(Num(value));
                else RunFrames(1);
                pointer.up.Invoke();
            }
            button.onClick.Invoke();
        }
        RunFrames(1);
        return "";
    }

    private static bool CanPress(Selectable control)
    {
        return control != null && control.isActiveAndEnabled && control.interactable;
    }

    private void Tap(float x, float y)
    {
        Input.mousePosition = new Vector3(x, y, 0);
        Input.mouseButton[0] = true;
        Input.mouseButtonDown[0] = true;
        RunFrames(1);
        Input.mouseButton[0] = false;
        Input.mouseButtonUp[0] = true;
        RunFrames(1);
    }

    private void Drag(float x1, float y1, float x2, float y2)
    {
        Input.mousePosition = new Vector3(x1, y1, 0);
        Input.mouseButton[0] = true;
        Input.mouseButtonDown[0] = true;
        RunFrames(1);
        RunSeconds(0.25);
        for (int i = 1; i <= 10; i++)
        {
            Input.mousePosition = new Vector3(x1 + (x2 - x1) * i / 10f, y1 + (y2 - y1) * i / 10f, 0);
            RunFrames(1);
        }
        Input.mouseButton[0] = false;
        Input.mouseButtonUp[0] = true;
        RunFrames(1);
    }

    /// <summary>
    /// The screen as text: every active, non-empty Text with its object's path, marked when it is
    /// on a control (or the label of one) that can't be pressed, and the options of an open list
    /// (a list with items shows them instead).
    /// </summary>
    public string ShowScreen()
    {
        var sb = new StringBuilder();
        foreach (GameObject root in PlayerLoop.Roots) ShowTexts(root, root.name, sb);
        return sb.ToString().TrimEnd();
    }

    private void ShowTexts(GameObject go, string path, StringBuilder sb)
    {
        if (!go.activeSelf) return;
        Text text = go.GetComponent<Text>();
        Selectable control = go.GetComponent<Selectable>() ?? go.transform.parent?.GetComponent<Selectable>();
        if (text != null && text.enabled && !string.IsNullOrWhiteSpace(text.text))
            sb.AppendLine(path + ": " + text.text.Replace("\n", " | ") + (control == null || CanPress(control) ? "" : " [can't be pressed]"));
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            ShowTexts(child, path + "/" + child.name, sb);
        }
        Dropdown list = go.GetComponent<Dropdown>();
        if (list != null && list == openList && list.template == null)
            for (int i = 0; i < list.options.Count; i++) sb.AppendLine(path + " option " + i + ": " + list.options[i]);
    }

    /// <summary>The object at a path of names from a root, such as Canvas/mainMenu.</summary>
    public static GameObject Find(string path)
    {
        int slash = path.IndexOf('/');
        foreach (GameObject root in PlayerLoop.Roots)
        {
            if (root.name == path) return root;
            Transform t = slash > 0 && root.name == path.Substring(0, slash) ? root.transform.Find(path.Substring(slash + 1)) : null;
            if (t != null) return t.gameObject;
        }
        GameObject found = null;
        foreach (GameObject root in PlayerLoop.Roots) found = found ?? Search(root, path);
        if (found == null) throw new ArgumentException("no object " + path);
        return found;
    }

    private static GameObject Search(GameObject go, string name)
    {
        if (go.name == name) return go;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject found = Search(go.transform.GetChild(i).gameObject, name);
            if (found != null) return found;
        }
        return null;
    }

    /// <summary>The scene's first component of the named type, active or not.</summary>
    public static Component FindComponent(string typeName)
    {
        foreach (GameObject root in PlayerLoop.Roots)
        {
            Component found = SearchComponent(root, typeName);
            if (found != null) return found;
        }
        return null;
    }

    private static Component SearchComponent(GameObject go, string typeName)
    {
        foreach (Component c in go.GetComponents<Component>())
            if (c.GetType().Name == typeName) return c;
        for (int i = 0; i < go.transform.childCount; i++)
        {
            Component found = SearchComponent(go.transform.GetChild(i).gameObject, typeName);
            if (found != null) return found;
        }
        return null;
    }

    private static float Num(string s)
    {
        return float.Parse(s, CultureInfo.InvariantCulture);
    }
}
