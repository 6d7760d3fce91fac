/*
 * Handles crashes for an enemy car. Any contact that is not a Boundary plays this object's sound.
 * Hitting an Enemy enables that car's Animator with its colorCar. Hitting the Player does the same
 * with this object's own Animator and reports a crash to GameControl while the game is still
 * running.
 */
using UnityEngine;

public class DestroyByContact : MonoBehaviour
{
    AudioSource carNoise;
    void Start()
    {
        carNoise = GetComponent<AudioSource>();
    }
    void OnCollisionEnter2D(Collision2D coll)
    {
        if(coll.gameObject.tag != "Boundary")
        {
            carNoise.Play();
        }
        if (coll.gameObject.tag == "Enemy")
        {
            Animator a = coll.gameObject.GetComponent<Animator>();
            int skin = coll.gameObject.GetComponent<Enemy>().colorCar;
            // The integer is set before the Animator is enabled, so its first update already sees
            // this car's colorCar.
            a.SetInteger("SelectedCar", skin);
            a.enabled = true;
        }
        if (coll.gameObject.tag == "Player")
        {
            Animator a = gameObject.GetComponent<Animator>();
            int skin = gameObject.GetComponent<Enemy>().colorCar;
            a.SetInteger("SelectedCar", skin);
            a.enabled = true;
            
            // Contacts with the player after game over change the animation but report no further
            // crash.
            if (!GameControl.instance.gameOver)
            {
                GameControl.instance.carCrashed = true;
                GameControl.instance.CarCrashed();
            }
        }
    }
}
