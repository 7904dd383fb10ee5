/*
 * A trigger area that starts the Destroy animation on every spawned obstacle it overlaps.
 */
using UnityEngine;

public class ArcrackExplosionController : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.name == "Obstacle(Clone)")
        {
            collision.gameObject.GetComponent<Animator>().SetTrigger("Destroy");
        }
    }
}
