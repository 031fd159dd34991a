// The engine's part for this game: builds each scene in code, as its scene file would, with blank
// sprites in place of the art.
using System.Linq;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;

public static class Host
{
    /// <summary>
    /// Each name maps to its builder, and the order of first registration gives the build index:
    /// MainMenu 0, MainGame 1, Benchmark03 2. Registering a name again only replaces its builder.
    /// </summary>
    public static void Register()
    {
        Engine.Register("MainMenu", MainMenu);
        Engine.Register("MainGame", MainGame);
        Engine.Register("Benchmark03", Benchmark);
    }

    /// <summary>
    /// The oldest active object of that name.
    /// </summary>
    public static GameObject Find(string name)
    {
        // Engine.Objects is kept in creation order, so the first match is the oldest. Objects
        // under an inactive parent are skipped as well. A miss throws, and Program catches the
        // exception and prints its message.
        return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name) ?? throw new System.ArgumentException("no active object " + name);
    }

    /// <summary>
    /// A null parent leaves the object at the root. An object made inactive still has its
    /// components woken when they are added.
    /// </summary>
    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent?.transform);
        go.SetActive(active);
        return go;
    }

    static T Add<T>(string name, GameObject parent = null) where T : Component, new()
    {
        return Make(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// The Collider2D is what Engine.Touch hands to the other object's OnTriggerEnter2D; without it
    /// the script would receive null.
    /// </summary>
    static T Trigger<T>(string name) where T : Component, new()
    {
        T script = Add<T>(name);
        script.gameObject.AddComponent<Collider2D>();
        return script;
    }

    /// <summary>
    /// Names run from name0 upward, so sprite i of Sprites("ball", 30) is "ball" + i; the tests
    /// read ColorSprite 3 back as "ball3".
    /// </summary>
    static Sprite[] Sprites(string name, int count)
    {
        return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
    }

    /// <summary>
    /// The tag is what Camera.main looks for. With size 5 and aspect 9/16, ViewportToWorldPoint
    /// puts the screen edges at x = ±(0.5 × 10 × 0.5625) = ±2.8125.
    /// </summary>
    static Camera MainCamera()
    {
        Camera cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.orthographicSize = 5;
        cam.aspect = 9f / 16f;
        return cam;
    }

    static void MainMenu()
    {
        // Scripts added here wake only after this builder returns, so every field set below is
        // already in place when their Awake runs.
        MenuLogic menu = Add<MenuLogic>("MenuLogic");
        menu.cam = MainCamera();
        menu.colorSpeed = 0.5f;
        menu.mainMenuCanvas = Make("MainMenuCanvas");
        // Both panels start inactive, so the objects made under them are inactive in hierarchy
        // too.
        menu.ballChooserCanvas = Make("BallChooserCanvas", null, false);
        menu.promoCanvas = Make("PromoCanvas", null, false);
        menu.moneyText1 = Add<TextMeshProUGUI>("MoneyText1", menu.mainMenuCanvas);
        menu.moneyText2 = Add<TextMeshProUGUI>("MoneyText2", menu.ballChooserCanvas);
        menu.inputPromoCode = Add<Text>("PromoInput", menu.promoCanvas);
        menu.playImage = Add<Image>("PlayImage", menu.mainMenuCanvas);
        menu.shopImage = Add<Image>("ShopImage", menu.mainMenuCanvas);
        menu.ballImage = Add<Image>("BallImage", menu.mainMenuCanvas);
        // Adding a RectTransform replaces the object's Transform, so ballRect becomes ballImage's
        // transform.
        menu.ballRect = menu.ballImage.gameObject.AddComponent<RectTransform>();
        menu.AdRect = Add<RectTransform>("AdButton", menu.mainMenuCanvas);
        menu.colorSprites = Sprites("ball", 30);
        Add<GooglePlaySingIn>("GooglePlaySingIn");
        Add<Crypto>("Crypto");
        Add<AdsLogic>("AdsLogic").placementId = "video";
    }

    static void MainGame()
    {
        Camera cam = MainCamera();
        GameLogic game = Add<GameLogic>("GameLogic");
        game.cam = cam;
        game.startDouble = 10;
        game.colorSpeed = 0.2f;

        // Prefab objects are kept out of Engine.Objects, so they get no Start or Update and Find
        // cannot see them. Instantiate copies their tag and components, so the setup below reaches
        // every spawned obstacle.
        game.Obstacles = new[] { Engine.Prefab("Triangle"), Engine.Prefab("Circle") };
        foreach (GameObject obstacle in game.Obstacles)
        {
            obstacle.tag = "Enemies";
            obstacle.AddComponent<Obstacles>();
            obstacle.AddComponent<Collider2D>();
        }
        // Only the Circle prefab gets Rotate. Its three numbers travel into each clone through the
        // field copy made by Instantiate.
        Rotate rotate = game.Obstacles[1].AddComponent<Rotate>();
        rotate.minScoreToRotate = 20;
        rotate.speedMin = 100;
        rotate.speedMax = 200;
        game.Money = Engine.Prefab("Money");
        game.Money.tag = "Money";
        game.Money.AddComponent<Money>();
        game.Money.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "coin" };
        game.Money.AddComponent<Collider2D>();

        game.counter321Canvas = Make("CounterCanvas", null, false);
        game.counter321Text = Add<TextMeshProUGUI>("CounterText", game.counter321Canvas);
        game.menuCanvas = Make("MenuCanvas", null, false);
        game.scoreTextEnd = Add<TextMeshProUGUI>("ScoreTextEnd", game.menuCanvas);
        game.bestScoreTextEnd = Add<TextMeshProUGUI>("BestScoreTextEnd", game.menuCanvas);
        game.buttons = Make("Buttons", game.menuCanvas);
        game.adButton = Make("AdButton", game.buttons);
        game.pauseCanvas = Make("PauseCanvas", null, false);
        game.easterEggCanvas = Make("EasterEggCanvas", null, false);
        game.scoreText = Add<TextMeshProUGUI>("ScoreText");
        game.pauseButton = Make("PauseButton");
        game.pointerGuide = Make("PointerGuide");
        game.volumeButton = Add<Image>("VolumeButton");
        // The sprite names are volume0 and volume1; a test expects volume1 when the Volume pref is
        // 1.
        game.volimeImages = Sprites("volume", 2);
        game.eggsImage = Sprites("egg", 3);

        // The three loopers are trigger objects, so tests and the tap and touch commands can make
        // obstacles meet them.
        ScoreLooper scoreLooper = Trigger<ScoreLooper>("ScoreLooper");
        scoreLooper.cam = cam;
        scoreLooper.scoreText = game.scoreText;
        Trigger<MapLooper>("MapLooper").cam = cam;
        Trigger<ObstaclesLooper>("ObstaclesLooper").cam = cam;

        // The Rigidbody2D lets Engine.Frame move the player by its velocity each fixed step.
        PlayerMovement player = Trigger<PlayerMovement>("Player");
        player.tag = "Player";
        player.cam = cam;
        player.speedY = 3;
        player.speedYMax = 8;
        player.speedX = 15;
        player.colorSprites = Sprites("ball", 30);
        player.emojiClickedSprite = new Sprite { name = "emojiPressed" };
        player.gameObject.AddComponent<Rigidbody2D>();
        game.playerBalls = new[] { player.gameObject.AddComponent<SpriteRenderer>() };

        // Each column gets its side as a string. The tests expect Left and Right at the screen
        // edges and Center at x 0.
        foreach (string side in new[] { "Left", "Right", "Center" })
        {
            Add<MoveColumnToScreen>(side + "Column").Position = side;
        }
        // AudioManager.Awake walks sounds, so the array has to be set here, before the deferred
        // Awake runs. Play looks sounds up by these names.
        Add<AudioManager>("AudioManager").sounds = new[]
        {
            new Sound { name = "GameOver", clip = new AudioClip { name = "GameOver" } },
            new Sound { name = "Point", clip = new AudioClip { name = "Point" } },
        };
        Add<AdsLogic>("AdsLogic").placementId = "video";
        Add<GooglePlaySingIn>("GooglePlaySingIn");
    }

    static void Benchmark()
    {
        MainCamera();
        // Spawned TextMesh labels are expected to share this material through their Renderer.
        Add<Benchmark03>("Benchmark03").TheFont = new Font { material = new Material { name = "FontMaterial" } };
    }
}
