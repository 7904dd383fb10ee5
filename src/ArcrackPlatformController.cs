/*
 * Moves the paddle left or right from touch input and sets up each round. It takes speeds and an
 * obstacle count from the mission, or picks random ones, sizes the paddle, passes the speed to the
 * ball and rebuilds the obstacles. Restart puts the paddle and ball back where they start and runs
 * this setup again. Physics on both bodies is turned off on disable and on restart, and is turned
 * back on only when the object is enabled while the game is running.
 */
using UnityEngine;

public class ArcrackPlatformController : MonoBehaviour
{
    Rigidbody2D rg, bRG;
    public GameObject Ball;
    public ArcrackProceduralGeneration ObstGen;
    /// <summary>
    /// Reads the pause state from the global game flag; setting true hands control back through
    /// ChangeTask, and setting false does nothing.
    /// </summary>
    public bool pause
    {
        get { return !Task.inGame; }
        set
        {
            if (value)
                Task.instance.ChangeTask(this.gameObject.tag, true);
        }
    }
    float fireSpeed, platformSpeed, platformSize = 0.3f;
    int maxAmmount;
    // Awake runs before the first OnEnable, which already uses both bodies
    void Awake()
    {
        rg = GetComponent<Rigidbody2D>();
        bRG = Ball.GetComponent<Rigidbody2D>();
    }

    private void OnDisable()
    {
        Restart();
        rg.simulated = false;
        bRG.simulated = false;
    }

    private void OnEnable()
    {
        GetParams();
        if(!pause)
        {
            rg.simulated = true;
            bRG.simulated = true;
        }
    }

    private void GetParams()
    {
        // The reads short-circuit, so if any of the three parameters is missing all three are
        // replaced with random values; the casts truncate, so 12.7 becomes 12.
        if(!Mission.GetParameter(this.gameObject.tag, "fireSpeed", ref fireSpeed) || !Mission.GetParameter(this.gameObject.tag, "platformSpeed", ref platformSpeed) || !Mission.GetParameter(this.gameObject.tag, "maxAmmount", ref maxAmmount))
        {
            platformSpeed = (int)Random.Range(5f, 20);
            fireSpeed = Random.Range(5f, 8);
            maxAmmount = (int)Random.Range(10f, 40);
        }
        // The width goes back to the 0.3 default first, so it comes only from this call's plugin
        // lookup and not from an earlier round.
        platformSize = 0.3f;
        StoreItem.GetPlugin("ArcrackExpand", ref platformSize);


        // The sprite and the collider get the same size, so the paddle the player sees matches the
        // one the ball bounces off.
        GetComponent<SpriteRenderer>().size = new Vector2(platformSize, 0.08f);
        GetComponent<BoxCollider2D>().size = new Vector2(platformSize, 0.08f);

        Ball.GetComponent<ArcrackBallController>().fireSpeed = fireSpeed;
        ObstGen.RegenerateObstacles(maxAmmount);
    }

    public void Restart()
    {
        GetParams();
        rg.simulated = false;
        bRG.simulated = false;
        transform.localPosition = new Vector3(0, -0.48f, -0.1f);

        Ball.transform.localPosition = new Vector3(0, -0.4f, -0.1f);
        Ball.transform.rotation = Quaternion.Euler(0, 0, 45);
        transform.parent.gameObject.GetComponent<ArcrackProceduralGeneration>().RegenerateObstacles(maxAmmount);

        Ball.GetComponent<Rigidbody2D>().velocity = Ball.transform.right * Ball.GetComponent<ArcrackBallController>().fireSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        if (!pause)
        {
            // Only the first touch counts; a touch exactly on the midline falls through to the
            // else branch and stops the paddle.
            if (Input.touchCount > 0 && Input.GetTouch(0).position.x > Screen.width / 2)
            {
                rg.velocity = new Vector2(platformSpeed, 0);
            }
            else if (Input.touchCount > 0 && Input.GetTouch(0).position.x < Screen.width / 2)
            {
                rg.velocity = new Vector2(-platformSpeed, 0);
            }
            else
            {
                rg.velocity = Vector3.zero;
            }
        }
    }
}
