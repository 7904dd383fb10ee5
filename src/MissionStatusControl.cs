/*
 * Rebuilds a panel of mission action rows whenever it is enabled or UpdateData is called. Current
 * actions come first under a current header, then every upcoming action under a next header. With
 * no active mission, only the log-in button shows. The cancel button cancels the mission when it
 * has current actions, then rebuilds the panel.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MissionStatusControl : MonoBehaviour
{
    List<GameObject> ActionList;
    public GameObject MissionStatusPanel;
    public GameObject ActionPrefab;
    public GameObject CurrentPrefab;
    public GameObject NextPrefab;
    public GameObject ActionHolder;
    public GameObject LogInButton;
    public Button CancelButton;

    public static List<string> lastDialogs;

    static MissionStatusControl instance;

    /// <summary>
    /// Relies on the instance set in Awake, so this component must have awoken before the call.
    /// </summary>
    public static void UpdateData() { instance.OnEnable(); }

    private void OnEnable()
    {
        // Old rows are destroyed first, so each rebuild starts from an empty holder.
        ActionList.ForEach(A => Destroy(A));
        ActionList.Clear();
        if (Mission.Active)
        {
            if (Mission.CurrentActions != null)
            {
                ActionList.Add(Instantiate(CurrentPrefab, ActionHolder.transform, false));
                Mission.CurrentActions.ForEach(A =>
                {
                    var current = Instantiate(ActionPrefab, ActionHolder.transform, false);
                    // A ChangeTask action is shown as opening the first entry of the mission's
                    // first upcoming action group.
                    if (A == "ChangeTask") A = "Open " + Mission.Current.Actions.First().First();
                    current.transform.GetChild(0).GetComponent<Text>().text = A;
                    ActionList.Add(current);
                });
            }
            if (Mission.Current.Actions.Count > 0)
            {
                ActionList.Add(Instantiate(NextPrefab, ActionHolder.transform, false));
                Mission.Current.Actions.ForEach(A => A.ForEach(B =>
                {
                    // ChangeTask entries are left out of the upcoming list.
                    if (B != "ChangeTask")
                    {
                        var current = Instantiate(ActionPrefab, ActionHolder.transform, false);
                        current.transform.GetChild(0).GetComponent<Text>().text = B;
                        ActionList.Add(current);
                    }
                }));
            }
        }
        LogInButton.SetActive(!Mission.Active);
        MissionStatusPanel.SetActive(Mission.Active);
    }

    private void Awake()
    {
        instance = this;
        ActionList = new List<GameObject>();
        lastDialogs = new List<string>();
        // Cancel only runs while there are current actions, but the panel is rebuilt either way.
        CancelButton.onClick.AddListener(() => { if (Mission.CurrentActions != null) Mission.Current.Cancel(); UpdateData(); });
    }
}
