// The host's part of the engine: starts at the menu and runs 50 frames a second from typed commands.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Spawner and Overlord build their save paths from persistentDataPath, so World.savedata and
/// Drops.savedata go into a local saves folder. CreateDirectory leaves the folder as it is if it
/// already exists.
/// </summary>
public static class Host
{
    public static bool quit;

    public static void Main()
    {
        Application.persistentDataPath = Directory.CreateDirectory("saves").FullName;
        Start();
        // Runs each input line and prints its output until input ends or quit is set.
        string line;
        while (!quit && (line = Console.ReadLine()) != null) Console.Write(Run(line));
    }

    public static void Start()
    {
        quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene(0);
        // Scene 0 is the menu in Scenes.Register's order. Two frames with no input run before any
        // command is read.
        Run("wait 2");
    }

    // One typed command: click NAME, wait N, hold KEY... N, scroll V, look DX DY, show.
    public static string Run(string line)
    {
        string[] words = line.Split(' ');
        // show runs no frame, so it reports the screen as the last frame left it.
        if (words[0] == "show") return Show();
        // The name is the rest of the line after "click ", so "click New Game" works. A name that
        // matches no button clicks nothing, but a frame still runs.
        if (words[0] == "click") Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == line[6..])?.onClick.Invoke();
        // wait and hold take their frame count from the last word, so "hold w space 10" runs 10
        // frames.
        int frames = words[0] == "wait" || words[0] == "hold" ? int.Parse(words[^1]) : 1;
        for (int i = 0; i < frames; i++)
        {
            Input.keys = words[0] == "hold" ? words[1..^1].ToHashSet() : new();
            // For that example, keys is {w, space} on every frame, but keysDown holds it only on
            // frame 0, so the keys read as just pressed once.
            Input.keysDown = i == 0 ? Input.keys : new();
            // Axes are reset each frame, so scroll and look values apply only to their one frame.
            Input.axes = new();
            if (words[0] == "scroll") Input.axes["Mouse ScrollWheel"] = float.Parse(words[1]);
            if (words[0] == "look") (Input.axes["Mouse X"], Input.axes["Mouse Y"]) = (float.Parse(words[1]), float.Parse(words[2]));
            Engine.Frame();
        }
        return "";
    }

    // What the screen shows: texts, the hotbar, effects, buttons, and in game the player's view.
    private static string Show()
    {
        // Newlines become spaces so each text takes one output line.
        var screen = Object.FindObjectsOfType<TMP_Text>().Where(t => t.enabled && t.text != "").Select(t => t.text.Replace("\n", " ")).ToList();
        Image[] images = Object.FindObjectsOfType<Image>().Where(i => i.enabled).ToArray();
        string hotbar = string.Join(" ", images.Where(i => i.sprite != null).Select(i => i.gameObject.name == "Center" ? $"[{i.sprite.name}]" : i.sprite.name));
        if (hotbar != "") screen.Add("Hotbar: " + hotbar);
        // Images with no sprite are listed only while visible, such as the Hit image that Scenes
        // creates at alpha 0.
        screen.AddRange(images.Where(i => i.sprite == null && i.color.a > 0).Select(i => i.gameObject.name + " effect"));
        screen.Add("Buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name)));
        foreach (Miner miner in Object.FindObjectsOfType<Miner>())
        {
            Player player = miner.GetComponentInParent<Player>();
            screen.Add("Equipped: " + (Miner.GetEquippedItemName() is "" or "null" ? "nothing" : Miner.GetEquippedItemName()));
            screen.Add($"Player at {player.transform.position}, health {player.GetHealth()}");
            // A 10-unit ray along the camera skips the Hand layer and counts triggers, so water
            // blocks, whose colliders are triggers, are reported.
            Physics.Raycast(miner.transform.position, miner.transform.forward, out RaycastHit hit, 10, ~(1 << LayerMask.NameToLayer("Hand")), QueryTriggerInteraction.Collide);
            // The hit collider belongs to the block copy placed under a cell, so the Block is
            // looked up on a parent.
            Block block = hit.transform?.gameObject.GetComponentInParent<Block>();
            Enemy enemy = hit.transform?.gameObject.GetComponent<Enemy>();
            screen.Add("Looking at: " + (block != null ? block.typeName + " at " + block.transform.position : enemy != null ? "enemy, health " + enemy.health : "nothing"));
        }
        return string.Concat(screen.Select(line => line + "\n"));
    }
}
