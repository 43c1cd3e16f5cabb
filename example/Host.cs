// The host's part: what Unity does when it loads a scene and runs frames, fed by typed commands.
// It holds no game rules.
using System.Collections;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Reads one command per line from standard input and turns each into one or more engine frames;
/// game code sees a command only through Input, UI components and scene objects.
/// </summary>
public class Host
{
    public static void Main(string[] args)
    {
        int platform = Array.IndexOf(args, "--platform");
        // The word after --platform must name a RuntimePlatform value; otherwise
        // Application.platform keeps its default.
        if (platform >= 0 && Enum.TryParse(args[platform + 1], out RuntimePlatform chosen)) Application.platform = chosen;
        var host = new Host();
        string line;
        while (!Application.quit && (line = Console.ReadLine()) != null) host.Command(line);
    }

    public Host()
    {
        Application.quit = false;
        // Set before the first load, because Engine.Load builds every scene, this one included, by
        // calling sceneLoader.
        SceneManager.sceneLoader = Scenes.Build;
        Engine.Load("StartScene");
    }

    /// <summary>Runs one frame with the command as its input; frames N runs N frames.</summary>
    public void Command(string line)
    {
        // The line splits into at most three parts, so the text of a type command keeps its
        // spaces: "type username a b" gives ["type", "username", "a b"].
        var words = line.Trim().Split(' ', 3);
        // "frames 5" gives 5, and any other command or an unparsable count gives 1; "frames 0"
        // still runs one frame, because the first frame always runs.
        int count = words[0] == "frames" && words.Length > 1 && int.TryParse(words[1], out int n) ? n : 1;
        // The command runs inside the first frame, after pending Start calls and before physics
        // and Update.
        Engine.Frame(() => Run(line, words));
        for (int i = 1; i < count; i++) Engine.Frame();
    }

    static void Run(string line, string[] words)
    {
        try
        {
            switch (words[0])
            {
                case "click":
                    var button = Active(words[1]).GetComponent<Button>();
                    if (button.interactable) button.onClick.Invoke();
                    break;
                case "type":
                    Active(words[1]).GetComponent<InputField>().text = words.Length > 2 ? words[2] : "";
                    break;
                case "key":
                    if (words[1] == "escape") Input.keyDown = KeyCode.Escape;
                    break;
                case "point":
                case "release":
                    Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
                    // point moves the pointer with the button held, and release moves it and lets
                    // go; X and Y are screen pixels.
                    Input.mouseUp = words[0] == "release";
                    break;
                case "frames":
                    break;
                case "show":
                    if (words.Length > 1) Show(Active(words[1]));
                    else
                        foreach (GameObject g in UnityEngine.Object.FindObjectsOfType(typeof(GameObject)))
                            Console.WriteLine($"{g.name} [{g.tag}] {g.transform.position}");
                    break;
                case "add":
                    // The component type is looked up by full name in the assembly that holds
                    // balldesign; an unknown name throws, and the catch below reports it.
                    Active(words[2]).AddComponent(typeof(balldesign).Assembly.GetType(words[1], true));
                    break;
                default:
                    Console.WriteLine("commands: click NAME, type NAME TEXT, key escape, point X Y, release X Y, frames N, show [NAME], add COMPONENT NAME");
                    break;
            }
        }
        catch (Exception e)
        {
            Console.WriteLine($"cannot {line}: {e.Message}");
        }
    }

    /// <summary>
    /// Find sees only active objects, so a child of an inactive object, such as a button in a
    /// hidden dialog, cannot be reached; the thrown message ends up in Run's catch.
    /// </summary>
    static GameObject Active(string name) => GameObject.Find(name) ?? throw new NullReferenceException("no active object " + name);

    static void Show(GameObject target)
    {
        const BindingFlags fields = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static | BindingFlags.DeclaredOnly;
        foreach (var component in target.GetComponents<Component>())
        {
            Console.WriteLine(component.GetType().Name);
            // Walks from the component's own type up to, but not including, Component, taking each
            // type's declared fields, so inherited private fields are printed once and Component's
            // and Object's are not.
            for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(fields).Where(f => !f.Name.StartsWith('<')))
                    Console.WriteLine($"  {field.Name} = {Format(field.GetValue(field.IsStatic ? null : component))}");
            foreach (var property in component.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
                Console.WriteLine($"  {property.Name} = {Format(property.GetValue(component))}");
        }
    }

    /// <summary>
    /// The string case must come before IEnumerable, or a string would print as a list of its
    /// characters; lists and arrays format their items the same way, so new[] { 1, 2 } prints [1,
    /// 2].
    /// </summary>
    static string Format(object value) => value switch
    {
        null => "null",
        string s => s,
        IEnumerable items => "[" + string.Join(", ", items.Cast<object>().Select(Format)) + "]",
        _ => value.ToString()
    };
}
