// The host's part: builds in code the scene that the engine would load (placeholder tiles and
// cursor), then plays frames from typed commands and draws the tilemap as text.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public static class Scene
{
    public const float FrameLength = 0.02f;
    private static GameObject grid;

    /// <summary>
    /// Creates the objects as the scene holds them and returns the tilemap's object.
    /// </summary>
    public static GameObject Build()
    {
        Engine.Reset();

        var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObject.transform.position = new Vector3(0, 0, -10);
        cameraObject.AddComponent<AlignCamera>().mainCamera = cameraObject.AddComponent<Camera>();

        grid = new GameObject("Tilemap");
        grid.AddComponent<Tilemap>();
        grid.AddComponent<BoxCollider2D>();
        grid.AddComponent<Life>();
        grid.AddComponent<MouseCursor>().cursorTexture = new Texture2D(32, 32) { name = "cursor" };

        new GameObject("Rule") { tag = "GUI" }.AddComponent<Dropdown>();
        foreach (var tag in new[] { "StartStop", "SpeedUp", "SlowDown" })
        {
            new GameObject(tag) { tag = tag }.AddComponent<Button>();
        }

        // The pointer starts off the grid.
        Input.mousePosition = new Vector3(-1, -1, 0);
        return grid;
    }

    /// <summary>
    /// Plays one command, most of them as one frame; false for a line it does not know.
    /// </summary>
    public static bool Play(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        var argument = words.Length == 2 ? words[1] : null;
        switch (words.Length > 0 ? words[0] : "")
        {
            case "show" when words.Length == 1:
                Show();
                return true;
            case "mouse" or "left" or "right" when words.Length == 3 && TryNumber(words[1], out var x) && TryNumber(words[2], out var y):
                Input.mousePosition = new Vector3(x, y, 0);
                if (words[0] != "mouse")
                {
                    Input.buttonsHeld.Add(words[0] == "left" ? 0 : 1);
                }
                break;
            case "key" when Enum.TryParse<KeyCode>(argument, out var key) && Enum.IsDefined(key):
                Input.keysDown.Add(key);
                break;
            case "click" when argument != null && GameObject.FindGameObjectWithTag(argument)?.GetComponent<Button>() is Button button:
                button.onClick.Invoke();
                break;
            case "select" when int.TryParse(argument, out var option):
                Dropdown().value = option;
                break;
            case "wait" when TryNumber(argument, out var seconds):
                for (var frame = 0; frame < Math.Round(seconds / FrameLength); frame++)
                {
                    Engine.Frame(FrameLength);
                }
                return true;
            default:
                return false;
        }

        Engine.Frame(FrameLength);
        Input.buttonsHeld.Clear();
        return true;
    }

    private static bool TryNumber(string word, out float number)
    {
        return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
    }

    private static Dropdown Dropdown()
    {
        return GameObject.FindGameObjectWithTag("GUI").GetComponent<Dropdown>();
    }

    /// <summary>
    /// Prints the tilemap, one character a tile with the top row first, then the dropdown's
    /// caption, the camera's position and the cursor.
    /// </summary>
    private static void Show()
    {
        // WorldManager sizes the collider to the grid.
        var size = grid.GetComponent<BoxCollider2D>().size;
        var tilemap = grid.GetComponent<Tilemap>();
        for (var y = (int) size.y - 1; y >= 0; y--)
        {
            Console.WriteLine(string.Concat(Enumerable.Range(0, (int) size.x).Select(x => tilemap.GetTile(new Vector3Int(x, y, 0))?.art ?? " ")));
        }

        var dropdown = Dropdown();
        Console.WriteLine("rule: " + dropdown.options[dropdown.value].text);
        var camera = Camera.main.transform.position;
        Console.WriteLine(FormattableString.Invariant($"camera: ({camera.x:0.00}, {camera.y:0.00}, {camera.z:0.00})"));
        Console.WriteLine("cursor: " + (Cursor.current?.name ?? "system"));
    }
}

public static class Program
{
    public static void Main()
    {
        Scene.Build();
        Engine.Frame(Scene.FrameLength);

        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!Scene.Play(line))
            {
                Console.Error.WriteLine("unknown command: " + line);
            }
        }
    }
}
