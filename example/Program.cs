// The host's part, as Unity and the network manager do it: builds what the scene and prefabs hold and runs
// the frames. It adds nothing to the game.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scene {
    // An empty scene, then the objects of the game's scene with the fields the inspector would set, and the
    // local player spawned as the network manager would. Returns the local player.
    public static Player Build() {
        // Empties the static scene list, pending invokes, held keys, game time and mouse position,
        // so each call (one per test) starts from an empty world.
        Engine.Clear();
        new GameObject("Sun").AddComponent<Light>();
        GameObject timer = new GameObject("Timer");
        foreach(string name in new[] { "Time", "Turn", "Status" }) {
            // The three texts sit under Timer, and Main and the tests read them by name through
            // GameObject.Find.
            new GameObject(name).AddComponent<GUIText>().transform.parent = timer.transform;
        }
        TimeToggleScript chat = new GameObject("ChatSceneScripts").AddComponent<TimeToggleScript>();
        chat.dayChat = new GameObject("DayChat");
        chat.nightChat = new GameObject("NightChat");
        // Night chat starts inactive, so GameObject.Find sees only DayChat until the toggle swaps
        // them.
        chat.nightChat.SetActive(false);

        GameObject gameManager = Prefab("GameManager");
        // The prefab is inactive, so this AddComponent runs no Awake and the prefab never gets
        // Start or Update. Only the active clone made below runs, and it is found as
        // "GameManager(Clone)".
        TurnSystem turnSystem = gameManager.AddComponent<TurnSystem>();
        // The tests treat each phase as five seconds: day 1 runs until 5 s of game time, night 1
        // until 10 s, then day 2 begins.
        turnSystem.TurnElementLengths = new[] { 5, 5 };
        turnSystem.clockTick = new AudioClip { name = "tick" };
        turnSystem.clockChime = new AudioClip { name = "chime" };
        ((GameObject)Object.Instantiate(gameManager, new Vector3(), Quaternion.identity)).SetActive(true);

        // All tiles share one material per state, and the tests compare them with Assert.Same, so
        // the reference alone tells whether a tile shows as in range.
        Material normal = new Material(), inRange = new Material();
        // With the player at x 0 and moveRange 2, the tests expect Tile1 and Tile2 in range, and
        // Tile3, five units off, out of it.
        float[] tileXs = { 0, 2, 5 };
        for(int i = 0; i < tileXs.Length; i++) {
            // Layer 8 matches tileLayer (1 << 8 = 256), whose bits OverlapSphere tests.
            GameObject tile = Place(new GameObject("Tile" + (i + 1)) { tag = "Tile", layer = 8 }, tileXs[i], 0, 0);
            tile.AddComponent<MeshRenderer>().material = normal;
            tile.AddComponent<Collider>();
            TileClass tileClass = tile.AddComponent<TileClass>();
            tileClass.normalTexture = normal;
            tileClass.inRangeTexture = inRange;
        }

        GameObject chest = Place(new GameObject("Chest") { tag = "Searchable" }, 0, 0, 3);
        // The chest stays inactive while it is set up, so Awake on the highlighter controller
        // waits for SetActive(true) below, after both colours and the Note child exist.
        chest.SetActive(false);
        chest.AddComponent<Collider>();
        chest.AddComponent<Interactable>();
        CSHighlighterController highlighter = chest.AddComponent<CSHighlighterController>();
        highlighter.color = new Color(1, 1, 0);
        highlighter.trapColor = new Color(1, 0, 0);
        new GameObject("Note").transform.parent = chest.transform;
        chest.SetActive(true);

        List<string> spawnPositions = new List<string>();
        for(int i = 1; i <= 3; i++) {
            // Spawn i stands at x = 8 + 2i, z 10: Spawn1 at (10, 0, 10), Spawn2 at (12, 0, 10),
            // Spawn3 at (14, 0, 10).
            spawnPositions.Add(Place(new GameObject("Spawn" + i), 8 + 2 * i, 0, 10).name);
        }

        GameObject master = Place(new GameObject("MasterClient"), 0, 1, 0);
        // As with the chest, the player's Awake waits for SetActive(true) below, after every field
        // is set.
        master.SetActive(false);
        Camera camera = Place(new GameObject("Camera"), 0, 10, 0).AddComponent<Camera>();
        // Positions here are world positions, so the camera keeps y 10 above the tiles, the height
        // that ScreenPointToRay casts down from.
        camera.transform.parent = master.transform;
        camera.backgroundColor = new Color(0.5f, 0.7f, 1);
        // The camera starts disabled; the tests expect the local player's camera enabled after
        // setup and a remote copy's left off.
        camera.enabled = false;
        master.AddComponent<PhotonView>();
        master.AddComponent<NetworkCharacter>();
        Player player = master.AddComponent<Player>();
        player.moveRange = 2;
        player.yOffset = 1;
        player.smoothingSpeed = 1;
        player.tileLayer = 1 << 8;
        player.dayColor = camera.backgroundColor;
        player.nightColor = new Color(0, 0, 0.2f);
        player.dayIntensity = 1;
        player.nightIntensity = 0.1f;
        player.dayAnnouncement = Announcement("Day");
        player.nightAnnouncement = Announcement("Night");
        player.mansionDay = new AudioClip();
        player.mansionNight = new AudioClip();
        player.audioVolume = 0.5f;
        player.fadeSpeed = 0.05f;
        player.playerType = Player.PlayerType.Innocent;
        player.playerSpawnPositions = spawnPositions;
        player.listOfPlayers = new List<GameObject>();
        master.SetActive(true);

        // Spawn1 must be dropped first, leaving Spawn2 and Spawn3, so that SpawnPlayer puts the
        // player on Spawn2 as the tests expect.
        player.photonView.RPC("RemoveLowestSpawnPosition", PhotonTargets.AllBuffered, 1);
        player.photonView.RPC("SpawnPlayer", PhotonTargets.AllBuffered);
        return player;
    }

    // Prefabs are assets, not in the scene: they stay inactive.
    static GameObject Prefab(string name) {
        GameObject prefab = new GameObject(name);
        prefab.SetActive(false);
        return prefab;
    }

    static GameObject Place(GameObject g, float x, float y, float z) {
        g.transform.position = new Vector3(x, y, z);
        return g;
    }

    static GameObject Announcement(string phase) {
        GameObject prefab = Prefab(phase + "Announcement");
        Texture[] textures = { new Texture { name = phase + " 1" }, new Texture { name = phase + " 2" } };
        // The day prefab starts on its first texture and the night prefab on none; the tests
        // expect each shown clone to display turnTextures[turnNumber].
        prefab.AddComponent<GUITexture>().texture = phase == "Day" ? textures[0] : null;
        prefab.AddComponent<Announcements>().turnTextures = textures;
        return prefab;
    }
}

