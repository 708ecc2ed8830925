using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The host: does Unity's part for the editor scene. It builds the scene root, then runs the commands read from
/// standard input (click, type, drag, key, wait, show), stepping frames between them.
/// </summary>
public static class Host
{
    static Transform sCanvas;

    static void Main()
    {
        BuildScene();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Execute(line);
            }
            catch (Exception e)
            {
                Console.WriteLine("error: " + (e.GetType() == typeof(Exception) ? e.Message : e.ToString()));
            }
        }
    }

    /// <summary>The scene root the game assumes: Canvas, BackGround, main camera, then EditScene.</summary>
    public static void BuildScene()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        sCanvas = canvas.transform;
        GameObject bg = new GameObject("BackGround");
        bg.AddComponent<RectTransform>().sizeDelta = new Vector2(1920, 1080);
        bg.transform.SetParent(sCanvas, false);
        bg.AddComponent<Image>();
        bg.AddComponent<Button>();
        GameObject cam = new GameObject("Main Camera");
        cam.AddComponent<Camera>();
        cam.tag = "MainCamera";
        // Last: its Awake loads the level list under the Canvas.
        new GameObject("EditScene").AddComponent<EditScene>();
        Player.Step(1 / 60f);
    }

    /// <summary>Runs one command line, then steps 0.1 s (wait steps its own time, show none).</summary>
    public static void Execute(string line)
    {
        string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0 || a[0].StartsWith("#")) return;
        if (a[0] == "wait") Player.Step(F(a[1]));
        else if (a[0] == "show") Show(a.Length > 1 ? Find(a[1]) : sCanvas, "");
        else { Run(a, line); Player.Step(0.1f); }
    }

    static void Run(string[] a, string line)
    {
        switch (a[0])
        {
            case "click":
                Button button = Find(a[1]).GetComponent<Button>();
                if (!button.interactable) throw new Exception(a[1] + " is not interactable");
                button.onClick.Invoke();
                break;
            case "type":
                string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
                string text = parts.Length > 2 ? parts[2] : "";
                InputField field = Find(a[1]).GetComponent<InputField>();
                field.text = text;
                field.onEndEdit.Invoke(text);
                break;
            case "drag":
                // As Unity's event system: the nearest object up the parents that handles the drag takes it.
                Transform target = Find(a[1]);
                while (target != null && target.GetComponent<IDragHandler>() == null) target = target.parent;
                if (target == null) throw new Exception(a[1] + " handles no drag");
                GameObject go = target.gameObject;
                PointerEventData e = new PointerEventData(null);
                for (int i = 2; i + 1 < a.Length; i += 2)
                {
                    Vector2 p = new Vector2(F(a[i]), F(a[i + 1]));
                    if (i == 2)
                    {
                        e.position = e.pressPosition = p;
                        foreach (IBeginDragHandler h in go.GetComponents<IBeginDragHandler>()) h.OnBeginDrag(e);
                        continue;
                    }
                    Player.Step(1 / 60f);
                    e.delta = p - e.position;
                    e.position = p;
                    foreach (IDragHandler h in go.GetComponents<IDragHandler>()) h.OnDrag(e);
                }
                foreach (IEndDragHandler h in go.GetComponents<IEndDragHandler>()) h.OnEndDrag(e);
                break;
            case "key":
                Input.Press(a[1]);
                break;
            default:
                throw new Exception("unknown command " + a[0]);
        }
    }

    static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

    static string N(float f) { return f.ToString("0.##", CultureInfo.InvariantCulture); }

    /// <summary>The first active object of that name under the Canvas (depth-first), or a path a/b/c below it.</summary>
    public static Transform Find(string name)
    {
        Transform t = name.Contains('/') ? sCanvas.Find(name) : Search(sCanvas, name);
        if (t == null) throw new Exception("no object " + name);
        return t;
    }

    static Transform Search(Transform parent, string name)
    {
        foreach (Transform c in parent)
        {
            if (!c.gameObject.activeSelf) continue;
            Transform t = c.name == name ? c : Search(c, name);
            if (t != null) return t;
        }
        return null;
    }

    /// <summary>One line an active object: name, Text, InputField text, position, size, z rotation.</summary>
    static void Show(Transform t, string indent)
    {
        Text label = t.GetComponent<Text>();
        InputField field = t.GetComponent<InputField>();
        RectTransform rt = t as RectTransform;
        Vector3 p = t.localPosition;
        float r = t.localEulerAngles.z;
        Console.WriteLine(indent + t.name + (label != null ? " \"" + label.text + "\"" : "")
            + (field != null ? " [" + field.text + "]" : "") + " @" + N(p.x) + "," + N(p.y)
            + (rt != null ? " " + N(rt.sizeDelta.x) + "x" + N(rt.sizeDelta.y) : "") + (r != 0 ? " r" + N(r) : ""));
        foreach (Transform c in t) if (c.gameObject.activeSelf) Show(c, indent + "  ");
    }
}
