/*
 * These xUnit tests play the game's scenes through Engine without a Unity runtime. The constructor
 * resets the saved prefs, the log, the random seed, the sign-in refusal and the ad answer before
 * each test. Load requests a scene and runs frames until it is built and started. A test then
 * calls public script methods or hands in touches, taps, presses and keys, and checks on-screen
 * text, object activity, Time.timeScale, the prefs and the lines logged in Engine.Said.
 */
using System.Collections.Generic;
using System.Linq;
using GooglePlayGames;
using TMPro;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    /// <summary>
    /// Runs once per test run, so each scene's builder is registered a single time.
    /// </summary>
    static GameTests()
    {
        Host.Register();
    }

    public GameTests()
    {
        PlayerPrefs.DeleteAll();
        Engine.Said.Clear();
        // A fixed seed makes every random choice repeat from run to run, such as the gaps between
        // coins counted below.
        Random.InitState(1);
        PlayGamesPlatform.PlayerRefuses = false;
        Advertisement.Answer = () => ShowResult.Finished;
    }

    /// <summary>
    /// 0.06 s is 3 frames: the first builds the scene at its end, the second runs Start and then
    /// Update, and the third is one more Update.
    /// </summary>
    static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        Wait(0.06f);
    }

    static void Wait(float seconds)
    {
        // Runs round(seconds/0.02) frames: 0.2 gives 10 and 0.04 gives 2.
        for (int i = 0; i < System.Math.Round(seconds / 0.02); i++)
        {
            Engine.Frame();
        }
    }

    static T Get<T>() => Object.FindObjectOfType<T>();
    /// <summary>
    /// Unlike Host.Find, this also finds inactive objects, as long as they have not been destroyed.
    /// </summary>
    static GameObject Obj(string name) => Engine.Objects.First(o => o.name == name);
    static bool Shown(string name) => Obj(name).activeInHierarchy;
    static string Text(string name) => Obj(name).GetComponent<TMP_Text>().text;
    static string Sprite(GameObject go) => go.GetComponent<SpriteRenderer>().sprite.name;
    static int Count(string name) => Engine.Objects.Count(o => o.name == name);
    /// <summary>
    /// Both obstacle tags count, in creation order, so Enemies[0] is the oldest obstacle left.
    /// </summary>
    static GameObject[] Enemies => Engine.Objects.Where(o => o.CompareTag("Enemies") || o.CompareTag("Enemies2")).ToArray();
    /// <summary>
    /// Reads the counter at 0.3, 1.0 and 1.7 s. ToArray forces the lazy Select, so the waits run in
    /// that order.
    /// </summary>
    static string[] Countdown() => new[] { 0.3f, 0.7f, 0.7f }.Select(s => { Wait(s); return Text("CounterText"); }).ToArray();

    [Fact]
    public void MenuShowsMoneyAndBallAndPlayStartsTheGame()
    {
        // Prefs are set before Load, so the scene's scripts find them when they wake and start.
        PlayerPrefs.SetInt("Money", 7);
        PlayerPrefs.SetInt("ColorSprite", 3);
        Load("MainMenu");
        MenuLogic menu = Get<MenuLogic>();
        Assert.Equal("7G", menu.moneyText1.text);
        Assert.Equal("7G", menu.moneyText2.text);
        Assert.Equal("ball3", menu.ballImage.sprite.name);
        menu.Play();
        Wait(0.06f);
        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
        Assert.Equal("0", Text("ScoreText"));
        // Exactly one obstacle exists right after the start, and it sits above y 5, the camera's
        // top edge.
        Assert.True(Assert.Single(Enemies).transform.position.y > Camera.main.orthographicSize);
        Assert.Contains("increment ACHIEVEMENT_GAMES_100_ID 1", Engine.Said);
    }

    [Fact]
    public void MenuPanelsOpenAndEscapeGoesBack()
    {
        Load("MainMenu");
        MenuLogic menu = Get<MenuLogic>();
        menu.chooseBall();
        Assert.True(Shown("BallChooserCanvas"));
        Assert.False(Shown("MainMenuCanvas"));
        // The key lasts only this one frame, so a single Escape is enough.
        Engine.Hold(KeyCode.Escape);
        Engine.Frame();
        Assert.True(Shown("MainMenuCanvas"));
        Assert.False(Shown("BallChooserCanvas"));
        menu.TicketButton();
        Assert.True(Shown("PromoCanvas"));
        Assert.False(Shown("MainMenuCanvas"));
    }

    [Fact]
    public void TodaysPromoCodePaysOnce()
    {
        Load("MainMenu");
        MenuLogic menu = Get<MenuLogic>();
        menu.TicketButton();
        // A random string and an empty code both pay nothing. The right code is the first 10 hex
        // characters of today's hash, and trying it a second time adds nothing more.
        foreach (string wrong in new[] { "0123456789", "" })
        {
            menu.inputPromoCode.text = wrong;
            menu.TryCode();
        }
        Assert.Equal(0, PlayerPrefs.GetInt("Money"));
        menu.inputPromoCode.text = Get<Crypto>().hash().Substring(0, 10);
        menu.TryCode();
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
        Assert.True(Shown("MainMenuCanvas"));
        Assert.False(Shown("PromoCanvas"));
        menu.TryCode();
        Assert.Equal(100, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void GameStartShowsVolumeGuideAndChangingColours()
    {
        PlayerPrefs.SetInt("Volume", 1);
        Load("MainGame");
        Assert.Equal("volume1", Obj("VolumeButton").GetComponent<Image>().sprite.name);
        // At 2.5 s the guide shows, and the camera colour changes on the very next frame; by 3.0 s
        // the guide is gone again.
        Wait(2.5f);
        Assert.True(Shown("PointerGuide"));
        Color before = Camera.main.backgroundColor;
        Engine.Frame();
        Assert.NotEqual(before, Camera.main.backgroundColor);
        Wait(0.5f);
        Assert.False(Shown("PointerGuide"));
    }

    [Fact]
    public void ObstaclesPassingTheLooperBringNewOnesAndCoins()
    {
        Load("MainGame");
        GameObject looper = Obj("ObstaclesLooper");
        List<int> gaps = new List<int>();
        int sinceCoin = 0;
        // Each touch of the oldest obstacle with ObstaclesLooper must add exactly one obstacle.
        // Coins must appear after every 2 to 4 obstacles, and at least 5 times in 20 touches.
        for (int i = 0; i < 20; i++)
        {
            int enemies = Enemies.Length, coins = Count("Money(Clone)");
            Engine.Touch(Enemies[0], looper);
            Assert.Equal(enemies + 1, Enemies.Length);
            sinceCoin++;
            if (Count("Money(Clone)") > coins)
            {
                gaps.Add(sinceCoin);
                sinceCoin = 0;
            }
        }
        Assert.True(gaps.Count >= 5);
        Assert.All(gaps, gap => Assert.InRange(gap, 2, 4));

        // From score 30 a touch may spawn a pair, tagged Enemies and then Enemies2; otherwise it
        // still spawns a single obstacle.
        Get<ScoreLooper>().score = 30;
        int pairs = 0;
        for (int i = 0; i < 20; i++)
        {
            int enemies = Enemies.Length;
            Engine.Touch(Enemies[0], looper);
            if (Enemies.Length == enemies + 2)
            {
                pairs++;
                Assert.Equal("Enemies", Enemies[^2].tag);
                Assert.Equal("Enemies2", Enemies[^1].tag);
            }
            else
            {
                Assert.Equal(enemies + 1, Enemies.Length);
            }
        }
        Assert.True(pairs > 0);

        // After 4 touches to settle, every obstacle in bonus mode brings a coin, so 5 touches give
        // 5 more coins.
        Get<GameLogic>().isEaster = true;
        for (int i = 0; i < 4; i++)
        {
            Engine.Touch(Enemies[0], looper);
        }
        int before = Count("Money(Clone)");
        for (int i = 0; i < 5; i++)
        {
            Engine.Touch(Enemies[0], looper);
        }
        Assert.Equal(before + 5, Count("Money(Clone)"));
    }

    [Fact]
    public void ObstaclesPassingTheScoreLooperScore()
    {
        Load("MainGame");
        // Either tag scores a point. The Point sound plays only while the Volume pref is 0, and
        // the tenth point reports the 10-score achievement.
        GameObject looper = Obj("ScoreLooper"), obstacle = Enemies[0];
        Engine.Touch(obstacle, looper);
        Assert.Equal("1", Text("ScoreText"));
        Assert.Contains("audio: Point", Engine.Said);
        Engine.Said.Clear();
        obstacle.tag = "Enemies2";
        Engine.Touch(obstacle, looper);
        Assert.Equal("2", Text("ScoreText"));
        obstacle.tag = "Enemies";
        PlayerPrefs.SetInt("Volume", 1);
        Engine.Touch(obstacle, looper);
        Assert.Equal("3", Text("ScoreText"));
        Assert.DoesNotContain("audio: Point", Engine.Said);
        for (int i = 0; i < 7; i++)
        {
            Engine.Touch(obstacle, looper);
        }
        Assert.Contains("achievement ACHIEVEMENT_SCORE_10_ID 100", Engine.Said);
    }

    [Fact]
    public void MapLooperRemovesObstaclesAndCoins()
    {
        Load("MainGame");
        GameLogic game = Get<GameLogic>();
        game.CreateObs();
        game.CreateMoney();
        GameObject[] passing = { Enemies[0], Enemies[1], Obj("Money(Clone)") };
        passing[1].tag = "Enemies2";
        foreach (GameObject o in passing)
        {
            Engine.Touch(o, Obj("MapLooper"));
        }
        // Destroy takes effect only at the end of a frame, so one frame must pass before the
        // objects are gone.
        Engine.Frame();
        Assert.Empty(passing.Intersect(Engine.Objects));
    }

    [Fact]
    public void PlayerSteersWithTheScreenAndWearsItsSkin()
    {
        PlayerPrefs.SetInt("ColorSprite", 5);
        Load("MainGame");
        GameObject player = Obj("Player");
        Rigidbody2D body = player.GetComponent<Rigidbody2D>();
        Assert.Equal("ball5", Sprite(player));
        // Expects the screen width, 2 × 5 × 9/16 = 5.625, divided by 65, about 0.0865.
        Assert.Equal(5 * 2 * 9f / 16f / 65, player.transform.localScale.x, 4);
        // Press only raises the down flag for one frame. The steady push seen across the following
        // 10 frames shows that the player script keeps its own record of being held.
        Engine.Press();
        Wait(0.2f);
        float x = body.velocity.x;
        Engine.Frame();
        Assert.True(x > 0 && body.velocity.x > x);
        Assert.True(body.velocity.y > 0);
        Engine.Release();
        Wait(0.2f);
        x = body.velocity.x;
        Engine.Frame();
        Assert.True(body.velocity.x < x);

        // Skin 29 is expected to show emojiPressed while pressed and return to ball29 once
        // released.
        PlayerPrefs.SetInt("ColorSprite", 29);
        Load("MainGame");
        Engine.Press();
        Wait(0.04f);
        Assert.Equal("emojiPressed", Sprite(Obj("Player")));
        Engine.Release();
        Wait(0.04f);
        Assert.Equal("ball29", Sprite(Obj("Player")));
    }

    [Fact]
    public void CoinsPickedUpAddToMoney()
    {
        Load("MainGame");
        GameLogic game = Get<GameLogic>();
        game.CreateMoney();
        game.CreateMoney();
        Engine.Frame();
        GameObject[] coins = Engine.Objects.Where(o => o.name == "Money(Clone)").ToArray();
        foreach (GameObject coin in coins)
        {
            Engine.Touch(Obj("Player"), coin);
        }
        Engine.Frame();
        Assert.Equal(2, PlayerPrefs.GetInt("Money"));
        Assert.Empty(coins.Intersect(Engine.Objects));
        game.isEaster = true;
        game.CreateMoney();
        Engine.Frame();
        Engine.Touch(Obj("Player"), Obj("Money(Clone)"));
        // In bonus mode a coin is worth 2, which takes the money from 2 to 4.
        Assert.Equal(4, PlayerPrefs.GetInt("Money"));
    }

    [Fact]
    public void HittingAnObstacleEndsTheRun()
    {
        Load("MainGame");
        GameLogic game = Get<GameLogic>();
        // The first end at score 4 shows a new best, reports it to the leaderboard and offers the
        // ad. The second end, at score 2, keeps Best: 4, stays silent because Volume is 1, and
        // offers no ad.
        Get<ScoreLooper>().score = 4;
        Engine.Touch(Obj("Player"), Enemies[0]);
        Assert.Equal(0, Time.timeScale);
        Assert.Contains("audio: GameOver", Engine.Said);
        Assert.True(Shown("MenuCanvas"));
        Assert.Equal("Score: 4", Text("ScoreTextEnd"));
        Assert.Equal("New Best: 4", Text("BestScoreTextEnd"));
        Assert.Contains("score LEADERBOARD_ID 4", Engine.Said);
        Assert.True(Shown("AdButton"));

        Engine.Said.Clear();
        PlayerPrefs.SetInt("Volume", 1);
        Get<ScoreLooper>().score = 2;
        Engine.Touch(Obj("Player"), Enemies[0]);
        Assert.Equal("Best: 4", Text("BestScoreTextEnd"));
        Assert.DoesNotContain("audio: GameOver", Engine.Said);
        Assert.False(Shown("AdButton"));

        // Under GodMode, hitting an obstacle neither stops time nor shows the menu.
        game.GodMode = true;
        game.menuCanvas.SetActive(false);
        Time.timeScale = 1;
        Engine.Touch(Obj("Player"), Enemies[0]);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("MenuCanvas"));
    }

    [Fact]
    public void PauseFreezesAndUnPauseCountsDown()
    {
        Load("MainGame");
        GameLogic game = Get<GameLogic>();
        Engine.Hold(KeyCode.Escape);
        Engine.Frame();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseCanvas"));
        // The countdown reads 3, 2, 1 while time speeds back up; it is still below 1 at 1.7 s and
        // back to 1 by 2.3 s.
        game.UnPause();
        Assert.False(Shown("PauseCanvas"));
        Assert.Equal(new[] { "3", "2", "1" }, Countdown());
        Assert.True(Time.timeScale < 1);
        Wait(0.6f);
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("CounterCanvas"));
        game.Pause();
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("PauseCanvas"));
    }

    [Fact]
    public void WatchedAdContinuesTheRunUnderGodMode()
    {
        Load("MainGame");
        GameLogic game = Get<GameLogic>();
        Engine.Touch(Obj("Player"), Enemies[0]);
        bool hidden = false;
        // Advertisement.Show calls Answer while the ad is open, so this checks that the buttons
        // are hidden during the ad itself.
        Advertisement.Answer = () =>
        {
            hidden = !Obj("Buttons").activeSelf;
            return ShowResult.Finished;
        };
        game.adLife();
        Assert.Contains("ad: rewardedVideo", Engine.Said);
        Assert.True(hidden);
        Assert.True(Obj("Buttons").activeSelf);
        Assert.False(Shown("MenuCanvas"));
        Assert.Equal(new[] { "3", "2", "1" }, Countdown());
        Assert.True(game.GodMode);
        Wait(0.55f);
        Assert.Equal(1, Time.timeScale);
        // After the countdown the ball is expected at alpha 0.4 while GodMode lasts, back to 1
        // within 0.2 s, and GodMode over after one more second.
        Assert.Equal(0.4f, game.playerBalls[0].color.a);
        Assert.True(game.GodMode);
        Wait(0.2f);
        Assert.Equal(1f, game.playerBalls[0].color.a);
        Wait(1f);
        Assert.False(game.GodMode);

        Engine.Touch(Obj("Player"), Enemies[0]);
        // A skipped ad leaves the run over: time stays at 0, the buttons stay up, and no countdown
        // starts.
        Advertisement.Answer = () => ShowResult.Skipped;
        game.adLife();
        Wait(1f);
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Buttons"));
        Assert.False(Shown("CounterCanvas"));
    }

    [Fact]
    public void FifteenTappedObstaclesStartTheBonusMode()
    {
        Load("MainGame");
        GameLogic game = Get<GameLogic>();
        // Together with the one obstacle already there, this makes 15. Tapping obstacles 1 to 14
        // and then obstacle 1 again gives only 14 distinct taps, so the repeated tap must not
        // count.
        for (int i = 0; i < 14; i++)
        {
            game.CreateObs();
        }
        Engine.Frame();
        GameObject[] enemies = Enemies;
        foreach (GameObject enemy in enemies.Skip(1).Append(enemies[1]))
        {
            Engine.Tap(enemy);
        }
        Engine.Frame();
        Assert.False(game.isEaster);
        Engine.Tap(enemies[0]);
        Engine.Frame();
        Assert.True(game.isEaster);
        Assert.Contains("achievement ACHIEVEMENT_EASTER_EGG_ID 100", Engine.Said);
        Assert.True(Shown("EasterEggCanvas"));
        Assert.Equal(5, game.colorSpeed);
        game.CreateMoney();
        Assert.StartsWith("egg", Sprite(Engine.Objects.Last(o => o.name == "Money(Clone)")));
        Wait(2.1f);
        Assert.False(Shown("EasterEggCanvas"));
    }

    [Fact]
    public void VolumeButtonTogglesTheSound()
    {
        Load("MainGame");
        GameLogic game = Get<GameLogic>();
        // Each call toggles Volume, 0 to 1 and back to 0, and the button sprite follows the pref.
        foreach (int volume in new[] { 1, 0 })
        {
            game.muteVolume();
            Assert.Equal(volume, PlayerPrefs.GetInt("Volume"));
            Assert.Equal("volume" + volume, Obj("VolumeButton").GetComponent<Image>().sprite.name);
        }
    }

    [Fact]
    public void RestartPlaysAgainAndGoToMenuLeaves()
    {
        Load("MainGame");
        // Scoring a point first shows that Restart brings the score back to 0 and counts another
        // game.
        Engine.Touch(Enemies[0], Obj("ScoreLooper"));
        Engine.Said.Clear();
        Get<GameLogic>().Restart();
        Wait(0.06f);
        Assert.Equal("MainGame", SceneManager.GetActiveScene().name);
        Assert.Equal("0", Text("ScoreText"));
        Assert.Contains("increment ACHIEVEMENT_GAMES_100_ID 1", Engine.Said);
        Get<GameLogic>().GoToMenu();
        Wait(0.06f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void CirclesTurnFromScoreTwenty()
    {
        Load("MainGame");
        GameLogic game = Get<GameLogic>();
        // The circle is spawned directly, so it turns only once the score reaches 20.
        GameObject circle = Object.Instantiate(game.Obstacles[1], new Vector3(), Quaternion.identity);
        Wait(0.04f);
        Assert.Equal(0, circle.transform.rotation.eulerAngles.z);
        Get<ScoreLooper>().score = 20;
        game.randomR = 0.25f;
        Engine.Frame();
        // Expects 125 degrees a second, a quarter of the way from speedMin 100 to speedMax 200,
        // times one 0.02 s frame: 2.5 degrees.
        Assert.Equal(0.02f * 125, circle.transform.rotation.eulerAngles.z, 3);
    }

    [Fact]
    public void ColumnsStandAtTheEdgesAndCentre()
    {
        Load("MainGame");
        // Half the screen width: 5 × 9/16 = 2.8125.
        float edge = 5 * 9f / 16f;
        Assert.Equal(-edge, Obj("LeftColumn").transform.position.x, 4);
        Assert.Equal(edge, Obj("RightColumn").transform.position.x, 4);
        Assert.Equal(0, Obj("CenterColumn").transform.position.x, 4);
    }

    [Fact]
    public void RefusedSignInIsRememberedTillTheLeaderboardAsks()
    {
        // A refusal is stored as cancelLogin 1. After that, no score is reported and a reload does
        // not try to sign in, but opening the leaderboard signs in again.
        PlayGamesPlatform.PlayerRefuses = true;
        Load("MainGame");
        Assert.Equal(1, PlayerPrefs.GetInt("cancelLogin"));
        Engine.Touch(Obj("Player"), Enemies[0]);
        Assert.DoesNotContain(Engine.Said, line => line.StartsWith("score"));
        Engine.Said.Clear();
        Load("MainGame");
        Assert.DoesNotContain(Engine.Said, line => line.StartsWith("sign-in"));
        PlayGamesPlatform.PlayerRefuses = false;
        Get<GooglePlaySingIn>().ShowUiLeaderboard();
        Assert.Contains("sign-in: signed in", Engine.Said);
        Assert.Contains(Engine.Said, line => line.StartsWith("leaderboard LEADERBOARD_ID"));
    }

    [Fact]
    public void Benchmark03SpawnsLabels()
    {
        Load("Benchmark03");
        TextMeshPro[] labels = Engine.Objects.Select(o => o.GetComponent<TextMeshPro>()).Where(t => t != null).ToArray();
        Assert.Equal(12, labels.Length);
        Assert.All(labels, label => Assert.Equal("@", label.text));

        // The reload clears the 12 labels. The new scene is built at the end of this frame and
        // starts in the next one, so the fields set between the two frames take effect before
        // Start.
        SceneManager.LoadScene("Benchmark03");
        Engine.Frame();
        Benchmark03 bench = Get<Benchmark03>();
        bench.SpawnType = 1;
        bench.NumberOfNPC = 3;
        Engine.Frame();
        TextMesh[] meshes = Engine.Objects.Select(o => o.GetComponent<TextMesh>()).Where(t => t != null).ToArray();
        Assert.Equal(3, meshes.Length);
        // Each TextMesh is expected to share the font's material through the Renderer that
        // AddComponent<TextMesh> adds.
        Assert.All(meshes, mesh => Assert.Same(bench.TheFont.material, mesh.GetComponent<Renderer>().sharedMaterial));
    }
}
