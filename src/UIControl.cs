/*
 * Makes a command icon draggable and clickable. Dropping it over the command holder, or clicking
 * it, moves the icon into Holder and records its name. It also leaves a copy at the start position
 * and scrolls the strip to its end. A drop elsewhere returns the icon to where it started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIControl : MonoBehaviour
{
    public GameObject Holder;
    public static bool CmdHolderHover = false;

    public ScrollRect scroll;

    bool isIconDrag;
    Vector3 DefaultPos;

    public void dragEnd()
    {
        if (CmdHolderHover)
        {
            GameObject go = Instantiate(gameObject, gameObject.transform.parent.transform, false);
            go.transform.localPosition = DefaultPos;
            // Renaming removes the "(Clone)" suffix that Instantiate adds, so names recorded later
            // match.
            go.name = gameObject.name;
            gameObject.transform.SetParent(Holder.transform);
            CmdHolder.Added(gameObject);
            StartCoroutine(waitforscroll());
        }
        else
        {
            transform.localPosition = DefaultPos;
        }
        isIconDrag = false;
    }

    public void Click()
    {
        GameObject go = Instantiate(gameObject, gameObject.transform.parent.transform, false);
        go.transform.localPosition = DefaultPos;
        go.name = gameObject.name;
        gameObject.transform.SetParent(Holder.transform);
        CmdHolder.Added(gameObject);
        StartCoroutine(waitforscroll());
    }

    IEnumerator waitforscroll()
    {
        // Waiting until the end of the frame lets the layout include the moved icon before
        // scrolling fully right.
        yield return new WaitForEndOfFrame();
        scroll.horizontalNormalizedPosition = 1;
    }

    public void dragBegin()
    {
        isIconDrag = true;
    }

    void Start()
    {
        DefaultPos = transform.localPosition;
    }

    // Update is called once per frame
    void Update()
    {
        if (isIconDrag)
        {
            gameObject.transform.position = Input.mousePosition;
        }
    }
}
