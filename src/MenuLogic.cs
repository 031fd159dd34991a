/*
 * Runs the main menu. It shows the selected ball sprite and the saved coin total each frame, fades
 * the camera background and two button images through random colors, and wobbles the ad button.
 * Button handlers switch between the main menu, ball chooser and promo canvases, or load the game
 * scene. Coins and the chosen ball live in PlayerPrefs, so values changed in other scenes show up
 * here without extra wiring.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;

public class MenuLogic : MonoBehaviour
{
    public Camera cam;
    public Image playImage;
    public GameObject mainMenuCanvas, ballChooserCanvas, promoCanvas;
    public TextMeshProUGUI moneyText1, moneyText2;
    public Text inputPromoCode;
    public float colorSpeed;
    float t;
    Color color1, color2;
    int defaultBall, activeBall;
    public Sprite[] colorSprites;
    public Image ballImage;
    public RectTransform ballRect, AdRect;
    public Image shopImage;
    void Start()
    {   
        PlayerPrefs.SetInt("Ball1", 1);
        // Restores normal time flow, since ChangeBgColor advances by Time.deltaTime, which is
        // scaled by timeScale.
        Time.timeScale = 1;
        t = 0;
        color1 = new Color32(150, 0, 255, 255);
        color2 = Random.ColorHSV(0, 1, .1f, .9f, .7f, 1);
    }
    void Update()
    {
        // Reads the preference every frame, so a choice made in the ball chooser canvas appears at
        // once.
        defaultBall = PlayerPrefs.GetInt("ColorSprite", 0);
        activeBall = defaultBall;
        ballImage.sprite = colorSprites[activeBall];

        int moneyInt = PlayerPrefs.GetInt("Money", 0);
        moneyText1.text = moneyInt.ToString() + "G";
        moneyText2.text = moneyInt.ToString() + "G";

        if (Input.GetKey(KeyCode.Escape))
        {
            backToMenu();
        }

        ChangeBgColor();
    }
    void ChangeBgColor()
    {   
        // Each cycle fades from color1 to a random target. With colorSpeed 0.5, t passes 1 after
        // about two seconds, and then the target becomes the new start color.
        if (t <= 1)
        {
            t = t + Time.deltaTime * colorSpeed;
            cam.backgroundColor = Color.Lerp(color1, color2, t);
        }
        else
        {
            // On the reset frame the background keeps its last color, and the images below get
            // color1, which is the target just reached.
            t = 0;
            color1 = color2;
            color2 = Random.ColorHSV(0, 1, .1f, .9f, .7f, 1);
        }
        playImage.color = Color.Lerp(color1, color2, t);
        shopImage.color = Color.Lerp(color1, color2, t);
    }
    void FixedUpdate()
    {
        rotAdButton();
    }

    public void Play()
    {
        FindObjectOfType<GooglePlaySingIn>().Games100Achivement();
        SceneManager.LoadScene("MainGame");
    }
    public void chooseBall()
    {
        mainMenuCanvas.SetActive(false);
        ballChooserCanvas.SetActive(true);
    }
    public void backToMenu()
    {
        mainMenuCanvas.SetActive(true);
        ballChooserCanvas.SetActive(false);
        promoCanvas.SetActive(false);
    }
    void rotAdButton()
    {
        // PingPong swings between 0 and 7, so the button tilts back and forth between -8 and -1
        // degrees.
        AdRect.rotation = Quaternion.Euler(0, 0, Mathf.PingPong(Time.time * 7f, 7f) - 8f);
    }

    public void TicketButton()
    {
        mainMenuCanvas.SetActive(false);
        promoCanvas.SetActive(true);
    }
    public void TryCode()
    {
        // The expected code is the first ten characters of the Crypto hash, compared against the
        // lower-cased input.
        string currentCode = FindObjectOfType<Crypto>().hash().Substring(0, 10);
        // The stored "Codes" value stops the same code from paying out twice. A new hash value
        // makes it redeemable again.
        if (inputPromoCode.text.ToLower() == currentCode && PlayerPrefs.GetString("Codes", "0") != currentCode)
        {
            int moneyInt = PlayerPrefs.GetInt("Money", 0);
            moneyInt = moneyInt + 100;
            PlayerPrefs.SetInt("Money", moneyInt);
            PlayerPrefs.SetString("Codes", currentCode);
            backToMenu();
        }
    }

    public void readyAd()
    {
        mainMenuCanvas.SetActive(false);
        promoCanvas.SetActive(false);
        ballChooserCanvas.SetActive(false);
    }
    public void finishAd()
    {
        mainMenuCanvas.SetActive(true);
    }
}
