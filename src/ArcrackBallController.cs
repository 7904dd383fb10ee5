/*
 * Keeps the ball moving at a fixed speed, tells spawned obstacles it hits to play their Destroy
 * animation (adding an explosion if the plugin is on), and restarts and pauses the round through
 * the platform when it touches the lose line.
 */
using UnityEngine;

public class ArcrackBallController : MonoBehaviour
{
    Rigidbody2D rg;
    public GameObject Platfrom, Explosion;
    Vector2 oldVelocity;
    public float fireSpeed = 10;
    // Start is called before the first frame update
    void Start()
    {
        rg = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        // A ball left at rest, for example after a restart, is launched again along its facing
        // direction at fireSpeed.
        if (rg.velocity == Vector2.zero)
            rg.velocity = transform.right * fireSpeed;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {

        if (collision.gameObject.name == "Obstacle(Clone)")
        {
            bool explosive = false;
            if (StoreItem.GetPlugin<bool>("ArcrackExplosiveBall", ref explosive) && explosive)
            {
                GameObject boom = Instantiate(Explosion, transform.parent, false);
                boom.transform.position = transform.position;
            }
            collision.gameObject.GetComponent<Animator>().SetTrigger("Destroy");

        }
        else if (collision.gameObject.name == "LoseLine")
        {
            Platfrom.GetComponent<ArcrackPlatformController>().Restart();
            Platfrom.GetComponent<ArcrackPlatformController>().pause = true;
        }

        // Every collision resets the speed to fireSpeed and keeps the direction, so (3,4) with
        // fireSpeed 10 becomes (6,8).
        rg.velocity = fireSpeed * rg.velocity.normalized;
    }
}
