// The four scenes, built in code as Unity's scene files and inspector would set them up.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// List position is the build index: Menu 0, GameOver 1, Loading 2, Game 3. Menu's starter
    /// loads 2, the loader loads 3, and GameOver's button loads 0.
    /// </summary>
    public static void Register() => SceneManager.builders = new List<System.Action> { Menu, GameOver, Loading, Game };

    // Sets serialized fields, private ones too, as the inspector would: name, value, name, value...
    private static T Set<T>(T component, params object[] fields)
    {
        // Fields come in name, value pairs. A name that matches no field makes GetField return
        // null and SetValue throw. Each value must fit its field's type, as 2f does for a float
        // field.
        for (int i = 0; i < fields.Length; i += 2)
            component.GetType().GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(component, fields[i + 1]);
        return component;
    }

    private static T Add<T>(GameObject gameObject, params object[] fields) where T : Component, new() => Set(gameObject.AddComponent<T>(), fields);

    private static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0, bool active = true)
    {
        var gameObject = new GameObject(name);
        // A null parent leaves the object at the scene root.
        gameObject.transform.SetParent(parent?.transform);
        gameObject.transform.localPosition = new Vector3(x, y, z);
        gameObject.SetActive(active);
        return gameObject;
    }

    private static GameObject Text(string name, GameObject parent = null, string text = "") => Add<TMP_Text>(Make(name, parent), "text", text).gameObject;

    private static GameObject Button(string name, UnityAction action, GameObject parent = null)
    {
        GameObject button = Make(name, parent);
        button.AddComponent<Button>().onClick.AddListener(action);
        return button;
    }

    private static void Menu()
    {
        var starter = Add<GameStarter>(Make("Menu"), "sceneIndex", 2);
        Set(starter, "continueButton", Button("Continue", starter.LoadLoadingScene));
        Button("New Game", starter.LoadLoadingSceneAndReset);
        Button("Quit", Make("Quit").AddComponent<Quit>().QuitGame);
    }

    private static void GameOver()
    {
        Add<ScoreDisplay>(Text("Score"), "newLine", true);
        var starter = Make("GameOver").AddComponent<GameStarter>();
        Button("Menu", () => starter.LoadRegularScene(0));
    }

    private static void Loading()
    {
        Add<MainSceneAsynchLoader>(Make("Loader"), "buildIndex", 3);
        Text("Loading", null, "Loading...");
    }

    // A block prefab: collider, details, weapon and a blank mesh.
    private static GameObject Block(string name, float value, string alternate = "")
    {
        // Inactive, like the cell, zombie and meteor templates made in Game.
        GameObject block = Make(name, active: false);
        block.AddComponent<BoxCollider>();
        Add<BlockDetails>(block, "value", value, "alternate", alternate);
        block.AddComponent<Weapon>();
        Add<MeshUnifier>(block, "meshRoot", Make("Mesh", block));
        return block;
    }

    // A player's or enemy's body.
    private static GameObject Body(string name, float y = 0, bool active = true)
    {
        GameObject body = Make(name, null, 5, y, 5, active);
        Set(body.AddComponent<CharacterController>(), "size", new Vector3(.8f, 1.8f, .8f));
        return body;
    }

    private static void Game()
    {
        // Order matters, because later lines use these by index. Per BlockDetails, iron drops an
        // extracter, coal a torch, grass dirt, and small water nothing. A value of 4 means an
        // extracter makes iron every 40 seconds.
        var blocks = new List<GameObject>
        {
            Block("stone", 2), Block("iron", 4, "extracter"), Block("coal", 3, "torch"), Block("water", 1), Block("small water", 1, "none"),
            Block("dirt", 1), Block("grass", 1, "dirt"), Block("torch", 2), Block("extracter", 5)
        };
        // Indices 3 and 4, water and small water, become triggers with a Water component.
        foreach (GameObject water in blocks.GetRange(3, 2))
        {
            water.GetComponent<BoxCollider>().isTrigger = true;
            Add<Water>(water, "density", 2f);
        }
        // Index 7 is the torch and 8 the extracter.
        blocks[7].AddComponent<Torch>();
        var extracter = Add<Extracter>(blocks[8], "indicator", Make("Indicator", blocks[8], 0, .6f), "dispLoc", Make("Display", blocks[8], 0, 1));
        blocks[8].AddComponent<Interactable>().Action.AddListener(extracter.SetItem);

        // The player first: its Miner holds the block prefabs that the others look up.
        GameObject player = Body("Player", 6);
        // Body put the player at (5, 6, 5), above the grass layer at y 4, the fifth and top entry
        // in Spawner's layers.
        var health = Add<Player>(player, "health", 10, "minY", -5);
        player.AddComponent<PlayerIdentifier>();
        // One sprite per block, named after it and in the same order, for
        // PlayerInventory.GetBlockPreview to find by name.
        Add<PlayerInventory>(player, "blockPreviews", blocks.Select(b => new Sprite { name = b.name }).ToArray());
        player.AddComponent<FirstPersonMovement>();
        Add<MouseLook>(player, "axes", MouseLook.RotationAxes.MouseX);
        GameObject camera = Make("Camera", player, 0, .5f);
        // Yaw turns the whole body and pitch turns only the camera, so FirstPersonMovement's use
        // of the body's transform.forward stays level.
        Add<MouseLook>(camera, "axes", MouseLook.RotationAxes.MouseY);
        GameObject hand = Make("Hand", camera, .4f, -.3f, .6f);
        // The Hand layer is left out of Miner's build mask and out of Host.Show's ray, so the hand
        // object itself blocks neither.
        hand.layer = LayerMask.NameToLayer("Hand");
        hand.AddComponent<HeldObject>();
        Add<Miner>(camera, "instanceBlocks", blocks, "equippedObjectViewer", hand, "buildLayers", new LayerMask { value = ~(1 << hand.layer) });

        // The zombie template keeps the name Zombie, which Spawner matches against saved enemy
        // types.
        GameObject world = Make("World"), cell = Make("Cell", active: false), enemy = Body("Zombie", active: false), meteor = Make("Meteor", active: false);
        // With a 60-second day, IsNight reports night from second 30 of each day.
        Add<Overlord>(world, "dayLength", 60f);
        world.AddComponent<ScoreManager>();
        Add<ScorePump>(world, "sps", .2);
        cell.AddComponent<Block>();
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<ChasingEnemy>();
        // This makes a 10 by 8 by 10 grid of 800 cells. Rows y 0 to 4 take stone, water, iron,
        // coal and grass, and y 5 to 7 start empty.
        Add<Spawner>(world, "cell", cell, "layers", new[] { "stone", "water", "iron", "coal", "grass" }, "worldScale", 10, "height", 8, "enemyPrefabs", new[] { enemy });
        meteor.AddComponent<BoxCollider>();
        Add<Rigidbody>(meteor, "useGravity", false);
        Add<Meteor>(meteor, "speed", 20f);
        Add<StormSpawner>(world, "thingies", new[] { meteor }, "rate", 2f, "worldScale", 10f);

        GameObject hud = Make("HUD"), hit = Make("Hit", hud), hotbar = Make("Hotbar", hud);
        Text("Health", hud).AddComponent<HealthText>();
        Text("Score", hud).AddComponent<ScoreDisplay>();
        // Fully transparent at first, so Host.Show lists no Hit effect until the alpha is raised.
        Add<Image>(hit, "color", new Color(1, 0, 0, 0));
        Set(health, "hitEffect", hit.AddComponent<HitEffect>());
        // Five cells are built in order, and Host.Show brackets the sprite of the one named
        // Center.
        Image[] cells = new[] { "-2", "-1", "Center", "+1", "+2" }.Select(name => Make(name, hotbar).AddComponent<Image>()).ToArray();
        Add<Hotbar>(hotbar, "minus2", cells[0], "minus1", cells[1], "centerCell", cells[2], "plus1", cells[3], "plus2", cells[4], "player", player);

        var panel = Add<LoadingPanel>(Make("LoadingPanel"), "rivalCanvases", new[] { hud });
        Text("Progress", panel.gameObject).AddComponent<LoadingText>();
        Button("Begin", panel.Begin, panel.gameObject);
    }
}
