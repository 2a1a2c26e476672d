/*
 * The start: registers the menu scene, loads it as the engine would, then reads one command a line
 * from standard input, runs it and one frame, and prints what it shows; the engine's log lines are
 * printed as they come. End of input quits.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        Console.WriteLine("ready");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            try { Run(line.Trim()); }
            catch (Exception e) { Console.WriteLine("? " + e.GetBaseException().Message); }
        }
        Application.Quit();
    }

    public static void Start()
    {
        Host.RegisterScene("MenuBasique", MenuScene.Build);
        SceneManager.LoadScene(0);
        Host.Frame();
        Host.Frame();
    }

    public static void Run(string line)
    {
        var words = line.Split(' ', 3);
        string command = words[0], path = words.Length > 1 ? words[1] : null, rest = words.Length > 2 ? words[2] : "";
        float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);
        switch (command)
        {
            case "click":
                var go = Find(path);
                if (!go.activeInHierarchy) { Console.WriteLine(path + " is not shown"); break; }
                go.GetComponent<Button>().onClick.Invoke();
                break;
            case "type":
                var field = Find(path).GetComponent<InputField>();
                field.text = rest;
                field.onEndEdit.Invoke(rest);
                break;
            case "slide":
                Find(path).GetComponent<Slider>().value = F(rest);
                break;
            case "drag":
                var xy = rest.Split(' ');
                var dragged = Find(path);
                Host.SetMouse(new Vector3(F(xy[0]), F(xy[1])));
                dragged.SendMessage("OnMouseDrag");
                dragged.SendMessage("OnMouseUp");
                break;
            case "key":
                Host.PressKey(Enum.Parse<KeyCode>(path));
                break;
            case "call":
                var parts = rest.Split(' ', 2);
                var names = parts[0].Split('.');
                var target = Find(path).GetComponent(names[0]);
                var args = parts.Length > 1 ? new object[] { parts[1] } : new object[0];
                var method = target.GetType().GetMethods().First(m => m.Name == names[1] && m.GetParameters().Length == args.Length);
                args = args.Select((a, i) => Convert(a, method.GetParameters()[i].ParameterType)).ToArray();
                var result = method.Invoke(target, args);
                if (method.ReturnType != typeof(void)) Console.WriteLine("= " + result);
                break;
            case "wait":
                Host.Run(F(path));
                return;
            case "show":
                var roots = path == null ? SceneManager.GetActiveScene().GetRootGameObjects() : new[] { Find(path) };
                foreach (var root in roots) Show(root.transform, "");
                break;
            case "quit":
                Application.Quit();
                return;
            default:
                Console.WriteLine("? unknown command " + command);
                return;
        }
        Host.Frame();
    }

    static object Convert(object arg, Type type) =>
        type.IsEnum ? Enum.Parse(type, (string)arg) : System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);

    // Names from a scene root separated by '/', NAME[N] for the N-th child so named; a single name
    // that is no root finds the first active object of that name.
    public static GameObject Find(string path)
    {
        var names = path.Split('/');
        var roots = SceneManager.GetActiveScene().GetRootGameObjects();
        var go = roots.FirstOrDefault(r => r.name == names[0] && r.activeInHierarchy) ?? roots.FirstOrDefault(r => r.name == names[0]);
        if (go == null && names.Length == 1)
            go = roots.SelectMany(r => r.GetComponentsInChildren<Transform>()).Select(t => t.gameObject).FirstOrDefault(g => g.name == path);
        foreach (var name in names.Skip(1))
        {
            var n = name.Split('[', ']');
            int index = n.Length > 1 ? int.Parse(n[1]) : 0;
            go = Enumerable.Range(0, go.transform.childCount).Select(go.transform.GetChild).Where(c => c.name == n[0]).ElementAt(index).gameObject;
        }
        return go ?? throw new ArgumentException("no object " + path);
    }

    static void Show(Transform t, string indent)
    {
        if (!t.gameObject.activeInHierarchy) return;
        var parts = t.gameObject.GetComponents<Component>().Select(Part).Where(p => p != null);
        Console.WriteLine(indent + t.name + " " + t.position + " " + string.Join(" ", parts));
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }

    static string Part(Component c) => c switch
    {
        Text text => "text=\"" + text.text + "\"",
        InputField input => "input=\"" + input.text + "\"",
        GUIText label => "text=\"" + label.text + "\"",
        Slider slider => "value=" + slider.value.ToString(CultureInfo.InvariantCulture),
        Image image => "image" + (image.sprite != null ? "=" + image.sprite.name : "") + (image.fillAmount < 1 ? " fill=" + image.fillAmount.ToString("F3", CultureInfo.InvariantCulture) : ""),
        Animator animator => "state=" + animator.CurrentState + (animator.LastTrigger != null ? " trigger=" + animator.LastTrigger : ""),
        AudioSource audio => "volume=" + audio.volume.ToString(CultureInfo.InvariantCulture) + " played=" + audio.OneShots.Count,
        Button _ => "button",
        _ => null,
    };
}
