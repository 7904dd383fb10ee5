/*
 * Moves a background strip left at GravityController.scrollspeed. Once it has scrolled far enough,
 * it jumps forward and refills with collectibles at random heights. Obstacles tracks the spawned
 * children so they can be destroyed together.
 */
using System.Collections.Generic;
using UnityEngine;

public class Scrolling : MonoBehaviour
{
    public List<GameObject> Obstacles;
    public GameObject Obstacle;
    public GameObject NextBack;
    private Rigidbody2D rb2d;
    private float x = -0.93f;
    private float y = 0.43f;
    public Vector3 StartPos;

    private void Awake()
    {
        StartPos = transform.position;
    }

    private void Start()
    {
        rb2d = GetComponent<Rigidbody2D>();
    }

    public void DeleteObstacles()
    {
        x = -0.93f;
        y = 0.43f;
        Obstacles.ForEach(delegate (GameObject A)
        {
            Destroy(A);
        });
        Obstacles.Clear();
        // Returns the strip to where Awake found it, which is how GravityController restarts a
        // round.
        transform.position = StartPos;
    }

    private void RegenerateObstacles()
    {
        x = -0.93f;
        y = 0.43f;
        Obstacles.ForEach(delegate (GameObject A)
        {
            Destroy(A);
        });
        Obstacles.Clear();
        // Steps from -0.93 to 0.93 in 0.12 increments, giving 16 columns with the last at x 0.87.
        while (x <= 0.93f)
        {
            y = Random.Range(0.43f, -0.43f);
            GameObject dup = Instantiate(Obstacle, Vector3.zero, transform.rotation);
            Obstacles.Add(dup);
            dup.transform.parent = transform;
            dup.transform.localPosition = new Vector3(x, y, -0.1f);
            x += 0.12f;
        }
    }

    private void Update()
    {
        // Velocity is rewritten only when it differs from the shared speed.
        if (rb2d.velocity.x != GravityController.scrollspeed)
        {
            rb2d.velocity = new Vector2(GravityController.scrollspeed, 0);
        }
        if (transform.localPosition.x <= -1.92f)
        {
            // The 3.84 jump is twice the 1.92 threshold, so two strips can leapfrog each other.
            transform.localPosition = new Vector2(transform.localPosition.x + 3.84f, 0);
            RegenerateObstacles();
        }
    }
}
