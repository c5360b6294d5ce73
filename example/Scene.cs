// The engine's part of the game: builds the scene that the engine would load, in the order that
// lets the UI root start first, and prints what a player would see.
using System;
using System.Linq;
using System.Text;
using UnityEngine;

public static class Scene
{
    /// <summary>
    /// Each name becomes an inactive child of the UI root with 0.5 s Show and Hide clips and a
    /// child named Label.
    /// </summary>
    public static readonly string[] Menus = { "Menu.Game", "Menu.Scores.Win", "Menu.Scores.Loose", "Menu.Options" };

    // Builds the scene with the given configuration and runs its first frame.
    public static void Build(TextAsset configuration)
    {
        // Reset clears any earlier scene, pending invokes and the clock, so Build can run again.
        Engine.Reset();
        // Camera.ScreenToWorldPoint maps input pixels with these sizes. With orthographicSize 5
        // the view is 10 units high and 10 * 960 / 640 = 15 wide.
        Screen.width = 960;
        Screen.height = 640;

        GameObject ui = new GameObject("UI Root");
        // The configuration is set before any frame runs, so it is in place when the root's
        // scripts start.
        ui.AddComponent<TemplateRoot>().Configuration = configuration;
        Node("Background.Menu", ui).AddComponent<UIPanel>();
        Node("Panel.Main", ui).AddComponent<UIPanel>();
        foreach (string menuName in Menus)
        {
            GameObject menu = Node(menuName, ui);
            // An inactive menu is skipped by Engine.Running, so its components neither start nor
            // update until it is activated.
            menu.SetActive(false);
            menu.AddComponent<UIPanel>();
            Animation animation = menu.AddComponent<Animation>();
            animation.AddClip(new AnimationClip { length = 0.5f }, "Show");
            animation.AddClip(new AnimationClip { length = 0.5f }, "Hide");
            Node("Label", menu).AddComponent<UILabel>();
        }

        // The MainCamera tag lets Camera.main find this camera. It sits at z -10 with no rotation,
        // so pixel (480, 320) maps to (0, 0, -10) and pixel (0, 0) maps to (-7.5, -5, -10).
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        Camera c = camera.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = 5;

        GameObject game = new GameObject("Game");
        MapGenerator map = game.AddComponent<MapGenerator>();
        map.block = NodePrefab("Block", NodeType.Block);
        // Only block prefabs go on the Blocks layer, layer 8 in the stub list, so the bots'
        // raycasts see blocks and nothing else.
        map.block.layer = LayerMask.NameToLayer("Blocks");
        map.clear = NodePrefab("Clear", NodeType.Clear);
        map.bots = new[] { BotPrefab() };
        // Every NodeType value gets one material named after it.
        map.materials = Enum.GetValues(typeof(NodeType)).Cast<NodeType>()
            .Select(t => new Materials { nodeType = t, materials = new[] { new Material { name = t.ToString() } } }).ToArray();
        GameObject side = Prefab("Side");
        side.AddComponent<Renderer>();
        game.AddComponent<DecoratorController>().sidePrefab = side;
        game.AddComponent<GameController>();
        game.AddComponent<UIController>();

        // One frame runs so every active script's Start has run before the first input line; the
        // clock then stands at 0.02 s.
        Engine.Step();
    }

    private static GameObject Node(string name, GameObject parent)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    private static GameObject Prefab(string name)
    {
        GameObject go = new GameObject(name);
        // Prefabs stay inactive so Engine skips them: their scripts never start and their
        // colliders take part in no trigger or raycast.
        go.SetActive(false);
        return go;
    }

    private static GameObject NodePrefab(string name, NodeType type)
    {
        GameObject go = Prefab(name);
        go.AddComponent<NodeController>().nodeType = type;
        go.AddComponent<BoxCollider>().size = new Vector3(1, 1, 3);
        go.AddComponent<Renderer>().material = new Material();
        return go;
    }

    private static GameObject BotPrefab()
    {
        GameObject go = Prefab("Bot");
        go.tag = "Bot";
        Quaternion rotation = new Quaternion();
        // A 90 degree turn about y points transform.forward along +x, which BotController takes as
        // its first direction.
        rotation.eulerAngles = new Vector3(0, 90, 0);
        go.transform.rotation = rotation;
        go.AddComponent<BotController>();
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        // Engine.Triggers only starts pairs from colliders whose object has a Rigidbody, so
        // without it the bot would never touch a bar.
        go.AddComponent<Rigidbody>();
        return go;
    }

    // The grid, top row first: # wall, . open, - preview, = bar, * start node, o a bot.
    public static string Board()
    {
        NodeController[,] nodes = UnityEngine.Object.FindObjectOfType<MapGenerator>().GetNodes();
        char[,] cells = new char[nodes.GetLength(0), nodes.GetLength(1)];
        foreach (NodeController node in nodes)
            cells[node.index.i, node.index.j] = ".#*==-"[(int)node.nodeType];
        Vector3 origin = nodes[0, 0].transform.position;
        foreach (BotController bot in UnityEngine.Object.FindObjectsOfType<BotController>())
        {
            Vector3 p = bot.transform.position - origin;
            // Positions are taken relative to node [0, 0] and rounded, so a bot at that origin
            // plus (2.4, 3.6) marks cell [2, 4].
            cells[(int)Math.Round(p.x), (int)Math.Round(p.y)] = 'o';
        }
        StringBuilder board = new StringBuilder();
        // Rows are printed from the highest j down, so larger world y appears higher on the board.
        for (int j = cells.GetLength(1) - 1; j >= 0; j--)
        {
            for (int i = 0; i < cells.GetLength(0); i++) board.Append(cells[i, j]);
            board.AppendLine();
        }
        return board.ToString();
    }

    // The active UI: panels with their alpha, labels with their text, sounds and music.
    public static string Show()
    {
        StringBuilder show = new StringBuilder();
        foreach (UIPanel panel in UnityEngine.Object.FindObjectsOfType<UIPanel>())
            show.AppendLine(string.Format("panel {0} alpha {1}", panel.name, panel.alpha));
        foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
            show.AppendLine(string.Format("label {0}: {1}", label.name, label.text));
        foreach (AudioSource source in UnityEngine.Object.FindObjectsOfType<AudioSource>())
            show.AppendLine(string.Format("audio {0}: {1} volume {2:0.##}{3}", source.name, source.clip != null ? source.clip.name : "none",
                source.volume, source.isPlaying ? " playing" : ""));
        return show.ToString();
    }

    // What the UI plug-in does on a tap of the active object with that name.
    public static bool Click(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) return false;
        // Press down, press up and click are sent at once, in that order, to every script on the
        // object. DontRequireReceiver lets objects without these handlers pass without an error.
        go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
        go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
        return true;
    }
}
