/*
 * Destroys every object whose collider leaves this trigger, whatever its tag.
 */
using UnityEngine;

public class DestroyByBoundary : MonoBehaviour
{
    void OnTriggerExit2D(Collider2D other)
    {
        Destroy(other.gameObject);
    }
}
