/*
 * Drives a maze runner that moves along its own up vector at speed times Multiplier, steered by
 * four on-screen buttons that snap its rotation. Movement latches on after the first touch or
 * click. Any physical collision resets it to its start position and orientation and pauses.
 * Entering a trigger named Finish does the same after calling Mission.Next. An optional slow
 * button, shown only when the MazeDecl plugin is present, halves the speed for SlowTime seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class PlayerController : MonoBehaviour
{
    public Button up;
    public Button down;
    public Button left;
    public Button right;
    public Button slowBtn;
    public GameObject MazeUI;

    public Rigidbody2D rg;

    public float speed;
    int SlowTime;

    /// <summary> Задавать ли начальное значение головы персонажа вниз </summary>
    public bool startDown;
    /// <summary> В какую сторону смотрит лвл при запуске Скрипта </summary>
    public bool StartDown
    {
        get => startDown;
        // Applies the starting orientation immediately; 180° faces down, and -90° faces right.
        set
        {
            startDown = value;
            if (StartDown)
                transform.rotation = Quaternion.Euler(0, 0, 180);
            else
                transform.rotation = Quaternion.Euler(0, 0, -90);
        }
    }
    /// <summary>
    /// Captured once in Awake, so every reset returns to where the object was first placed.
    /// </summary>
    Vector3 StartPos;

    bool SlowP;

    /// <summary>
    /// The getter mirrors Task.inGame, and setting false does nothing; only setting true hands the
    /// task to Task.
    /// </summary>
    bool pause
    {
        get => !Task.inGame;
        set
        {
            if (value)
                Task.instance.ChangeTask(gameObject.tag, true);
        }
    }

    /// <summary>
    /// Stays true after the first input until OnDisable clears it.
    /// </summary>
    bool move;
    float Multiplier = 1;

    private void Awake()
    {
        StartPos = transform.position;

        /// Обработчики кнопок
        EventTrigger.Entry TempTriggerEvent = new EventTrigger.Entry();
        // PointerDown fires on press, not release. Each angle picks a transform.up direction: 0°
        // goes up, 90° turns (0,1) to (-1,0) so left, -90° goes right, and 180° goes down.
        TempTriggerEvent.eventID = EventTriggerType.PointerDown;
        TempTriggerEvent.callback.AddListener((e) => { transform.rotation = Quaternion.Euler(0, 0, 0); });
        up.GetComponent<EventTrigger>().triggers.Add(TempTriggerEvent);

        TempTriggerEvent = new EventTrigger.Entry();
        TempTriggerEvent.eventID = EventTriggerType.PointerDown;
        TempTriggerEvent.callback.AddListener((e) => { transform.rotation = Quaternion.Euler(0, 0, 90); });
        left.GetComponent<EventTrigger>().triggers.Add(TempTriggerEvent);

        TempTriggerEvent = new EventTrigger.Entry();
        TempTriggerEvent.eventID = EventTriggerType.PointerDown;
        TempTriggerEvent.callback.AddListener((e) => { transform.rotation = Quaternion.Euler(0, 0, -90); });
        right.GetComponent<EventTrigger>().triggers.Add(TempTriggerEvent);

        TempTriggerEvent = new EventTrigger.Entry();
        TempTriggerEvent.eventID = EventTriggerType.PointerDown;
        TempTriggerEvent.callback.AddListener((e) => { transform.rotation = Quaternion.Euler(0, 0, 180); });
        down.GetComponent<EventTrigger>().triggers.Add(TempTriggerEvent);

        // The lambda reads SlowTime at click time, so the value set in OnEnable is used. Each
        // click starts its own coroutine, and the first one to finish restores full speed.
        slowBtn.onClick.AddListener(() => StartCoroutine(SlowDown(SlowTime)));
    }

    private void OnEnable()
    {
        // When no mission value exists, a random speed between 1.5 and 3 is used.
        if (!Mission.GetParameter<float>(gameObject.tag, "speed", ref speed))
            speed = UnityEngine.Random.Range(1.5f, 3f);
        if (!pause)
            MazeUI.SetActive(true);

        SlowP = StoreItem.GetPlugin("MazeDecl", ref SlowTime);
        slowBtn.gameObject.SetActive(SlowP);
    }

    private void OnDisable()
    {
        // Guards against MazeUI being unassigned or already destroyed when this runs during
        // teardown.
        if (MazeUI != null)
            MazeUI.SetActive(false);

        move = false;
        transform.position = StartPos;
        // Clearing the trail stops a line from being drawn from the crash or finish point back to
        // the start.
        GetComponent<TrailRenderer>().Clear();
        if (StartDown)
            transform.rotation = Quaternion.Euler(0, 0, 180);
        else
            transform.rotation = Quaternion.Euler(0, 0, -90);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Finish")
        {
            Mission.Next(gameObject.tag);
            pause = true;

            transform.position = StartPos;
            GetComponent<TrailRenderer>().Clear();
            if (StartDown)
                transform.rotation = Quaternion.Euler(0, 0, 180);
            else
                transform.rotation = Quaternion.Euler(0, 0, -90);
        }
    }

    /// <summary>
    /// Any non-trigger contact, such as a maze wall, counts as failure and sends the runner back to
    /// the start.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        pause = true;

        transform.position = StartPos;
        GetComponent<TrailRenderer>().Clear();
        if (StartDown)
            transform.rotation = Quaternion.Euler(0, 0, 180);
        else
            transform.rotation = Quaternion.Euler(0, 0, -90);
    }

    IEnumerator SlowDown(float time)
    {
        Multiplier = .5f;
        yield return new WaitForSeconds(time);
        Multiplier = 1f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            move = true;
        }
        if (!pause && move)
            rg.velocity = transform.up * speed * Multiplier;
        else
            rg.velocity = Vector2.zero;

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
