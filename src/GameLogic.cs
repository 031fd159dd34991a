/*
 * Runs one play session: it spawns obstacles and money above the top edge of the screen, cycles
 * the background color, and handles pause, game over, best score, ads and revival. Start measures
 * the camera's world width, which every spawn scale is derived from, and then spawns the first
 * obstacle. Later spawns come through the public CreateObs and CreateMoney. Time.timeScale is
 * shared state: Pause and GameOver set it to 0, and the resume coroutines count down at a tiny
 * scale before restoring 1. PlayerPrefs keeps Volume and BestScore between runs, while the
 * GooglePlaySingIn, AdsLogic and AudioManager objects found in the scene receive achievements,
 * scores, ad requests and sounds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;



public class GameLogic : MonoBehaviour
{

    public bool GodMode;

    /// <summary>
    /// Index 0 is spawned with scaleTri at 0 or 180 degrees and index 1 with scaleCir at 45
    /// degrees, so CreateObs needs both entries.
    /// </summary>
    public GameObject[] Obstacles;
    public GameObject counter321Canvas;
    public GameObject menuCanvas;
    public GameObject pauseCanvas;
    public GameObject easterEggCanvas;
    public Camera cam;

    /// <summary>
    /// World size of the orthographic camera view, set in Start; every spawn scale is a fraction of
    /// width.
    /// </summary>
    float height;
    float width;
    private Vector3 pos;

    private Vector3 rot180;

    private GameObject instantiatedPrefab;
    private GameObject instantiatedPrefab2;

    private float RandomX;
    private float RandomY;
    private Vector3 scaleTri;
    private Vector3 scaleCir;
    private Vector3 scaleMon;



    private int bestScore;



    /// <summary>
    /// Score from which CreateObs adds the paired patterns 7–9; twenty points later it adds
    /// patterns 10–13 as well.
    /// </summary>
    public int startDouble;
    


    public GameObject Money;
    private GameObject moneyPrefab;
    private float MoneyRandomX;
    private float MoneyRandomY;



    /// <summary>
    /// Share of a color blend done per second, so a blend lasts about 1/colorSpeed seconds: 0.5
    /// gives 2 seconds.
    /// </summary>
    public float colorSpeed;
    private float t;
    private Color color1;
    private Color color2;

    private ScoreLooper scoreLooper;
    public float randomR;

    public TextMeshProUGUI scoreText;
    public TextMeshProUGUI scoreTextEnd;
    public TextMeshProUGUI bestScoreTextEnd;
    public TextMeshProUGUI counter321Text;
    public Image menu;
    public Image restart;
    public Image panelMenu;
    public GameObject pauseButton;
    public GameObject adButton;
    /// <summary>
    /// Stays 0 until the first game over in this scene load; GameOver then sets it to 1 so the
    /// revive button is offered only once.
    /// </summary>
    int deaths;
    public GameObject buttons;
    public GameObject pointerGuide;
    public Image volumeButton;
    public Sprite[] volimeImages;
    public SpriteRenderer[] playerBalls;
    public int ObsClicked;
    public bool isEaster;
    public Sprite[] eggsImage;



    void Start()
    {

        // timeScale is global and survives scene loads, so a restart from the frozen game-over
        // menu would otherwise begin frozen.
        Time.timeScale = 1;

        // Orthographic size is half the view height: size 5 with aspect 0.5 gives a height of 10
        // and a width of 5 world units.
        height = 2f * cam.orthographicSize;
        width = height * cam.aspect;

        // With width 5, circles are scaled about 0.21 and money about 0.077; unlike scaleTri,
        // these stay fixed for the whole session.
        scaleCir = new Vector3(width / 24f, width / 24f, 1f);
        scaleMon = new Vector3(width / 65f, width / 65f, 1f);


        // Must be set before CreateObs below, which reads scoreLooper.score to pick the pattern
        // tier.
        scoreLooper = FindObjectOfType<ScoreLooper>();

        volumeButton.sprite = volimeImages[PlayerPrefs.GetInt("Volume")];



        // Hue is free, saturation is 0.1–0.9 and value is 0.7–1, so every background stays fairly
        // bright.
        color1 = UnityEngine.Random.ColorHSV(0, 1, 0.1f, 0.9f, 0.7f, 1);
        color2 = UnityEngine.Random.ColorHSV(0, 1, 0.1f, 0.9f, 0.7f, 1);


        CreateObs();

        ObsClicked = 0;
        isEaster = false;

        StartCoroutine(pointerDelete());
    }

    /// <summary>
    /// FixedUpdate does not run while Time.timeScale is 0, so color cycling and both checks stop
    /// during Pause and GameOver.
    /// </summary>
    private void FixedUpdate()
    {
        ChangeBgColor();
        if (Input.GetKey(KeyCode.Escape))
        {
            Pause();
        }
        // The exact match with 15 and the isEaster guard make the easter egg fire once per scene
        // load.
        if (ObsClicked == 15 && !isEaster)
        {
            esterIsComing();
        }
    }


    /// <summary>
    /// Picks a pattern from a score tier and spawns one or two obstacles in the fixed viewport
    /// columns 0, 0.25, 0.5, 0.75 or 1 above the screen. Patterns 1–6 are single objects; patterns
    /// 7–13 are pairs whose second object is tagged Enemies2.
    /// </summary>
    public void CreateObs()
    {


        if (scoreLooper.score >= startDouble + 20)
        {
            RandomX = UnityEngine.Random.Range(1f, 13f);
        }
        else if (scoreLooper.score >= startDouble)
        {
            RandomX = UnityEngine.Random.Range(1f, 9f);
        }
        else
        {
            RandomX = UnityEngine.Random.Range(1f, 6f);
        }



        // Rounding gives the end values half-width bins. In Range(1, 6) only 1.0–1.5 becomes 1 and
        // only 5.5–6.0 becomes 6, so patterns 1 and 6 each come up about 10% of the time and
        // patterns 2–5 about 20% each.
        RandomX = Mathf.Round(RandomX);
        // Viewport y 1.7–2 puts the spawn 70–100% of a screen height above the top edge.
        RandomY = UnityEngine.Random.Range(1.7f, 2f);
        
        // Size divisor for the single triangles 1–4: a width of 5 gives sizes from 5/4 = 1.25 down
        // to 5/6.5 ≈ 0.77.
        float r = UnityEngine.Random.Range(4f, 6.5f);


        scaleTri = new Vector3(width / 6f, width / 6f, 1f);



        if (RandomX == 1)
        {


            scaleTri = new Vector3(width / r, width / r, 1f);

            pos = new Vector3(0f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 0f);
            instantiatedPrefab = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleTri;





        }

        else if (RandomX == 2)
        {



            scaleTri = new Vector3(width / r, width / r, 1f);

            pos = new Vector3(0.5f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 180f);
            instantiatedPrefab = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleTri;




        }

        else if (RandomX == 3)
        {



            scaleTri = new Vector3(width / r, width / r, 1f);

            pos = new Vector3(0.5f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 0f);
            instantiatedPrefab = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleTri;



        }

        else if (RandomX == 4)
        {


            scaleTri = new Vector3(width / r, width / r, 1f);

            pos = new Vector3(1f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 180f);
            instantiatedPrefab = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleTri;




        }
        
        else if (RandomX == 5)
        {


            PickRandom();

       


            pos = new Vector3(0.25f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 45f);
            instantiatedPrefab = Instantiate(Obstacles[1], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleCir;



        }
        else if (RandomX == 6)
        {


            PickRandom();



            pos = new Vector3(0.75f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 45f);
            instantiatedPrefab = Instantiate(Obstacles[1], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleCir;




        }

        
        else if (RandomX == 7)
        {
            pos = new Vector3(0f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 0f);
            instantiatedPrefab = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleTri;
            
            
            pos = new Vector3(1f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 180f);
            instantiatedPrefab2 = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));
            instantiatedPrefab2.transform.localScale = scaleTri;
            // Only the second object of a pair is retagged; MapLooper destroys objects tagged
            // either Enemies or Enemies2.
            instantiatedPrefab2.tag = "Enemies2";
        }

        else if (RandomX == 8)
        {
            pos = new Vector3(0.5f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 180f);
            instantiatedPrefab = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleTri;


            // Both triangles share the center column, one turned 180 degrees against the other.
            pos = new Vector3(0.5f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 0f);
            instantiatedPrefab2 = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));
            instantiatedPrefab2.transform.localScale = scaleTri;
            instantiatedPrefab2.tag = "Enemies2";
        }

        else if (RandomX == 9)
        {
            pos = new Vector3(0.25f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 45f);
            instantiatedPrefab = Instantiate(Obstacles[1], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleCir;


            pos = new Vector3(0.75f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 45f);
            instantiatedPrefab2 = Instantiate(Obstacles[1], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));
            instantiatedPrefab2.transform.localScale = scaleCir;
            instantiatedPrefab2.tag = "Enemies2";
        }

        else if (RandomX == 10)
        {
            pos = new Vector3(0f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 0f);
            instantiatedPrefab = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleTri;


            pos = new Vector3(0.25f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 45f);
            instantiatedPrefab2 = Instantiate(Obstacles[1], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab2.transform.localScale = scaleCir;
            instantiatedPrefab2.tag = "Enemies2";
        }

        else if (RandomX == 11)
        {
            pos = new Vector3(0.25f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 45f);
            instantiatedPrefab = Instantiate(Obstacles[1], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleCir;


            pos = new Vector3(0.5f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 180f);
            instantiatedPrefab2 = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));
            instantiatedPrefab2.transform.localScale = scaleTri;
            instantiatedPrefab2.tag = "Enemies2";
        }

        else if (RandomX == 12)
        {
            pos = new Vector3(0.5f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 0f);
            instantiatedPrefab = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleTri;


            pos = new Vector3(0.75f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 45f);
            instantiatedPrefab2 = Instantiate(Obstacles[1], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab2.transform.localScale = scaleCir;
            instantiatedPrefab2.tag = "Enemies2";
        }

        else if (RandomX == 13)
        {
            pos = new Vector3(0.75f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 45f);
            instantiatedPrefab = Instantiate(Obstacles[1], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));

            instantiatedPrefab.transform.localScale = scaleCir;


            pos = new Vector3(1f, RandomY, 10f);
            rot180 = new Vector3(0f, 0f, 180f);
            instantiatedPrefab2 = Instantiate(Obstacles[0], Camera.main.ViewportToWorldPoint(pos), Quaternion.Euler(rot180));
            instantiatedPrefab2.transform.localScale = scaleTri;
            instantiatedPrefab2.tag = "Enemies2";
        }
    }


    /// <summary>
    /// Spawns one money object at viewport y 1.5–2, half to a full screen above the top edge, in
    /// the left (x 0.05–0.45) or right (x 0.55–0.95) half, never in the central tenth.
    /// </summary>
    public void CreateMoney()
    {
        MoneyRandomX = UnityEngine.Random.Range(1f, 2f);
        // Values below 1.5 round to 1 and values above round to 2, so each half is picked about
        // equally.
        MoneyRandomX = Mathf.Round(MoneyRandomX);

        MoneyRandomY = UnityEngine.Random.Range(1.5f, 2f);

        if (MoneyRandomX == 1)
        {
            float ran = UnityEngine.Random.Range(0.05f, 0.45f);
            pos = new Vector3(ran, MoneyRandomY, 10f);
        }
        else if (MoneyRandomX == 2)
        {
            float ran = UnityEngine.Random.Range(0.55f, 0.95f);
            pos = new Vector3(ran, MoneyRandomY, 10f);
        }


        moneyPrefab = Instantiate(Money, Camera.main.ViewportToWorldPoint(pos), Quaternion.identity);

        moneyPrefab.transform.localScale = scaleMon;
        // During the easter egg, money shows a random egg sprite scaled between width/55 and
        // width/65; the int Range excludes Length, so every index it returns is valid.
        if (isEaster)
        {
            float ran = UnityEngine.Random.Range(55f, 65f);
            moneyPrefab.transform.localScale = new Vector3(width / ran, width / ran, 1f);
            moneyPrefab.GetComponent<SpriteRenderer>().sprite = eggsImage[UnityEngine.Random.Range(0, eggsImage.Length)];
        }
    }






    /// <summary>
    /// Advances t by the step time times colorSpeed and tints the background and the score text
    /// between color1 and color2. Once t passes 1, the next blend starts from the color already
    /// reached, so the color does not jump.
    /// </summary>
    void ChangeBgColor()
    {
        if (t <= 1)
        {
            t += Time.deltaTime * colorSpeed;
            // Lerp clamps t to 1, so the step that overshoots still paints exactly color2.
            cam.backgroundColor = Color.Lerp(color1, color2, t);
            scoreText.color = Color.Lerp(color1, color2, t);
        }

        else
        {
            t = 0;
            color1 = color2;
            color2 = UnityEngine.Random.ColorHSV(0, 1, 0.1f, 0.9f, 0.7f, 1);
        }
    }


    /// <summary>
    /// Flips the Volume pref between 0 and 1, where 0 is the state in which GameOver plays sound;
    /// any other stored value is left as it is.
    /// </summary>
    public void muteVolume()
    {
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            PlayerPrefs.SetInt("Volume", 1);

        }
        else if (PlayerPrefs.GetInt("Volume") == 1)
        {
            PlayerPrefs.SetInt("Volume", 0);
        }
        volumeButton.sprite = volimeImages[PlayerPrefs.GetInt("Volume")];
    }



    private void PickRandom()
    {
        randomR = UnityEngine.Random.Range(0f, 1f);
    }


    public void Pause()
    {
        // Freezes FixedUpdate and scaled coroutine waits until startAfterPause, which UnPause
        // starts, restores time.
        Time.timeScale = 0;
        pauseCanvas.SetActive(true);
    }

    public void UnPause()
    {
        pauseCanvas.SetActive(false);
        StartCoroutine(startAfterPause());
        pauseButton.SetActive(true);
    }


    public void Restart()
    {
        // Counts the finished game toward the 100-games achievement, then reloads the current
        // scene; Start resets timeScale afterward.
        FindObjectOfType<GooglePlaySingIn>().Games100Achivement();

        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }

    public void GoToMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void adLife()
    {
        // The placement must be set before ShowAd; GameOver uses the video placement for its
        // interstitial.
        FindObjectOfType<AdsLogic>().placementId = "rewardedVideo";
        FindObjectOfType<AdsLogic>().ShowAd();

    }

    public void readyAd()
    {
        buttons.SetActive(false);
    }
    public void finishAd()
    {
        buttons.SetActive(true);
    }

    public void resumeGameAd()
    {
        
        
        StartCoroutine(startAfterAd());

    }


    public void GameOver()
    {
        Time.timeScale = 0;
        if (PlayerPrefs.GetInt("Volume") == 0)
        {
            FindObjectOfType<AudioManager>().Play("GameOver");
        }



        int probability = UnityEngine.Random.Range(0, 100); // generates a number between 0 and 99



        // Values 0–19 are 20 of the 100 possible values, which gives a 20% chance of an
        // interstitial ad.
        if (probability < 20)
        {
            FindObjectOfType<AdsLogic>().placementId = "video";
            FindObjectOfType<AdsLogic>().ShowAd();
        }


        // A first game reads 0, and a score equal to the best does not count as a new best.
        bestScore = PlayerPrefs.GetInt("BestScore", 0);
        if (scoreLooper.score > bestScore)
        {
            PlayerPrefs.SetInt("BestScore", scoreLooper.score);
            bestScore = scoreLooper.score;
            bestScoreTextEnd.text = "New Best: " + bestScore;
        }
        else
        {
            bestScoreTextEnd.text = "Best: " + bestScore;
        }
        scoreTextEnd.text = "Score: " + scoreLooper.score;

        FindObjectOfType<GooglePlaySingIn>().PostScoreLeaderboard(scoreLooper.score);
        // The revive button shows on the first game over only; the next game over hides it.
        if (deaths == 0)
        {
            deaths = 1;
            adButton.SetActive(true);
        }
        else if (deaths >= 1)
        {
            adButton.SetActive(false);
        }
        pauseButton.SetActive(false);
        menuCanvas.SetActive(true);
    }




    /// <summary>
    /// Resumes after a rewarded ad with a 3-2-1 countdown of about 0.7 real seconds per digit, then
    /// five 0.2-second blinks. GodMode stays raised from the start of the countdown to the last
    /// blink.
    /// </summary>
    private IEnumerator startAfterAd()
    {
        float timeToDelay = .7f;

        counter321Canvas.SetActive(true);
        pauseButton.SetActive(false);
        menuCanvas.SetActive(false);
        // Time is slowed rather than stopped because scaled waits never finish at 0; a wait of
        // 0.000001 × 0.7 scaled seconds at this scale lasts 0.7 real seconds.
        Time.timeScale = 0.000001f;


        GodMode = true;
        counter321Text.text = "3";
        yield return new WaitForSeconds(0.000001f * timeToDelay);

        counter321Text.text = "2";
        yield return new WaitForSeconds(0.000001f * timeToDelay);

        counter321Text.text = "1";
        yield return new WaitForSeconds(0.000001f * timeToDelay);


        Time.timeScale = 1;
        counter321Canvas.SetActive(false);

        pauseButton.SetActive(true);


        // Each call sets the balls to white with the given alpha, replacing any tint; the last
        // call leaves them opaque.
        changePlayerAlpha(0.4f);
        yield return new WaitForSeconds(0.2f);
        changePlayerAlpha(1f);
        yield return new WaitForSeconds(0.2f);
        changePlayerAlpha(0.4f);
        yield return new WaitForSeconds(0.2f);
        changePlayerAlpha(1f);
        yield return new WaitForSeconds(0.2f);
        changePlayerAlpha(0.4f);
        yield return new WaitForSeconds(0.2f);
        changePlayerAlpha(1f);




        GodMode = false;
    }



    /// <summary>
    /// Runs the same countdown as startAfterAd without GodMode or blinking, taking the game from
    /// Pause's frozen time back to normal speed.
    /// </summary>
    private IEnumerator startAfterPause()
    {
        float timeToDelay = .7f;

        counter321Canvas.SetActive(true);
        pauseButton.SetActive(false);
        menuCanvas.SetActive(false);
        Time.timeScale = 0.000001f;



        counter321Text.text = "3";
        yield return new WaitForSeconds(0.000001f * timeToDelay);

        counter321Text.text = "2";
        yield return new WaitForSeconds(0.000001f * timeToDelay);

        counter321Text.text = "1";
        yield return new WaitForSeconds(0.000001f * timeToDelay);


        Time.timeScale = 1;
        counter321Canvas.SetActive(false);

        pauseButton.SetActive(true);

    }


    private void changePlayerAlpha(float a)
    {

        for (int i = 0; i < playerBalls.Length; i++)
        {
            playerBalls[i].color = new Color(1, 1, 1, a);
        }

    }




    /// <summary>
    /// isEaster is set first so FixedUpdate stops calling this method; a colorSpeed of 5 makes each
    /// color blend last about 0.2 seconds.
    /// </summary>
    private void esterIsComing()
    {
        isEaster = true;
        FindObjectOfType<GooglePlaySingIn>().EasterEggAchivement();
        StartCoroutine(esterEggCanvasOut());
        colorSpeed = 5;
    }

    IEnumerator esterEggCanvasOut()
    {
        easterEggCanvas.SetActive(true);
        yield return new WaitForSeconds(2f);
        easterEggCanvas.SetActive(false);

    }

    IEnumerator pointerDelete()
    {
        yield return new WaitForSeconds(3f);
        pointerGuide.SetActive(false);

    }


}
