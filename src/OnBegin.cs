/*
 * Starts command execution only if the holder has children. While no execution is running, it
 * empties the recorded names and destroys every child icon.
 */
using UnityEngine;

public class OnBegin : MonoBehaviour
{
    public GameObject CommandHolder;
    public void Begin()
    {
        if(CommandHolder.transform.childCount > 0)
        {
            CmdController.move = true;
        }
    }
    public void Clear()
    {
        if (!CmdController.move)
        {
            CmdHolder.commands.Clear();
            for (int i = 0; i < CommandHolder.transform.childCount; i++)
            {
                Destroy(CommandHolder.transform.GetChild(i).gameObject);
            }
        }   
    }
}
