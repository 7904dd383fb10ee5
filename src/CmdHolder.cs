/*
 * Keeps a static list of the names of command icons added to the holder, and reports whether the
 * pointer is over the holder's collider to UIControl.
 */
using System.Collections.Generic;
using UnityEngine;

public class CmdHolder : MonoBehaviour
{
    public static List<string> commands = new List<string>();
    public static void Added(GameObject G)
    {
        commands.Add(G.name);
    }
    public void OnMouseEnter()
    {
        UIControl.CmdHolderHover = true;
    }
    public void OnMouseExit()
    {
        UIControl.CmdHolderHover = false;
    }
    private void Update()
    {
        
    }
    void Start()
    {

    }
}
