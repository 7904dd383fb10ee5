using UnityEngine;

/// <summary>
/// The Cmd task's mover: runs the placed commands one cell at a time and checks whether it ended
/// on the finish.
/// </summary>
public class CmdController : MonoBehaviour
{
    /// <summary>
    /// Set by OnBegin.Begin; cleared once the command list has run.
    /// </summary>
    public static bool move;

    public GameObject finish;
    public float step = 0.1f;
    public float stepTime = 0.5f;

    private Vector3 StartPos;
    private int current = 0;
    private float timeLeft;

    private bool pause
    {
        get { return !Task.inGame; }
        set
        {
            if (value)
                Task.instance.ChangeTask(gameObject.tag, true);
        }
    }

    private void Awake()
    {
        StartPos = transform.localPosition;
        timeLeft = stepTime;
    }

    private void Update()
    {
        if (Task.inGame && Input.GetKeyDown(KeyCode.Escape))
        {
            pause = true;
        }
        if (!pause && move)
        {
            timeLeft -= Time.deltaTime;
            if (timeLeft <= 0)
            {
                timeLeft = stepTime;
                if (current < CmdHolder.commands.Count)
                {
                    Step(CmdHolder.commands[current++]);
                }
                else
                {
                    // One step time after the last command the run is judged.
                    move = false;
                    current = 0;
                    if (Mathf.Abs(transform.localPosition.x - finish.transform.localPosition.x) < step / 2 && Mathf.Abs(transform.localPosition.y - finish.transform.localPosition.y) < step / 2)
                    {
                        Mission.Next(gameObject.tag);
                    }
                    transform.localPosition = StartPos;
                }
            }
        }
    }

    /// <summary>
    /// Placed icons may be clones, whose names carry "(Clone)".
    /// </summary>
    private void Step(string command)
    {
        if (command.StartsWith("Up"))
            transform.localPosition += new Vector3(0, step, 0);
        else if (command.StartsWith("Down"))
            transform.localPosition += new Vector3(0, -step, 0);
        else if (command.StartsWith("Left"))
            transform.localPosition += new Vector3(-step, 0, 0);
        else if (command.StartsWith("Right"))
            transform.localPosition += new Vector3(step, 0, 0);
    }

    /// <summary>
    /// Leaving the level stops a run and puts the mover back at its start.
    /// </summary>
    private void OnDisable()
    {
        move = false;
        current = 0;
        timeLeft = stepTime;
        transform.localPosition = StartPos;
    }
}
