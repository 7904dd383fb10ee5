/*
 * Builds one button per mission under this object, from either the available or the passed list.
 * Each button's Mission is recorded in the static MissionButtons map that OnMissionClick reads.
 * Awake creates the map and wires the two tab buttons. Each load destroys the old buttons first,
 * marks its own tab yellow and the other tab white.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionLoader : MonoBehaviour
{
    public GameObject MissionBtnPrefab;
    public GameObject InfoPanel;
    public static Dictionary<GameObject, Mission> MissionButtons;
    public Button btnAvailable;
    public Button btnPassed;

    private void OnEnable()
    {
        // The first build is skipped until the mission lists exist; after that, each enable
        // rebuilds the available list.
        if (Mission.AvailableMissions != null) LoadCurrent();
    }

    private void LoadCurrent()
    {
        InfoPanel.SetActive(false);
        // Destroy runs over a copy of the keys, then Clear empties the map so that stale buttons
        // never resolve to a Mission.
        MissionButtons.Keys.ToList().ForEach(delegate (GameObject A)
        {
            Destroy(A);
        });
        MissionButtons.Clear();
        btnAvailable.GetComponent<Image>().color = Color.yellow;
        btnPassed.GetComponent<Image>().color = Color.white;
        Mission.AvailableMissions.ForEach(delegate (Mission A)
        {
            GameObject dup = Instantiate(MissionBtnPrefab, gameObject.transform, false);
            dup.GetComponent<Image>().color = InfoPanelCtrl.currentThemeColor;
            Text txt = dup.transform.GetChild(0).GetComponent<Text>();
            txt.text = A.Name;
            // Any language other than "english" switches to the Russian font at size 25.
            if (LocalizationManager.Language != "english")
            {
                txt.font = LocalizationManager.RusFont;
                txt.fontSize = 25;
            }
            dup.GetComponent<OnMissionClick>().InfoPanel = InfoPanel;
            MissionButtons.Add(dup, A);
        });
    }

    private void LoadPassed()
    {
        InfoPanel.SetActive(false);
        MissionButtons.Keys.ToList().ForEach(delegate (GameObject A)
        {
            Destroy(A);
        });
        MissionButtons.Clear();
        btnAvailable.GetComponent<Image>().color = Color.white;
        btnPassed.GetComponent<Image>().color = Color.yellow;
        // Passed buttons are gray with white text, and OnMissionClick recolors them when one is
        // clicked.
        Mission.PassedMissions.ForEach(delegate (Mission A)
        {
            GameObject dup = Instantiate(MissionBtnPrefab, gameObject.transform, false);
            dup.transform.GetChild(0).GetComponent<Text>().text = A.Name;
            dup.GetComponent<OnMissionClick>().InfoPanel = InfoPanel;
            dup.GetComponent<Image>().color = Color.gray;
            dup.transform.GetChild(0).GetComponent<Text>().color = Color.white;
            Text txt = dup.transform.GetChild(0).GetComponent<Text>();
            if (LocalizationManager.Language != "english")
            {
                txt.font = LocalizationManager.RusFont;
                txt.fontSize = 25;
            }
            MissionButtons.Add(dup, A);
        });
    }

    private void Awake()
    {
        // The map is created here, so LoadCurrent and LoadPassed rely on Awake having run first.
        MissionButtons = new Dictionary<GameObject, Mission>();
        btnPassed.onClick.AddListener(LoadPassed);
        btnAvailable.onClick.AddListener(LoadCurrent);
    }

    private void OnDisable()
    {
        InfoPanel.SetActive(false);
    }
}
