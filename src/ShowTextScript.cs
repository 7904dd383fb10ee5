/*
 * Types queued chat messages onto the screen one character at a time. addtext spawns one message
 * object per string and queues its Text with the full string. FixedUpdate appends characters to
 * the first queued entry, and a tap or Space either finishes that entry at once or, if it is
 * already complete, removes it. Once the queue has held text and then empties, a coroutine waits
 * one second, calls Mission.Next and sets Task.inGame back to true.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ShowTextScript : MonoBehaviour
{
    public static ShowTextScript instance;
    public GameObject StoryChatMsg;
    public GameObject chatHolder;
    private Dictionary<Text, string> textToShow;
    public static bool Enabled = false;
    private int current = 0;
    private int every = 0;
    private bool doIter = false;
    private bool CallNext = false;

    public void addtext(List<string> text)
    {
        textToShow.Clear();
        text.ForEach(A =>
        {
            GameObject Obj = Instantiate(StoryChatMsg, chatHolder.transform, false);
            // Each key is the message's first child Text, and %Nickname% in the string is replaced
            // with PlayGames.Name.
            textToShow.Add(Obj.transform.GetChild(0).GetComponent<Text>(), A.Replace("%Nickname%", PlayGames.Name));
        });
        // Any language other than "english" gets the alternate font and a font size 10 larger.
        if (LocalizationManager.Language != "english")
            textToShow.ToList().ForEach(A => { A.Key.font = LocalizationManager.RusFont; A.Key.fontSize += 10; });
    }

    private void Awake()
    {
        instance = this;
        textToShow = new Dictionary<Text, string>();
    }

    private void FixedUpdate()
    {
        // every counts 0, 1, 2, so the check is true on every third tick, and only those ticks
        // append a character.
        if (every++ == 2)
        {
            doIter = true;
            every = 0;
        }
        else
            doIter = false;
        if(textToShow.Count() != 0)
        {
            // While text remains, Task.inGame is held false and CallNext records that Mission.Next
            // is owed.
            Task.inGame = false;
            CallNext = true;
            if (textToShow.Keys.First().text != textToShow.Values.First())
            {
                textToShow.Keys.First().transform.parent.GetComponent<Animator>().SetTrigger("Show");
                if (doIter)
                {
                    // current is reset to 0 when an entry is removed in Update.
                    textToShow.Keys.First().text += textToShow.Values.First()[current++];
                }
            }
        }
        else
        {
            if (CallNext)
            {
                StartCoroutine(waitForNext());
                // Clearing CallNext makes the coroutine start only once per emptied queue.
                CallNext = false;
            }
        }
    }

    private IEnumerator waitForNext()
    {
        yield return new WaitForSeconds(1f);
        Mission.Next(gameObject.tag);
        Task.inGame = true;
    }

    void Update()
    {
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetKeyDown(KeyCode.Space))
        {
            if (textToShow.Any())
            {
                // The first tap completes a partly typed message, and the next tap plays "Move"
                // and removes it.
                if(textToShow.Keys.First().text == textToShow.Values.First())
                {
                    textToShow.Keys.First().transform.parent.GetComponent<Animator>().SetTrigger("Move");
                    textToShow.Remove(textToShow.Keys.First());
                    current = 0;
                }
                else if(textToShow.Keys.Count != 0)
                    textToShow.Keys.First().text = textToShow.Values.First();
            }
        }
    }

    private void OnEnable()
    {
        Enabled = true;
    }

    GameObject currentoverlay;
    private void OnDisable()
    {
        Enabled = false;
        // Destroy is deferred, so childCount stays the same while this loop runs.
        for (int i = 0; i < chatHolder.transform.childCount; i++)
            Destroy(chatHolder.transform.GetChild(i).gameObject);
        if (currentoverlay != null)
            currentoverlay.SetActive(false);
        textToShow.Clear();
    }

    public void ShowOverlay(GameObject overlay)
    {
        // The overlay is stored so that OnDisable can hide it again.
        currentoverlay = overlay;
        instance.gameObject.SetActive(true);
        overlay.SetActive(true);
    }
}