public static class Program {
    public static void Main() {
        Player player = Scene.Build();
        GUIText time = GameObject.Find("Time").GetComponent<GUIText>();
        GUIText turn = GameObject.Find("Turn").GetComponent<GUIText>();
        GUIText status = GameObject.Find("Status").GetComponent<GUIText>();
        string phase = "";
        // 120 frames of 0.1 s make 12 seconds of game time: day 1, night 1 and the start of day 2.
        for(int frame = 1; frame <= 120; frame++) {
            if(frame == 60) {
                // Frames 60 and 70 fall in night 1. Tile3 lies outside moveRange, so only the
                // later click on Tile2 moves the player.
                Click("Tile3");
            }
            if(frame == 70) {
                Click("Tile2");
            }
            Engine.Step(0.1f);
            if(turn.text != phase) {
                phase = turn.text;
                // The tests expect only the current phase's announcement clone to be active, so
                // whichever Find returns non-null is the one shown.
                GameObject announcement = GameObject.Find("DayAnnouncement(Clone)") ?? GameObject.Find("NightAnnouncement(Clone)");
                System.Console.WriteLine("== " + phase + ": player at " + player.transform.position
                    + ", tiles in range: [" + string.Join(", ", player.inRangeTiles.Where(t => t.GetComponent<TileClass>().inRange).Select(t => t.name)) + "]"
                    + ", background " + player.transform.Find("Camera").GetComponent<Camera>().backgroundColor
                    + ", sun " + GameObject.Find("Sun").GetComponent<Light>().intensity
                    + ", " + (GameObject.Find("DayChat") != null ? "day" : "night") + " chat"
                    + ", announcement " + announcement.name + " showing " + announcement.GetComponent<GUITexture>().texture.name);
            }
            // Every tenth frame after the first lands on a whole second: frame 11 at 1.1 s, frame
            // 21 at 2.1 s, and so on.
            if(frame % 10 == 1 && frame > 1) {
                System.Console.WriteLine(time.text + " | " + turn.text + " | " + status.text + " | player at " + player.transform.position);
            }
        }
    }

    public static void Click(string tile) {
        Vector3 position = GameObject.Find(tile).transform.position;
        // The top-down camera maps screen (x, y) to world (x, z), so the tile's x and z become the
        // mouse position.
        Input.mousePosition = new Vector3(position.x, position.z, 0);
        // Mouse0 counts as pressed during the next Engine.Step only, because Step clears held keys
        // at its end.
        Engine.Press(KeyCode.Mouse0);
        System.Console.WriteLine("click on " + tile + " at " + position);
    }
}
