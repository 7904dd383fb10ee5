/*
 * Runs a timed collecting minigame. Taps flip the body's gravity, scrolling strips carry
 * collectibles past it, and the round ends when time runs out or the count is full. OnEnable sets
 * up each round from mission parameters or random values. The static scrollspeed is read by
 * Scrolling to move its strips. Task.inGame drives pause, and each end of round stops physics,
 * zeroes scrollspeed and hides the UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class GravityController : MonoBehaviour
{
    public Rigidbody2D rg;
    public GameObject GravityUI;
    public Scrolling sc1;
    public Scrolling sc2;
    public Text countUI;
    public Image timeUI;
    /// <summary>
    /// Shared with each Scrolling, which copies it into its own velocity: 0 stops the strips and -7
    /// moves them left.
    /// </summary>
    public static float scrollspeed = 0;

    /// <summary>
    /// Reading follows Task.inGame, and only writing true does anything: it switches the task named
    /// by this object's tag.
    /// </summary>
    private bool pause
    {
        get
        { return !Task.inGame; }
        set
        { if (value) Task.instance.ChangeTask(gameObject.tag, true); }
    }

    private Vector3 StartPos;
    private int CollectCount;
    private int TimeInSec;
    private bool triggeredThisFrame = false;
    private int CollectedCurrent;
    private float timeleft;
    private float SizeMultiplier = 1;

    private void Awake()
    {
        StartPos = transform.localPosition;
    }
    
    private void Update()
    {
        if (Task.inGame)
        {
            // Pins x at 0 so the body moves only vertically.
            transform.localPosition = new Vector3(0, transform.localPosition.y, -0.1f);
            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // Each new first touch toggles between +1.5 and -1.5, and any other value
                    // becomes 1.5.
                    if (rg.gravityScale == 1.5f)
                    {
                        rg.gravityScale = -1.5f;
                    }
                    else
                    {
                        rg.gravityScale = 1.5f;
                    }
                }
            }
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                GravityUI.SetActive(false);
                pause = true;
                rg.simulated = false;
                scrollspeed = 0;
            }
            if (!pause)
            {
                GravityUI.SetActive(true);
                pause = false;
                rg.simulated = true;
                scrollspeed = -7f;
            }
        }
    }

    private void FixedUpdate()
    {
        if (!pause)
        {
            // Fill is the share of the round that remains: with TimeInSec 20 and timeleft 10 it is
            // 0.5.
            timeUI.fillAmount = 1f / TimeInSec * (timeleft -= Time.fixedDeltaTime);
            // Time ran out, so the counter, timer and strips are reset without advancing the
            // mission.
            if (timeUI.fillAmount == 0)
            {
                GravityUI.SetActive(false);
                pause = true;
                rg.simulated = false;
                scrollspeed = 0;
                CollectedCurrent = 0;
                timeUI.fillAmount = 1;
                countUI.text = "0/" + CollectCount;
                timeleft = TimeInSec;
                transform.localPosition = StartPos;
                sc1.DeleteObstacles();
                sc2.DeleteObstacles();
            }
            // Lets the next physics step count one more pickup.
            triggeredThisFrame = false;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only colliders whose parent carries a Scrolling count, and at most one per physics step,
        // because any trigger sets the flag until FixedUpdate clears it.
        if (collision.gameObject.transform.parent.gameObject.GetComponent<Scrolling>() && !triggeredThisFrame)
        {
            CollectedCurrent++;
            Destroy(collision.gameObject);
            countUI.text = string.Format("{0}/{1}", CollectedCurrent, CollectCount);
            // A full count completes the mission, then OnEnable is called directly to load the
            // next round's parameters.
            if (CollectCount == CollectedCurrent)
            {
                GravityUI.SetActive(false);
                pause = true;
                rg.simulated = false;
                scrollspeed = 0;
                CollectedCurrent = 0;
                timeUI.fillAmount = 1;
                Mission.Next(gameObject.tag);
                OnEnable();
            }
        }
        triggeredThisFrame = true;
    }

    private void OnEnable()
    {
        transform.localPosition = StartPos;
        sc1.DeleteObstacles();
        sc2.DeleteObstacles();
        // If either parameter is missing, both are rolled: time is 10 to 44 seconds, and count
        // runs from that time up to one less than twice it, so 20 s gives 20 to 39.
        if (!Mission.GetParameter(gameObject.tag, "time", ref TimeInSec) || !Mission.GetParameter(gameObject.tag, "count", ref CollectCount))
        {
            TimeInSec = Random.Range(10, 45);
            CollectCount = Random.Range(TimeInSec, TimeInSec * 2);
        }
        // Scale returns to one before the plugin multiplier is applied, so repeated setups never
        // compound it.
        SizeMultiplier = 1;
        gameObject.transform.localScale = Vector3.one;
        if (StoreItem.GetPlugin("GravitySize", ref SizeMultiplier))
        {
            gameObject.transform.localScale *= SizeMultiplier;
        }
        countUI.text = "0/" + CollectCount;
        CollectedCurrent = 0;
        timeleft = TimeInSec;
    }

    private void OnDisable()
    {
        if (GravityUI != null)
        {
            GravityUI.SetActive(false);
        }
        rg.simulated = false;
        scrollspeed = 0;
    }
}
