using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host that starts the game in the stand-in: it loads scene 0 and runs the typed commands, one a
/// line, until the game quits or the input ends.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.quitRequested && (line = Console.ReadLine()) != null)
        {
            Run(line, Console.Out);
        }
    }

    /// <summary>
    /// Clears the engine and asks for scene 0, which the first frame loads.
    /// </summary>
    public static void Start()
    {
        Engine.Reset();
        Scenes.Register();
        SceneManager.LoadScene(0);
    }

    /// <summary>
    /// Runs one command; a line it can't carry out gets one line of error.
    /// </summary>
    public static void Run(string line, TextWriter output)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        try
        {
            switch (words[0])
            {
                case "frames":
                    for (int i = int.Parse(words[1]); i > 0 && !Engine.quitRequested; i--)
                    {
                        Engine.Frame();
                    }
                    break;
                case "key":
                    Input.Press(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "hold":
                    Input.Hold(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "release":
                    Input.Release(Enum.Parse<KeyCode>(words[1]));
                    break;
                case "axis":
                    Input.SetAxis(string.Join(" ", words[1..^1]), Number(words[^1]));
                    break;
                case "point":
                    Point(Find(words[1]), words[2]);
                    break;
                case "slider":
                    Find(words[1]).GetComponent<Slider>().value = Number(words[2]);
                    break;
                case "call":
                    Call(Find(words[1]), words[2]);
                    break;
                case "show":
                    Show(output, words.Length > 1 ? Find(words[1]) : null);
                    break;
                default:
                    throw new ArgumentException("unknown command");
            }
        }
        catch (Exception e)
        {
            output.WriteLine("error: " + line.Trim() + ": " + (e.InnerException ?? e).Message);
        }
    }

    /// <summary>
    /// The active object of that name in the scenes loaded.
    /// </summary>
    public static GameObject Find(string name)
    {
        return Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy)
            ?? throw new ArgumentException("no active object " + name);
    }

    /// <summary>
    /// Makes the pointer call on the object, as the EventSystem would.
    /// </summary>
    static void Point(GameObject target, string action)
    {
        PointerEventData data = new PointerEventData();
        switch (action)
        {
            case "enter":
                Array.ForEach(target.GetComponents<IPointerEnterHandler>(), h => h.OnPointerEnter(data));
                break;
            case "exit":
                Array.ForEach(target.GetComponents<IPointerExitHandler>(), h => h.OnPointerExit(data));
                break;
            case "down":
                Array.ForEach(target.GetComponents<IPointerDownHandler>(), h => h.OnPointerDown(data));
                break;
            case "click":
                Array.ForEach(target.GetComponents<IPointerClickHandler>(), h => h.OnPointerClick(data));
                break;
            default:
                throw new ArgumentException("no pointer action " + action);
        }
    }

    /// <summary>
    /// Calls a public method with no arguments on a component of the object, as a button's onClick
    /// entry does.
    /// </summary>
    static void Call(GameObject target, string method)
    {
        foreach (Component component in target.GetComponents<Component>())
        {
            MethodInfo found = component.GetType().GetMethod(method, Type.EmptyTypes);
            if (found != null)
            {
                found.Invoke(component, null);
                return;
            }
        }
        throw new ArgumentException("no public method " + method + " on " + target.name);
    }

    /// <summary>
    /// Prints the scene's build index, then each active object (or the one given): its name, place,
    /// angles, and what its text, slider, camera, sound and material show.
    /// </summary>
    static void Show(TextWriter output, GameObject only)
    {
        output.WriteLine("scene " + Engine.activeScene);
        foreach (GameObject obj in Engine.objects.Where(o => o.activeInHierarchy && (only == null || o == only)))
        {
            string line = obj.name + " " + Format(obj.transform.position) + " " + Format(obj.transform.localEulerAngles);
            foreach (Component component in obj.GetComponents<Component>())
            {
                switch (component)
                {
                    case Text text:
                        line += " text \"" + text.text + "\"";
                        break;
                    case TextMeshProUGUI text:
                        line += " text \"" + text.text + "\" color " + Format(text.color);
                        break;
                    case Slider slider:
                        line += " value " + Format(slider.value);
                        break;
                    case Camera camera:
                        line += camera.orthographic ? " orthographic" : " perspective";
                        break;
                    case AudioSource audio when audio.isPlaying:
                        line += " playing " + audio.clip.name;
                        break;
                    case Renderer renderer:
                        Material material = renderer.sharedMaterial;
                        line += " color " + Format(material.color)
                            + string.Concat(material.floats.Select(p => " " + Shader.Name(p.Key) + "=" + Format(p.Value)));
                        break;
                }
            }
            output.WriteLine(line);
        }
    }

    static float Number(string word) => float.Parse(word, CultureInfo.InvariantCulture);

    static string Format(float value) => (Math.Round(value, 2) + 0.0).ToString("0.##", CultureInfo.InvariantCulture);

    static string Format(Vector3 v) => "(" + Format(v.x) + ", " + Format(v.y) + ", " + Format(v.z) + ")";

    static string Format(Color c) => "(" + Format(c.r) + ", " + Format(c.g) + ", " + Format(c.b) + ", " + Format(c.a) + ")";
}
