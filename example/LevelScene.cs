using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part: builds a level scene in code, as the Unity scene would hold it, from the
/// game's own classes, and plays clicks on it.
/// </summary>
public class LevelScene
{
    public Tile[,] tiles = new Tile[5, 5];
    public TileMap map;
    public Player player;
    public Movement movement;
    public Level level;
    public GameManager manager;
    public LevelSaveLoad levelSaveLoad;
    public SoundManager soundManager;
    public ToggleSound toggleSound;
    public Hint hint;
    public Enemies enemies;
    public FishPlay fishPlay;

    /// <summary>
    /// The plain level, or with fish the fishing level. Start (2,0), finish (2,4), an obstacle on
    /// (2,2) between them and a disabled tile on (4,4).
    /// </summary>
    public static LevelScene Build(bool fish)
    {
        Engine.Clear(fish ? "fishing" : "level");
        LevelScene s = new LevelScene();
        // Prefabs are not in the scene, so they sit under an inactive holder.
        Transform prefabs = new GameObject("Prefabs").transform;
        prefabs.gameObject.SetActive(false);

        Transform board = new GameObject("Board").transform;
        TilesSet[] rows = new TilesSet[5];
        for (int y = 0; y < 5; y++)
        {
            rows[y] = new TilesSet { tile = new GameObject[5] };
            for (int x = 0; x < 5; x++)
            {
                Tile t = Add<Tile>("Tile " + x + "," + y, board);
                t.gameObject.AddComponent<Image>();
                t.transform.localPosition = new Vector3(x * 100, y * 100, 0);
                rows[y].tile[x] = t.gameObject;
                s.tiles[x, y] = t;
            }
        }
        s.tiles[2, 2].obstacle = true;
        s.tiles[4, 4].disabled = true;

        // Before the boat: its Start hands the map to the boat.
        s.map = Add<TileMap>("TileMap");
        s.map.tileSet = rows;
        s.map.tileTypes = new[]
        {
            Type("walkable", true, new Color(0.2f, 0.5f, 0.9f, 1)),
            Type("obstacle", false, new Color(0.5f, 0.4f, 0.3f, 1)),
            Type("disabled", false, new Color(0, 0, 0, 0)),
            Type("finish", true, new Color(0.9f, 0.8f, 0.1f, 1)),
            Type("enemies", true, new Color(0.8f, 0.1f, 0.1f, 1)),
        };
        s.player = Add<Player>("Boat");
        s.map.player = s.player.gameObject;
        s.player.successSound = new AudioClip { name = "success" };
        s.player.failureSound = new AudioClip { name = "failure" };
        s.player.catchingObj = fish;

        Movement m = s.movement = Add<Movement>("Movement");
        m.upSprite = Card("Up", prefabs);
        m.downSprite = Card("Down", prefabs);
        m.leftSprite = Card("Left", prefabs);
        m.rightSprite = Card("Right", prefabs);
        m.shortcutSprite = Card("Shortcut", prefabs);
        m.FlagSprite = Card("Flag", prefabs);
        m.shortcutActive = true;
        m.memoryButton = Add<Button>("Memory button");
        m.flagButton = Add<Button>("Flag button");
        m.start = Add<Button>("Start button");
        m.main = Bar("Main");
        m.shortcut = Bar("Shortcut");
        m.shortcut.button.isOn = false;
        m.score = Add<Text>("Score");
        m.finishState = Add<Text>("Finish state");
        m.failWord = new[] { "Oh no!", "Sunk!" };
        m.successWord = new[] { "Well done!", "Ahoy!" };

        s.level = Add<Level>("Level");
        s.level.mainMovement = 8;
        s.level.shortcutMovement = 3;
        s.level.start = s.tiles[2, 0];
        s.level.finish = s.tiles[2, 4];
        s.level.rotation = 180; // facing up
        s.manager = Add<GameManager>("GameManager");
        s.manager.ID = fish ? 2 : 1;
        s.levelSaveLoad = Add<LevelSaveLoad>("LevelSaveLoad");

        s.soundManager = Sound();
        s.toggleSound = Toggles();

        // Round the obstacle to the finish.
        s.hint = Add<Hint>("Hint");
        s.hint.Destination = new List<Tile> { s.tiles[3, 2], s.tiles[2, 4] };

        if (fish)
        {
            s.fishPlay = Add<FishPlay>("FishPlay");
            new GameObject("Fish panel").tag = "Fish";
            s.map.objective = Add<Fish>("Fish", prefabs).gameObject;
            s.tiles[3, 1].objective = true;
            s.tiles[3, 3].objective = true;
        }
        else
        {
            s.enemies = Add<Enemies>("Enemy");
            s.enemies.route = new[] { s.tiles[1, 1], s.tiles[1, 2], s.tiles[1, 3] };
            foreach (Tile t in s.enemies.route)
            {
                t.enemies = true;
            }
        }
        Engine.Run(1);
        return s;
    }

