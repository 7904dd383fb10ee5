/*
 * A click switches to the task named by this object's tag.
 */
using UnityEngine;

public class LogInButton : MonoBehaviour
{
    public void OnClick()
    {
        Task.instance.ChangeTask(tag, true);
    }
}
