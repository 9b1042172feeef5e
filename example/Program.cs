// The host's part, as the Unity editor's scenes and the player would play it: builds the menu scene
// and the game scene "Spillet" on the stand-in engine, then reads one command a line from standard
// input and prints the state after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Host
{
    public const string Menu = "Mainmenu";

    public static void Main()
    {
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Register();
        SceneManager.LoadScene(Menu);
        Run(0.1f);
        Print();
        string line;
        while ((line = Console.ReadLine()?.Trim()) != null)
        {
            if (line == "")
            {
                continue;
            }
            Console.WriteLine("> " + line);
            Command(line);
            Run(0.1f);
            Print();
        }
        PlayerPrefs.Save();
    }

    public static void Register()
    {
        SceneManager.Register(Menu, () => Wire(new GameObject(Menu).AddComponent<Mainmenu>()));
        SceneManager.Register("Spillet", () =>
        {
            GameObject player = new GameObject("Player");
            // SwipeDetector's ground is at y = -2.19.
            player.transform.localPosition = new Vector3(0, -2.19f, 0);
            player.AddComponent<Animator>();
            player.AddComponent<BoxCollider2D>();
            player.AddComponent<Rigidbody2D>().gravityScale = 0;
            Wire(player.AddComponent<SwipeDetector>());
            GameObject spawner = new GameObject("Spawneren");
            spawner.transform.parent = new GameObject("Bane").transform;
            Wire(spawner.AddComponent<Spawneren>());
        });
    }

    /// <summary>
    /// Wires each public GameObject, Text and Image field to a new object named after the field; blank
    /// objects stand for the missing art, and the flash image starts red and clear.
    /// </summary>
    static void Wire(MonoBehaviour behaviour)
    {
        foreach (FieldInfo field in behaviour.GetType().GetFields())
        {
            if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(behaviour, new GameObject(field.Name));
            }
            else if (field.FieldType == typeof(Text))
            {
                field.SetValue(behaviour, new GameObject(field.Name).AddComponent<Text>());
            }
            else if (field.FieldType == typeof(Image))
            {
                Image image = new GameObject(field.Name).AddComponent<Image>();
                image.color = new Color(1, 0, 0, 0);
                field.SetValue(behaviour, image);
            }
        }
    }

    /// <summary>
    /// Runs the engine for the given seconds at 60 frames a second.
    /// </summary>
    public static void Run(float seconds)
    {
        for (int frame = 0; frame < Math.Round(seconds * 60); frame++)
        {
            Engine.Frame(1 / 60f);
        }
    }

    /// <summary>
    /// A vertical touch stroke: it begins on one frame and ends the given pixels higher (or lower, when
    /// negative) on the next.
    /// </summary>
    public static void Swipe(float pixels)
    {
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(0, 500) } };
        Engine.Frame(1 / 60f);
        Input.touches = new[] { new Touch { phase = TouchPhase.Ended, position = new Vector2(0, 500 + pixels) } };
        Engine.Frame(1 / 60f);
        Input.touches = new Touch[0];
    }

    static MonoBehaviour[] Behaviours()
    {
        return SceneManager.objects.Select(o => o.GetComponent<MonoBehaviour>()).Where(b => b != null).ToArray();
    }

    static void Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (line == "swipe up" || line == "swipe down")
        {
            Swipe(line == "swipe up" ? 300 : -300);
        }
        else if (words.Length == 2 && words[0] == "wait" && float.TryParse(words[1], out float seconds))
        {
            Run(seconds);
        }
        else if (words.Length == 3 && words[0] == "set")
        {
            (MonoBehaviour behaviour, FieldInfo field) = Behaviours().Select(b => (b, b.GetType().GetField(words[1])))
                .FirstOrDefault(found => found.Item2 != null);
            if (field == null)
            {
                Console.WriteLine("unknown field: " + words[1]);
                return;
            }
            try
            {
                field.SetValue(behaviour, Convert.ChangeType(words[2], field.FieldType));
            }
            catch (Exception)
            {
                Console.WriteLine("cannot set " + words[1] + " to " + words[2]);
            }
        }
        else
        {
            BindingFlags buttons = BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly;
            (MonoBehaviour behaviour, MethodInfo button) = Behaviours().Select(b => (b, b.GetType().GetMethod(line, buttons, Type.EmptyTypes)))
                .FirstOrDefault(found => found.Item2 != null);
            if (button == null)
            {
                Console.WriteLine("unknown command: " + line);
                return;
            }
            button.Invoke(behaviour, null);
        }
    }

    /// <summary>
    /// The scene, each Text as "FIELD: text", the toggled objects that are shown and, in the game, the
    /// player and the obstacles spawned so far.
    /// </summary>
    static void Print()
    {
        Console.WriteLine("scene: " + SceneManager.current);
        string shown = "";
        foreach (MonoBehaviour behaviour in Behaviours())
        {
            foreach (FieldInfo field in behaviour.GetType().GetFields())
            {
                object value = field.GetValue(behaviour);
                if (value is Text text)
                {
                    Console.WriteLine("  " + field.Name + ": " + text.text);
                }
                // The spawner's GameObject fields are prefabs, not toggled objects.
                if (value is GameObject shownObject && shownObject.activeSelf && !(behaviour is Spawneren))
                {
                    shown += " " + field.Name;
                }
            }
        }
        Console.WriteLine("  shown:" + shown);
        SwipeDetector player = Behaviours().OfType<SwipeDetector>().FirstOrDefault();
        if (player != null)
        {
            Console.WriteLine("  player: y " + player.transform.localPosition.y + ", grounded " + player.grounded
                + ", NesteSlå " + player.NesteSlå + ", flashrod alpha " + player.flashrod.color.a);
            Console.WriteLine("  spawned:" + string.Concat(SceneManager.objects.Where(o => o.name.EndsWith("(Clone)"))
                .GroupBy(o => o.name).Select(clones => " " + clones.Key + " x" + clones.Count())));
        }
    }
}
