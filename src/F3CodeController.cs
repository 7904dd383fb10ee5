/*
 * Reveals a chosen text asset a few characters per tap, then offers a compile button that ends the
 * round. OnEnable picks the text, taken from the mission's codeIndex parameter or chosen at
 * random, and sets how many characters each tap reveals. Update appends characters on each new
 * touch. compile waits three seconds, clears the text, calls OnEnable again for a fresh pick and
 * reports the step to Mission.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class F3CodeController : MonoBehaviour
{
    public Text txt;
    public List<TextAsset> code;
    public ScrollRect scroll;
    public GameObject F3CodeUI;
    public Button compileBtn;

    int currentID, currentChar;
    int charCountPerTap = 3;

    /// <summary>
    /// Paused means the game is not in play; setting it to true switches to the task named by this
    /// object's tag.
    /// </summary>
    bool pause {
        get { return !Task.inGame; }
        set { if (value) Task.instance.ChangeTask(tag, true); }
    }

    private void Start()
    {
        compileBtn.onClick.AddListener(() => StartCoroutine(compile()));
    }

    IEnumerator compile()
    {
        compileBtn.interactable = false;
        compileBtn.transform.GetChild(0).GetComponent<Text>().text = "Compiling...";
        compileBtn.GetComponent<Image>().color = Color.yellow;
        yield return new WaitForSeconds(3);
        pause = true;
        F3CodeUI.SetActive(false);
        txt.text = string.Empty;
        currentChar = 0;
        // Called directly so the next round gets a new text and a fresh speed bonus.
        OnEnable();
        compileBtn.transform.GetChild(0).GetComponent<Text>().text = "COMPILE";
        compileBtn.GetComponent<Image>().color = Color.white;
        compileBtn.interactable = true;
        compileBtn.gameObject.SetActive(false);
        Mission.Next(tag);
    }

    void Update()
    {
        if (Task.inGame)
        {
            if (!pause)
            {
                if (Input.touchCount > 0)
                {
                    if (Input.GetTouch(0).phase == TouchPhase.Began)
                    {
                        // The reveal scales with the number of touches: at the base 3 per tap, two
                        // fingers add up to 6 characters, stopping early at the end of the text.
                        for (int i = 0; i < charCountPerTap * Input.touchCount; i++)
                        {
                            if (code[currentID].text.Length == currentChar) break;
                            txt.text += code[currentID].text[currentChar];
                            currentChar++;
                        }
                        scroll.verticalNormalizedPosition = 0;
                    }
                }
            }
            // The button appears once the whole text is shown, whether or not play is paused.
            if (code[currentID].text.Length == currentChar)
            {
                compileBtn.gameObject.SetActive(true);
            }
        }
    }

    private void OnEnable()
    {
        if (!pause) F3CodeUI.SetActive(true);
        if (!Mission.GetParameter(tag, "codeIndex", ref currentID))
            currentID = Random.Range(0, code.Count);
        int charCountCurrent = 0;
        // Reset before the plugin bonus is added, so repeated enables don't stack it; a bonus of 2
        // gives 5 characters per tap.
        charCountPerTap = 3;
        if (StoreItem.GetPlugin("F3CodeSpeed", ref charCountCurrent)) charCountPerTap += charCountCurrent;
    }

    private void OnDisable()
    {
        F3CodeUI.SetActive(false);
    }
}
