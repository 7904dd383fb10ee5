/*
 * Fills the shared info panel for the mission tied to this button and wires the panel's action
 * button to start that mission. The Mission is looked up through MissionLoader.MissionButtons, so
 * this works only on buttons that MissionLoader created. Panel children are read by index: 0 is
 * the title, 1 the description, and 2 the action button, whose child 0 holds its label.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class OnMissionClick : MonoBehaviour
{
    public GameObject InfoPanel;
    public Color selectionColor;

    public void onClick()
    {
        // Passed missions offer Replay, with gray peers and a black highlight. Other missions
        // offer Confirm, with theme-colored peers and selectionColor.
        if (MissionLoader.MissionButtons[gameObject].Passed)
        {
            LocalizationManager.SetLocalizedText(InfoPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>(), "Replay");
            InfoPanel.transform.GetChild(2).GetComponent<Button>().interactable = true;
            MissionLoader.MissionButtons.Keys.ToList().ForEach(delegate (GameObject A)
            {
                A.GetComponent<Image>().color = Color.gray;
            });
            GetComponent<Image>().color = Color.black;
        }
        else
        {
            LocalizationManager.SetLocalizedText(InfoPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>(), "Confirm");
            InfoPanel.transform.GetChild(2).GetComponent<Button>().interactable = true;
            MissionLoader.MissionButtons.Keys.ToList().ForEach(delegate (GameObject A)
            {
                A.GetComponent<Image>().color = InfoPanelCtrl.currentThemeColor;
            });
            GetComponent<Image>().color = selectionColor;
        }
        // Overrides the choice above: while any mission is active, or for a passed mission marked
        // Unavailable, the button is disabled. The passed coloring is kept only when no mission is
        // active.
        if (Mission.Active || (MissionLoader.MissionButtons[gameObject].Passed && MissionLoader.MissionButtons[gameObject].Unavailable))
        {
            LocalizationManager.SetLocalizedText(InfoPanel.transform.GetChild(2).GetChild(0).GetComponent<Text>(), "Unavailable");
            InfoPanel.transform.GetChild(2).GetComponent<Button>().interactable = false;
            if (!Mission.Active)
            {
                MissionLoader.MissionButtons.Keys.ToList().ForEach(delegate (GameObject A)
                {
                    A.GetComponent<Image>().color = Color.gray;
                });
                GetComponent<Image>().color = Color.black;
            }
            else
            {
                MissionLoader.MissionButtons.Keys.ToList().ForEach(delegate (GameObject A)
                {
                    A.GetComponent<Image>().color = InfoPanelCtrl.currentThemeColor;
                });
                GetComponent<Image>().color = selectionColor;
            }
        }
        Text txt = InfoPanel.transform.GetChild(0).GetComponent<Text>();
        txt.text = MissionLoader.MissionButtons[gameObject].Name;
        // Title and description both switch to the Russian font for any language other than
        // "english", at sizes 30 and 24.
        if (LocalizationManager.Language != "english")
        {
            txt.font = LocalizationManager.RusFont;
            txt.fontSize = 30;
        }
        txt = InfoPanel.transform.GetChild(1).GetComponent<Text>();
        txt.text = MissionLoader.MissionButtons[gameObject].Description;
        if (LocalizationManager.Language != "english")
        {
            txt.font = LocalizationManager.RusFont;
            txt.fontSize = 24;
        }
        // Clearing first leaves a single listener, so the panel button always acts on the mission
        // clicked last.
        InfoPanel.transform.GetChild(2).GetComponent<Button>().onClick.RemoveAllListeners();
        InfoPanel.transform.GetChild(2).GetComponent<Button>().onClick.AddListener(ConfirmClick);
        InfoPanel.SetActive(true);
    }

    private void ConfirmClick()
    {
        InfoPanel.SetActive(false);
        MissionLoader.MissionButtons[gameObject].StartMission();
        Task.instance.ChangeTask("Home", true);
    }
}
