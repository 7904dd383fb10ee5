/*
 * Moves the player ship through the scrolling obstacle course by joystick and resets the course
 * after a crash or at the finish. Reaching the finish reports the step to Mission. Any collision,
 * and the finish as well, calls Restart, which pauses play, puts the ship and both obstacle blocks
 * back at their start and regenerates them. The static scrollSpeed and length are shared with
 * ProceduralGenerationZedris, which scrolls at that speed and counts length down to place the
 * finish.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerControllerZedris : MonoBehaviour
{
    public GameObject FolUI;
    public Joystick joystick;
    public Rigidbody2D rg;
    public float speed;
    public static float scrollSpeed = -3;
    public static int length = 0;
    public GameObject block;
    private Vector3 StartPos;

    /// <summary>
    /// Paused is read as the game not being in play; setting true switches to the Followeb task.
    /// </summary>
    public static bool pause {
        get
        {
            return !Task.inGame;
        }
        set
        {
            if (value) Task.instance.ChangeTask("Followeb", true);
        }
    }

    private void Awake()
    {
        StartPos = transform.position;
    }

    private void OnEnable()
    {
        if (!pause) FolUI.SetActive(true);
        GetParams();
    }

    private void GetParams()
    {
        // Both mission parameters must be present; if either is missing, both are randomised:
        // speed between -1 and -2, and length truncated from a float between 5 and 15.
        if (!Mission.GetParameter(tag, "length", ref length) || !Mission.GetParameter(tag, "scrollSpeed", ref scrollSpeed))
        {
            scrollSpeed = UnityEngine.Random.Range(-1f, -2f);
            length = (int)UnityEngine.Random.Range(5f, 15f);
        }
    }

    private void OnDisable()
    {
        joystick.inputVector = Vector2.zero;
        rg.velocity = Vector2.zero;
        if (FolUI != null) FolUI.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.name == "Finish")
        {
            Mission.Next(tag);
            Restart();
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        Restart();
    }

    private void Restart()
    {
        pause = true;
        transform.position = StartPos;
        transform.rotation = Quaternion.Euler(0, 0, 0);
        // The first block returns to the origin and gets a fresh opening course that enters on row
        // 7.
        block.transform.localPosition = new Vector2(0, 0);
        block.GetComponent<ProceduralGenerationZedris>().SY = 2;
        block.GetComponent<ProceduralGenerationZedris>().finish = false;
        block.GetComponent<ProceduralGenerationZedris>().ReGenerateObstacles(true);
        // The second block enters on the row where the first block's path ended, so the corridor
        // lines up across the seam.
        block.GetComponent<ProceduralGenerationZedris>().other.SY = block.GetComponent<ProceduralGenerationZedris>().EY;
        block.GetComponent<ProceduralGenerationZedris>().other.finish = false;
        block.GetComponent<ProceduralGenerationZedris>().other.ReGenerateObstacles(false);
        block.GetComponent<ProceduralGenerationZedris>().other.gameObject.transform.localPosition = new Vector2(1.92f, 0);
        GetParams();
        joystick.inputVector = Vector2.zero;
    }

    void Update()
    {
        if (!pause)
        {
            // A velocity is already per second, so the ship moves at the same speed at any frame rate.
            rg.velocity = new Vector2(joystick.Horizontal, joystick.Vertical) * speed;
        }
        else
        {
            rg.velocity = Vector2.zero;
        }
        if (Task.inGame)
        {
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                pause = true;
            }
            if (Input.touchCount > 0)
            {
                pause = false;
            }
        }
    }
}
