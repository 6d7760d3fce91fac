/*
 * Moves the player car sideways and keeps it on screen. Start sets the sprite from
 * LocalSave.instance.selectedCar and works out the x limits from the main camera. Update steers by
 * tilt on Android and iPhone, or by A/D impulses on other platforms, and then bounces the car back
 * at those limits. Setting Target restarts a coroutine that eases the car toward a point.
 * tutorialMode only turns off tilt steering. Start needs LocalSave.instance to be set, and Update
 * reads GameControl.instance every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Car : MonoBehaviour
{
    private Rigidbody2D rb2d;
    private SpriteRenderer sr;
    private float worldScreenWidth;
    private float worldScreenHeight;
    public float rightXBoundary;
    public float leftXBoundary;
    public bool tutorialMode;
    public float thrust = 2f;

    public Sprite black;
    public Sprite blue;
    public Sprite gray;
    public Sprite green;
    public Sprite yellow;
    public Sprite broken;

    //target for the car to move to when tutorial is on
    private Vector2 target;

    public Vector2 Target
    {
        get
        {
            return target;
        }
        set
        {
            target = value;
            // StopCoroutine by name only stops coroutines that were started by name, which is why
            // StartCoroutine also uses the string; this way only one Movement runs, heading for
            // the newest target.
            StopCoroutine("Movement");
            StartCoroutine("Movement", target);
        }
    }

    void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
        sr = GetComponent<SpriteRenderer>();
        Debug.Log(LocalSave.instance.selectedCar);
        SelectSkin();
        // Orthographic size is half the visible height, so size 5 gives a height of 10; on a
        // 1080x1920 portrait screen the width is 10 / 1920 * 1080 = 5.625.
        worldScreenHeight = Camera.main.orthographicSize * 2;
        worldScreenWidth = worldScreenHeight / Screen.height * Screen.width;
        // Half the sprite width is taken off so the whole sprite stays on screen; with width 5.625
        // and a 1-unit sprite, the limits are ±2.3125.
        rightXBoundary = worldScreenWidth / 2 - sr.bounds.size.x / 2;
        leftXBoundary = -rightXBoundary;
    }

    /// <summary>
    /// Maps selectedCar values 1 to 6 to a sprite; any other value, including the default 0, leaves
    /// the renderer's current sprite in place.
    /// </summary>
    private void SelectSkin()
    {
        switch (LocalSave.instance.selectedCar)
        {
            case 1:
                sr.sprite = black;
                break;
            case 2:
                sr.sprite = blue;
                break;
            case 3:
                sr.sprite = gray;
                break;
            case 4:
                sr.sprite = green;
                break;
            case 5:
                sr.sprite = yellow;
                break;
            case 6:
                sr.sprite = broken;
                break;
        }
    }

    void Update()
    {
        Debug.Log(sr.sprite);
        // On mobile the transform moves by the tilt's x value each frame, with no physics force;
        // keyboard steering below is not blocked by tutorialMode.
        if ((Application.platform == RuntimePlatform.Android) || (Application.platform == RuntimePlatform.IPhonePlayer))
        {
            if (!GameControl.instance.gameOver && !tutorialMode)
            {
                transform.Translate(Input.acceleration.x, 0, 0);
            }
        }
        else
        {
            if (!GameControl.instance.gameOver)
            {
                // Each frame a key is held adds another impulse of thrust, so speed builds up for
                // as long as the key is held.
                if (Input.GetKey(KeyCode.A) || Input.GetKeyDown(KeyCode.A))
                {
                    rb2d.AddForce(Vector2.left * thrust, ForceMode2D.Impulse);
                }
                if (Input.GetKey(KeyCode.D) || Input.GetKeyDown(KeyCode.D))
                {
                    rb2d.AddForce(Vector2.right * thrust, ForceMode2D.Impulse);
                }
            }
        }

        // At a limit, velocity is zeroed, the car is snapped onto the boundary and one impulse
        // pushes it inward, so it rebounds instead of sticking. This runs on every platform, even
        // after game over.
        if (transform.position.x >= rightXBoundary)
        {
            rb2d.velocity = new Vector2(0f, 0f);
            transform.position = new Vector2(rightXBoundary, transform.position.y);
            rb2d.AddForce(Vector2.left * thrust, ForceMode2D.Impulse);
        }
        if (transform.position.x <= leftXBoundary)
        {
            rb2d.velocity = new Vector2(0f, 0f);
            transform.position = new Vector2(leftXBoundary, transform.position.y);
            rb2d.AddForce(Vector2.right * thrust, ForceMode2D.Impulse);
        }
    }

    /// <summary>
    /// A Lerp with t = 0.5 * deltaTime closes that fraction of the remaining gap each frame (about
    /// 0.83% at 60 fps), so the car slows as it nears the target. The loop stops within 0.05 units.
    /// </summary>
    IEnumerator Movement(Vector2 target)
    {
        while (Vector2.Distance(transform.position, target) > 0.05f)
        {
            transform.position = Vector2.Lerp(transform.position, target, 0.5f * Time.deltaTime);
            yield return null;
        }
    }
}