    /// <summary>
    /// One click: a move (Up, Down, Left, Right, Flag, Shortcut), main or shortcut, del:N, tile:X,Y,
    /// go, hint, mute:bgm or mute:sfx. Then a few frames pass.
    /// </summary>
    public void Click(string click)
    {
        string[] word = click.Split(':', ',');
        if (click == "main" || click == "shortcut")
        {
            movement.main.button.isOn = click == "main";
            movement.shortcut.button.isOn = click == "shortcut";
        }
        else if (word[0] == "del")
        {
            bar selected = movement.main.button.isOn ? movement.main : movement.shortcut;
            selected.panel.transform.GetChild(int.Parse(word[1])).GetComponent<RecordElement>().Destroy();
        }
        else if (word[0] == "tile")
        {
            tiles[int.Parse(word[1]), int.Parse(word[2])].SetCoordinate();
        }
        else if (click == "go")
        {
            player.Go();
        }
        else if (click == "hint")
        {
            hint.Go();
        }
        else if (word[0] == "mute")
        {
            toggleSound.Toggle(word[1]);
        }
        else
        {
            movement.Move(click);
        }
        Engine.Run(5);
    }

    /// <summary>
    /// Runs frames until the run is judged, the ending scene active or the level restarted, at most
    /// a minute; tells each tile that the boat or the enemy enters.
    /// </summary>
    public void RunUntilJudged(Action<string> print)
    {
        int fails = manager.failCounter;
        // From the start tiles, since the click that started the run ran frames of it already.
        (int, int) boat = (level.start.x, level.start.y);
        (int, int) enemy = enemies == null ? default : (enemies.route[0].x, enemies.route[0].y);
        for (int frame = 0; frame < 3600; frame++)
        {
            Engine.Run(1);
            if (SceneManager.GetActiveScene().name == "endingstate" || manager.failCounter != fails)
            {
                return;
            }
            if (boat != (player.tileX, player.tileY))
            {
                boat = (player.tileX, player.tileY);
                print("boat enters " + boat);
            }
            if (enemies != null && enemy != (enemies.tileX, enemies.tileY))
            {
                enemy = (enemies.tileX, enemies.tileY);
                print("enemy enters " + enemy);
            }
        }
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    // SoundManager with its two sources.
    public static SoundManager Sound()
    {
        SoundManager sm = Add<SoundManager>("SoundManager");
        sm.sfxSource = sm.gameObject.AddComponent<AudioSource>();
        sm.bgmSource = sm.gameObject.AddComponent<AudioSource>();
        return sm;
    }

    // ToggleSound with its two toggles and their animators.
    public static ToggleSound Toggles()
    {
        ToggleSound ts = Add<ToggleSound>("ToggleSound");
        ts.sfx = Add<Toggle>("SFX toggle");
        ts.sfx.gameObject.AddComponent<Animator>();
        ts.bgm = Add<Toggle>("BGM toggle");
        ts.bgm.gameObject.AddComponent<Animator>();
        return ts;
    }

    private static TileType Type(string name, bool isWalkable, Color color)
    {
        return new TileType { name = name, image = new Sprite { name = name }, color = color, isWalkable = isWalkable };
    }

    private static GameObject Card(string move, Transform prefabs)
    {
        RecordElement card = Add<RecordElement>(move + " card", prefabs);
        card.gameObject.AddComponent<Image>();
        return card.gameObject;
    }

    private static bar Bar(string name)
    {
        return new bar
        {
            lineText = Add<Text>(name + " line"),
            button = Add<Toggle>(name + " toggle"),
            panel = new GameObject(name + " panel"),
        };
    }
}
