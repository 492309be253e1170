// The start: the host's part of the game, as the VR runtime and the player would do it. It loads
// the build's scenes, turns the head, gazes, presses the headset button and keys, takes the headset
// off and on, and shows objects and the screen as a debug inspector would.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VRStandardAssets.Utils;

public class Host
{
    private VRInteractiveItem gazed;

    public Host(int seed)
    {
        Engine.Reset(seed);
        Scenes.Register();
        SceneManager.LoadScene("SplashScreen");
        Engine.EndFrame();
    }

    /// <summary>Runs one command line; see the README for the commands.</summary>
    public void Run(string line)
    {
        var a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (a.Length == 0) return;
        var form = Form(a);
        if (form != null)
        {
            Console.WriteLine("usage: " + form);
            return;
        }
        var head = Camera.main?.transform;
        var named = a.Length > 1 ? Engine.Find(a[1]) : null;
        if (named == null && (a[0] == "show" || a[0] == "press" || a[0] == "look" && a.Length == 2))
        {
            Console.WriteLine("no object " + (a.Length > 1 ? a[1] : ""));
            return;
        }
        switch (a[0])
        {
            case "wait":
                for (int i = (int)Math.Round(Number(a[1]) * 60); i > 0 && !Engine.quit; i--)
                {
                    Gaze();
                    Engine.Frame();
                }
                break;
            case "look" when head == null:
                Console.WriteLine("no head in this scene");
                break;
            case "look":
                var target = a.Length == 4 ? new Vector3(Number(a[1]), Number(a[2]), Number(a[3])) : named.transform.position;
                head.rotation = Quaternion.LookRotation(target - head.position);
                Gaze();
                break;
            case "click":
                gazed?.Click();
                head?.GetComponent<VRInput>()?.Click();
                break;
            case "doubleclick":
                gazed?.DoubleClick();
                break;
            case "key":
                Input.Press(Enum.Parse<KeyCode>(a[1], true));
                break;
            case "headset":
                OVRPlugin.userPresent = a[1] == "on";
                break;
            case "focus":
                Engine.Broadcast("OnApplicationFocus", a[1] == "on");
                break;
            case "pause":
                Engine.Broadcast("OnApplicationPause", a[1] == "on");
                break;
            case "press":
                Press(named, a[2], a.Skip(3).ToArray<object>());
                break;
            case "show":
                Show(named);
                break;
            case "screen":
                foreach (var label in GUI.labels) Console.WriteLine("label: " + label);
                foreach (var text in Object.FindObjectsOfType(typeof(Text)).Cast<Text>().Where(t => t.enabled))
                    Console.WriteLine($"{text.name}: \"{text.text}\" {text.color}");
                Console.WriteLine("render scale " + UnityEngine.VR.VRSettings.renderScale.ToString(CultureInfo.InvariantCulture));
                break;
            default:
                Console.WriteLine("unknown command: " + a[0]);
                break;
        }
    }

    private static float Number(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    private static bool IsNumber(string s) => float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out _);

    /// <summary>The README's form of a command whose arguments do not fit it, else null.</summary>
    private static string Form(string[] a) => a[0] switch
    {
        "wait" when a.Length != 2 || !IsNumber(a[1]) => "wait SECONDS",
        "look" when a.Length != 2 && (a.Length != 4 || !a.Skip(1).All(IsNumber)) => "look NAME or look X Y Z",
        "key" when a.Length != 2 || !Enum.GetNames<KeyCode>().Contains(a[1], StringComparer.OrdinalIgnoreCase) => "key KEY",
        "headset" or "focus" or "pause" when a.Length != 2 || a[1] != "on" && a[1] != "off" => a[0] + " off|on",
        "press" when a.Length < 3 => "press NAME METHOD [ARG]",
        _ => null
    };

    /// <summary>The gaze moves Over/Out to the interactive item that the head's ray hits.</summary>
    private void Gaze()
    {
        var head = Camera.main?.transform;
        VRInteractiveItem item = null;
        if (head != null && Physics.Raycast(head.position, head.forward, out var hit))
            item = hit.collider.GetComponent<VRInteractiveItem>();
        if (item == gazed) return;
        gazed?.Out();
        gazed = item;
        item?.Over();
    }

    /// <summary>A UI button wired to a public method: every component of the object that has it.</summary>
    private static void Press(GameObject target, string method, object[] args)
    {
        var calls = target.GetComponents<Component>()
            .Select(c => (c, m: c.GetType().GetMethod(method, args.Select(x => typeof(string)).ToArray())))
            .Where(x => x.m != null).ToList();
        if (calls.Count == 0) Console.WriteLine($"no method {method} on {target.name}");
        foreach (var (c, m) in calls) m.Invoke(c, args);
    }

    private static void Show(GameObject g)
    {
        Console.WriteLine($"{g.name}: active {g.activeSelf} layer {g.layer} tag {g.tag} {g.transform}");
        foreach (var c in g.GetComponents<Component>().Where(c => !(c is Transform)))
        {
            if (c.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(Object))
            {
                Console.WriteLine($"  {c.GetType().Name}: {c}");
                continue;
            }
            var fields = c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Where(f => f.DeclaringType.IsSubclassOf(typeof(MonoBehaviour)) && (f.IsPublic || f.IsDefined(typeof(SerializeField))));
            Console.WriteLine($"  {c.GetType().Name}: " + string.Join(" ", fields.Select(f => $"{f.Name}={Format(f.GetValue(c))}")));
        }
    }

    private static string Format(object value) => value switch
    {
        null => "null",
        Object o => o.name,
        float f => f.ToString("0.##", CultureInfo.InvariantCulture),
        string s => s,
        IEnumerable list => "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]",
        _ => value.ToString()
    };
}
