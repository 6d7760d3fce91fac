/*
 * Gives each enemy car a random downward speed when it spawns and picks its colour from the speed
 * band it falls in. The colour code is stored in colorCar, which DestroyByContact passes to the
 * crash Animator.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public float speed;
    private Rigidbody2D rb2d;
    public int colorCar;

    public Sprite blackCar;
    public Sprite blueCar;
    public Sprite redCar;
    public Sprite greenCar;
    public Sprite yellowCar;
    public Sprite grayCar;

    private void Start()
    {
        // Float Random.Range includes both ends, so speed lies between 5 and 18 and the car moves
        // straight down.
        speed = Random.Range(5f, 18f);
        rb2d = gameObject.GetComponent<Rigidbody2D>();
        rb2d.velocity = new Vector2(0, -speed);

        // Bands: up to 7 is green (4), up to 10 gray (3), up to 12 blue (2), up to 14 yellow (5),
        // up to 16 black (1), above that red (0); for example, 11.3 gives blue and colorCar 2.
        if(speed <= 7)
        {
            colorCar = 4;
            GetComponent<SpriteRenderer>().sprite = greenCar;
        }
        else if(speed > 7 && speed <= 10)
        {
            colorCar = 3;
            GetComponent<SpriteRenderer>().sprite = grayCar;
        }
        else if (speed > 10 && speed <= 12)
        {
            colorCar = 2;
            GetComponent<SpriteRenderer>().sprite = blueCar;
        }
        else if (speed > 12 && speed <= 14)
        {
            colorCar = 5;
            GetComponent<SpriteRenderer>().sprite = yellowCar;
        }
        else if(speed > 14 && speed <= 16)
        {
            colorCar = 1;
            GetComponent<SpriteRenderer>().sprite = blackCar;
        }
        else
        {
            colorCar = 0;
            GetComponent<SpriteRenderer>().sprite = redCar;
        }
    }
}
