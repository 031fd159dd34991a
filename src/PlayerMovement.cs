/*
 * Drives the player ball. Start applies the saved sprite and sizes the ball relative to the camera
 * width. Update records whether the mouse is held, and FixedUpdate turns that flag into sideways
 * force while keeping a steady upward push.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour {

    Rigidbody2D rb2d;
    float height;
    float width;
    public Camera cam;
    Vector3 scale;

    public float speedY;
    public float speedYMax;
    public float speedX;
    float speedXBasedOnSpeedY;

    bool isEmoji;
    public Sprite emojiClickedSprite;
	bool isPressing;
	public Sprite[] colorSprites; 
	SpriteRenderer spriteR;

    void Start()
    {
		int ballSprite = PlayerPrefs.GetInt ("ColorSprite", 0);

		spriteR = gameObject.GetComponent<SpriteRenderer>();
		spriteR.sprite = colorSprites[ballSprite];

        // Index 29 is the emoji ball, which swaps to emojiClickedSprite while pressed.
        if (ballSprite == 29)
        {
            isEmoji = true;
        }
        else
        {
            isEmoji = false;
        }


		height = 2f * cam.orthographicSize;
		width = height * cam.aspect;

        float ballScale;
        // Lower indices give slightly larger balls: index 0 is width/60, index 24 is width/84, and
        // all later ones are width/85.
        if (ballSprite <= 24)
        {
            ballScale = (60 + ballSprite);
        }
        else
        {
            ballScale = 85;
        }

        scale = new Vector3(width/ballScale, width / ballScale, 1);
		transform.localScale = scale;

        rb2d = gameObject.GetComponent <Rigidbody2D>();
    }

    void Update()
    {

        // Button events are caught in Update because they are only reported in the frame they
        // happen. FixedUpdate then reads the stored flag.
        if (Input.GetMouseButtonDown(0))
        {
            isPressing = true;
        }
        else if (Input.GetMouseButtonUp(0))
        {
            isPressing = false;
        }

    }

    void FixedUpdate()
    {

        // Below 5 units per second the push is a fixed 10, up to speedYMax it is speedY, and above
        // that no upward force is added.
        if(rb2d.velocity.y <= 5f)
        {
            rb2d.AddForce(Vector2.up * 10);
        }
        else if (rb2d.velocity.y <= speedYMax)
        {
            rb2d.AddForce(Vector2.up * speedY);
        }

        speedXBasedOnSpeedY = speedX;

        // Holding pushes right and releasing pushes left, so the ball always drifts one way. The
        // spin follows horizontal velocity.
        if (isPressing)
        {
            if (isEmoji)
            {
                spriteR.sprite = emojiClickedSprite;
            }
            rb2d.AddForce(Vector2.right * speedXBasedOnSpeedY);
            transform.Rotate(0f, 0f, Time.deltaTime * rb2d.velocity.x * 150);
        }

        else
        {
            if (isEmoji)
            {
                spriteR.sprite = colorSprites[29];
            }
            rb2d.AddForce(Vector2.left * speedXBasedOnSpeedY);
            transform.Rotate(0f, 0f, Time.deltaTime * rb2d.velocity.x * 150);
        }

    }
}
