using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The desktop: opens one task window at a time ("Home" closes them all), starts levels in a window
/// and shows the icons of the tasks the player has.
/// </summary>
public class Task : MonoBehaviour
{
    public static Task instance;

    /// <summary>
    /// True while a level runs; every minigame reads its pause from it.
    /// </summary>
    public static bool inGame;

    /// <summary>
    /// Each window is tagged with its task's name.
    /// </summary>
    public List<GameObject> Windows;

    /// <summary>
    /// Each icon is tagged with the task it opens.
    /// </summary>
    public List<GameObject> Icons;

    private string current = "Home";

    // Windows are left alone until the first frame ends, so every object in them has run Awake and
    // Start; a ChangeTask made before that only records its tag.
    private bool started = false;

    private void Awake()
    {
        instance = this;
        inGame = false;
        StartCoroutine(CloseAtStart());
    }

    private IEnumerator CloseAtStart()
    {
        yield return new WaitForEndOfFrame();
        started = true;
        Apply();
        UpdateTasks();
    }

    private void Apply()
    {
        Windows.ForEach(A => A.SetActive(A.tag == current));
    }

    public void ChangeTask(string tag, bool animate)
    {
        inGame = false;
        current = tag;
        if (started)
        {
            Apply();
        }
        // Opening the task that an awaited "ChangeTask" step names (shown as "Open X") completes
        // that step.
        if (Mission.CurrentActions != null && Mission.CurrentActions.Contains("ChangeTask") && tag == Mission.Current.Actions.First().First())
        {
            Mission.Next("ChangeTask");
        }
    }

    /// <summary>
    /// Opens the window and restarts its level object, so the level's OnEnable runs with the game
    /// already on.
    /// </summary>
    public void ChangeLevel(GameObject window, int level, bool animate)
    {
        current = window.tag;
        Apply();
        inGame = true;
        GameObject levelObject = window.transform.GetChild(level).gameObject;
        levelObject.SetActive(false);
        levelObject.SetActive(true);
    }

    public void UpdateTasks()
    {
        Icons.ForEach(A => A.SetActive(Mission.AvailableTasks.Contains(A.tag)));
    }
}
