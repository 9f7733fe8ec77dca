// The start: builds scene 0 in code, runs its frames, turns typed commands into input and prints what is drawn.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

public static class Program
{
    private const string Help = "Commands: tap, left S, right S, wait S (S in seconds)\n";

    // Its fruit prefabs, sizes 0 to 10, are not scene objects.
    public static SuikaProperties Properties = ScriptableObject.CreateInstance<SuikaProperties>();

    /// <summary>
    /// Reading stops at end of input, when ReadLine gives null; each line's output is the display
    /// after that command, or the help text.
    /// </summary>
    public static void Main()
    {
        Console.WriteLine(Help + Start());
        for (string line = Console.ReadLine(); line != null; line = Console.ReadLine())
        {
            Console.WriteLine(Run(line));
        }
    }

    /// <summary>
    /// Builds the eleven fruit prefabs once, before any member of Program is used, and hands scene
    /// building to the host.
    /// </summary>
    static Program()
    {
        Properties.FruitObjects = new GameObject[11];
        Properties.CreateFruitEndIndex = 5;
        for (int size = 0; size < 11; size++)
        {
            GameObject fruit = Make("Fruit", "Fruit " + size);
            fruit.AddComponent<Rigidbody2D>();
            // Radius grows by 0.25 per size: size 0 is 0.25, size 10 is 2.75.
            fruit.AddComponent<Collider2D>().radius = 0.25f * (size + 1);
            FruitController controller = fruit.AddComponent<FruitController>();
            controller.Size = size;
            Set(controller, "_suikaProperties", Properties);
            Properties.FruitObjects[size] = fruit;
            // Taken off the host's list, the prefab is never drawn, stepped, sent messages or
            // killed by a scene load, so it outlives restarts.
            Host.Objects.Remove(fruit);
        }
        SceneManager.Builder = BuildScene;
    }

    public static string Start()
    {
        // LoadScene only raises a flag; the frame below does the load, wakes the new objects and
        // sends them Start.
        SceneManager.LoadScene(0);
        Host.Frame();
        return Show();
    }

    public static string Run(string command)
    {
        string[] words = command.Split(' ');
        float step = words[0] == "left" ? -1 : words[0] == "right" ? 1 : 0;
        float seconds;
        if (command == "tap")
        {
            // Press and release come in one go, with no frame run between, so the display shows
            // the effect straight away.
            InputAction.Send("Tap", 1);
            InputAction.Send("Tap", 0);
        }
        else if (words.Length == 2 && float.TryParse(words[1], out seconds) && (step != 0 || words[0] == "wait"))
        {
            if (step != 0)
            {
                InputAction.Send("Pos", step);
            }
            // Frames are 0.02 s, so wait 0.1 runs 5 frames, and a negative or tiny time runs none.
            for (int i = 0; i < Math.Round(seconds / 0.02f); i++)
            {
                Host.Frame();
            }
            if (step != 0)
            {
                InputAction.Send("Pos", 0);
            }
        }
        else
        {
            return Help;
        }
        return Show();
    }

    private static string Show()
    {
        string shown = "";
        // Objects print in the order they joined the host's list; inactive ones, such as Game Over
        // at first, are skipped.
        foreach (GameObject obj in Host.Objects.FindAll(o => o.activeSelf))
        {
            SpriteRenderer renderer = obj.GetComponent<SpriteRenderer>();
            TextMeshProUGUI text = obj.GetComponent<TextMeshProUGUI>();
            Vector3 position = obj.transform.position;
            if (renderer != null)
            {
                shown += $"{obj.name}: {renderer.sprite.name} ({position.x:0.00}, {position.y:0.00})\n";
            }
            if (text != null)
            {
                shown += text.text + "\n";
            }
        }
        return shown;
    }

    private static void BuildScene()
    {
        // The floor's top edge is at y 0 (centre -0.5, height 1), the surface that falling fruits
        // stop on.
        Make("Floor", null, 0, -0.5f).AddComponent<Collider2D>().size = new Vector3(8, 1);
        // A thin trigger across the box at y 6, tagged Out; a fruit overlapping it gets
        // OnTriggerStay2D each frame.
        GameObject line = Make("Out", null, 0, 6);
        line.tag = "Out";
        line.AddComponent<Collider2D>().isTrigger = true;
        line.GetComponent<Collider2D>().size = new Vector3(8, 0.1f);
        ItemGenerator generator = Make("Next", "", 3.5f, 7).AddComponent<ItemGenerator>();
        Set(generator, "_suikaProperties", Properties);
        CloudController cloud = Make("Cloud", "Cloud", 0, 7).AddComponent<CloudController>();
        Set(cloud, "_minCloudPos", -2.5f, "_maxCloudPos", 2.5f, "_cloudSpeed", 0.1f, "_itemGenerator", generator);
        TextMeshProUGUI score = Make("Score").AddComponent<TextMeshProUGUI>();
        score.text = "Score : 00000";
        GameObject gameOver = Make("Game Over");
        gameOver.AddComponent<TextMeshProUGUI>().text = "Game Over";
        gameOver.SetActive(false);
        InputManager input = Make("Input").AddComponent<InputManager>();
        // The stub's UnityEvent is a delegate, so each event is simply the cloud method it calls:
        // taps drop a fruit, the read position moves the cloud.
        Set(input, "_onTaps", new UnityEvent(cloud.DropFruit), "_readPosition", new UnityEvent<float>(cloud.MoveCloud));
        FruitManager manager = Make("Fruit Manager").AddComponent<FruitManager>();
        Set(manager, "_textMeshProUGUI", score, "_scoreMultiplier", 10, "_outTimer", 1f,
            "_inputManager", input, "_gameOverText", gameOver);
    }

    // An object at (x, y) that shows a blank placeholder sprite of the name, where one is given.
    private static GameObject Make(string name, string sprite = null, float x = 0, float y = 0)
    {
        GameObject obj = new GameObject(name);
        obj.transform.position = new Vector3(x, y);
        if (sprite != null)
        {
            obj.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        }
        return obj;
    }

    // Sets serialized private fields, names and values in turn, as the scene file would.
    private static void Set(object target, params object[] fields)
    {
        // Arguments must alternate name and value; an odd count indexes past the end, and a name
        // the type does not declare makes GetField return null and the call throw.
        for (int i = 0; i < fields.Length; i += 2)
        {
            target.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, fields[i + 1]);
        }
    }
}
