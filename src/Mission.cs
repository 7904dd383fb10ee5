/*
 * Holds the static registry of story missions and steps through a running mission's events. Each
 * mission keeps an ordered MissionParts list plus separate first-in-first-out queues for chat
 * text, overlays, action batches and other payloads. StartMission walks the parts from currentpart
 * and takes the head of the matching queue. It pauses at a text or action part until Next is
 * called with the right tag. When the last part finishes, the mission is marked passed, unlocks
 * its successors, pays coins and saves. SetDefaultValues must run before any Mission is
 * constructed, because the constructor adds to MissionList.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Mission
{
    public static Mission Current { get; private set; }

    public static bool Active { get { return Current != null; } }

    public static List<Mission> MissionList { get; private set; }

    public static List<Mission> AvailableMissions { get; private set; }

    public static List<string> CurrentActions { get; private set; }

    private static List<string> availabletasks;

    /// <summary>
    /// Only the setter removes duplicates; adding through the getter does not, which is why callers
    /// check Contains first.
    /// </summary>
    public static List<string> AvailableTasks
    {
        get { return availabletasks; }
        set
        {
            availabletasks = value.Distinct().ToList();
        }
    }

    /// <summary>
    /// The getter is rebuilt from MissionList on every read. The setter only sets Passed to true
    /// for the given IDs and never clears it; Single throws for an ID not in the list.
    /// </summary>
    public static List<Mission> PassedMissions
    {
        get { return MissionList.Where(A => A.Passed).ToList(); }

        set
        {
            value.ForEach(A => MissionList.Where(B => A.ID == B.ID).Single().Passed = true);
        }
    }

    /// <summary>
    /// This list is index-aligned with CurrentActions: entry i holds the attributes of the action
    /// tagged CurrentActions[i].
    /// </summary>
    private static List<Dictionary<string, string>> Parameters;

    public string Name { get; private set; }

    public string Description { get; private set; }

    public int ID { get; private set; }

    public bool Passed { get; private set; }

    public List<string> MissionsUnlock { get; private set; }

    public List<EventTypes> MissionParts { get; set; }

    public List<List<string>> StoryChatMsgs { get; set; }

    public List<GameObject> OverlaysToActivate { get; set; }

    public List<List<string>> Actions { get; set; }

    public List<List<Dictionary<string, string>>> ActionParameters { get; set; }

    public List<string> otherActions { get; set; }

    /// <summary>
    /// Becomes true once StartMission has consumed a part, and goes back to false only if Cancel
    /// brings currentpart back to zero.
    /// </summary>
    public bool Unavailable { get { return currentpart != 0; } }

    /// <summary>
    /// Index of the next MissionParts entry to run; it persists between StartMission calls so a
    /// paused mission resumes where it stopped.
    /// </summary>
    private int currentpart = 0;
    private int Coins;

    public Mission(string name, string description, int coins, int id)
    {
        MissionList.Add(this);
        Name = name;
        Description = description;
        Coins = coins;
        ID = id;
        Passed = false;
        MissionParts = new List<EventTypes>();
        StoryChatMsgs = new List<List<string>>();
        OverlaysToActivate = new List<GameObject>();
        Actions = new List<List<string>>();
        ActionParameters = new List<List<Dictionary<string, string>>>();
        MissionsUnlock = new List<string>();
        otherActions = new List<string>();
    }

    /// <summary>
    /// Reads a value from the dictionary of the first current action with this tag and converts it,
    /// for example "5" to int 5. It leaves parameter untouched and returns false when the tag is
    /// not current. A missing key throws.
    /// </summary>
    public static bool GetParameter<T>(string tag, string key, ref T parameter)
    {
        if (CurrentActions != null && CurrentActions.Contains(tag))
        {
            parameter = (T)Convert.ChangeType(Parameters[CurrentActions.IndexOf(tag)][key], typeof(T));
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// With actions pending, this ticks off one tag and resumes the mission once none remain. The
    /// "StoryOverlay" tag closes a text step. Any other tag awards coins of 0.3 times the square of
    /// the passed-mission count, so 10 passed missions give 30.
    /// </summary>
    public static void Next(string tag)
    {
        if (CurrentActions != null)
        {
            if (CurrentActions.Contains(tag))
            {
                // The parameter entry must be removed first, because its index is looked up from
                // CurrentActions before the tag is removed.
                Parameters.RemoveAt(CurrentActions.IndexOf(tag));
                CurrentActions.Remove(tag);
                MissionStatusControl.UpdateData();
            }
            // This check also runs when the tag was not pending, so an already empty batch still
            // resumes the mission.
            if (CurrentActions.Count == 0)
            {
                CurrentActions = null;
                Current.StartMission();
            }
        }
        else if (tag == "StoryOverlay")
        {
            ShowTextScript.instance.gameObject.SetActive(false);
            Current.StartMission();
        }
        else
        {
            HackCoins.Add(Mathf.RoundToInt(0.3f * Mathf.Pow(PassedMissions.Count, 2)));
        }
    }

    public void StartMission()
    {
        AvailableMissions.Remove(this);
        Current = this;
        // currentpart is advanced before each case runs, so a resumed call skips the text or
        // action part that caused the pause.
        for (int i = currentpart; i < MissionParts.Count; i++)
        {
            currentpart++;
            switch (MissionParts[i])
            {
                case EventTypes.text:
                    ShowTextScript.instance.addtext(StoryChatMsgs.First());
                    ShowTextScript.instance.gameObject.SetActive(true);
                    StoryChatMsgs.RemoveAt(0);
                    return;

                case EventTypes.showOverlay:
                    ShowTextScript.instance.ShowOverlay(OverlaysToActivate.First());
                    OverlaysToActivate.RemoveAt(0);
                    break;

                case EventTypes.action:
                case EventTypes.actions:
                    CurrentActions = Actions.First();
                    Parameters = ActionParameters.First();
                    ActionParameters.RemoveAt(0);
                    Actions.RemoveAt(0);
                    MissionStatusControl.UpdateData();
                    return;

                case EventTypes.otherEvent:
                    // Only the payload is discarded, which keeps the shared otherActions queue
                    // aligned for later parts.
                    otherActions.RemoveAt(0);
                    break;

                case EventTypes.changeTask:
                    Task.instance.ChangeTask(otherActions.First(), true);
                    otherActions.RemoveAt(0);
                    break;

                case EventTypes.addtask:
                    if (!AvailableTasks.Contains(otherActions.First()))
                    {
                        AvailableTasks.Add(otherActions.First());
                    }
                    Task.instance.UpdateTasks();
                    otherActions.RemoveAt(0);
                    break;

                case EventTypes.ach:
                    PlayGames.UnlockAch(otherActions.First());
                    otherActions.RemoveAt(0);
                    break;

                default:
                    break;
            }
        }
        // The first completion pays the full reward and unlocks missions. A repeat pays Coins / 5
        // with integer division, so 12 coins gives 2.
        if (!Passed)
        {
            if (MissionsUnlock.Count == 0)
            {
                // With no explicit unlocks, the mission with the next ID is offered, if it exists
                // and is not already listed.
                if (!AvailableMissions.Exists(A => A.ID == ID + 1) && MissionList.Exists(A => A.ID == ID + 1))
                {
                    AvailableMissions.Add(MissionList.Where(A => A.ID == ID + 1).Single());
                }
            }
            else
            {
                // Each unlock name must match exactly one mission name, or Single throws.
                MissionsUnlock.ForEach(A => AvailableMissions.Add(MissionList.Where(B => B.Name == A).Single()));
            }
            // Adds one stat increment for each addtask part in this mission.
            MissionList.Where(A => A.ID == ID).First().MissionParts.Where(A => A == EventTypes.addtask).ToList().ForEach(A => PlayGames.AddStat("YOUR_ACHIEVEMENT_ID"));
            HackCoins.Add(Coins);
        }
        else
        {
            HackCoins.Add(Coins / 5);
        }
        Passed = true;
        Current = null;
        SaveLoad.Save();
        MissionStatusControl.UpdateData();
        GoogleAds.ShowAd();
        PlayGames.SaveGame();
    }

    /// <summary>
    /// Puts the current action batch back at the front of its queues and moves currentpart back one
    /// step, so the next StartMission runs that action part again. An unpassed mission returns to
    /// the available list.
    /// </summary>
    public void Cancel()
    {
        Current = null;
        Actions.Insert(0, CurrentActions);
        CurrentActions = null;
        ActionParameters.Insert(0, Parameters);
        Parameters = null;
        if (!Passed)
        {
            AvailableMissions.Add(this);
        }
        currentpart--;
    }

    /// <summary>
    /// Replaces MissionList with an empty list, so all missions must be rebuilt after this call.
    /// </summary>
    public static void SetDefaultValues()
    {
        Current = null;
        Parameters = null;
        MissionList = new List<Mission>();
        AvailableMissions = new List<Mission>();
        AvailableTasks = new List<string>();
        CurrentActions = null;
    }
}
