/*
 * Trigger attached to an enemy that, after its first trigger entry, slows the linked Enemy to
 * speed 5 when another Enemy-tagged collider enters.
 */
using UnityEngine;

public class CarDetector : MonoBehaviour
{
    public Enemy car;
    int count;
    void OnTriggerEnter2D(Collider2D other)
    {
        // The count goes up before the Boundary check, so a boundary entry can use up the first,
        // ignored entry.
        count++;
        if (other.tag == "Boundary")
        {
            return;
        }
        else
        {
            if (other.tag == "Enemy" && count != 1)
            {
                car.speed = 5;
                car.GetComponent<Rigidbody2D>().velocity = new Vector2(0, -car.speed);
            }
        }
    }

}
