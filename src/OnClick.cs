/*
 * Switches the task to the one matching this object's tag.
 */
using UnityEngine;

public class OnClick : MonoBehaviour
{
    public void click() => Task.instance.ChangeTask(gameObject.tag, true);
}
