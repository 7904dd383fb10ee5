/*
 * Opens the task named by this object's tag, and moveIcon snaps it to the mouse.
 */
using UnityEngine;

public class IconController : MonoBehaviour
{

    public void click()
    {
        Task.instance.ChangeTask(gameObject.tag, true);
    }

    public void moveIcon()
    {
        gameObject.transform.position = Input.mousePosition;
    }
}
