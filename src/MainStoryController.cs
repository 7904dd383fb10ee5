/*
 * Builds the mission list from an XML story script and restores or starts the player's progress.
 * Awake resets the static Mission state. Start then turns each "part" element into a Mission, and
 * the Mission constructor adds it to Mission.MissionList. Each child element of a part appends one
 * EventTypes entry to MissionParts and, for most types, one payload to a matching queue on the
 * mission. Mission.StartMission later takes items from those queues in the same order. After
 * parsing, a saved game is loaded, or on a first run the first mission starts at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;
using System.Xml.Linq;
using System;

public class MainStoryController : MonoBehaviour
{
	public TextAsset ScriptRU;

	public TextAsset ScriptEN;

	public GameObject StoryOverlay;

	private XDocument xmlfile;

	private IEnumerable<XElement> parts;

	private List<GameObject> StoryOverlayChilds;

	public static bool FirstRun = false;

	private void Awake()
	{
		// Awake runs before Start, so the static lists are recreated before any Mission
		// constructor adds itself to MissionList.
		FirstRun = false;
		MiningController.Active = false;
		Mission.SetDefaultValues();
	}

	private void Start()
	{
		HackCoins.Load();
        StoryOverlayChilds = new List<GameObject>();
		for (int i = 0; i < StoryOverlay.transform.childCount; i++)
		{
			StoryOverlayChilds.Add(StoryOverlay.transform.GetChild(i).gameObject);
		}
		StoryOverlay.SetActive(false);
		// Any language other than "english" uses the RU script, so the else branch below is
		// reached only for English.
		if (LocalizationManager.Language != "english")
		{
			xmlfile = XDocument.Parse(ScriptRU.text);
		}
		else if (LocalizationManager.Language == "english")
		{
			xmlfile = XDocument.Parse(ScriptEN.text);
		}
		parts = xmlfile.Descendants("part");
		int id = 0;
		foreach (XElement x in parts)
		{
			// IDs are assigned in document order from 0, so a mission's ID equals its index in the
			// freshly reset MissionList. A missing name, desc or coins attribute, or non-numeric
			// coins, throws here.
			Mission currentmission = new Mission(x.Attribute("name").Value, x.Attribute("desc").Value, int.Parse(x.Attribute("coins").Value), id++);
			// Every attribute whose name contains "available" (for example available1, available2)
			// holds the name of a mission to unlock when this one is first passed.
			x.Attributes().ToList().Where(A => A.Name.ToString().Contains("available")).ToList().ForEach(A => currentmission.MissionsUnlock.Add(A.Value));
			IEnumerable<XElement> missionparts = x.Elements();
			foreach (XElement item in missionparts)
			{
				// The element name is matched to EventTypes ignoring case, so "Text" and "text"
				// both work; an unknown name throws.
				currentmission.MissionParts.Add((EventTypes)Enum.Parse(typeof(EventTypes), item.Name.ToString(), true));
				IEnumerable<XAttribute> xattributeslist = item.Attributes();
				if (currentmission.MissionParts.Last() == EventTypes.text)
				{
					// One text element becomes one batch of chat lines. For example "Hi||there|"
					// gives ["Hi", "there"], because empty pieces are dropped.
					string[] messages = item.Value.Split(new string[] { "|" }, StringSplitOptions.RemoveEmptyEntries);
					currentmission.StoryChatMsgs.Add(messages.ToList());
				}
				// Overlay names are matched against the direct children of StoryOverlay collected
				// above; Single throws if two children share the name.
				if (currentmission.MissionParts.Last() == EventTypes.showOverlay && StoryOverlayChilds.Exists(A => A.name == item.Value))
				{
					currentmission.OverlaysToActivate.Add(StoryOverlayChilds.Where(A => A.name == item.Value).Single());
				}
				if (currentmission.MissionParts.Last() == EventTypes.action)
				{
					// A single action is wrapped in one-element lists, so it has the same shape as
					// an actions group and StartMission can treat both alike.
					Dictionary<string, string> currentparaneter = new Dictionary<string, string>();
					foreach (XAttribute attribute in xattributeslist)
					{
						currentparaneter.Add(attribute.Name.ToString(), attribute.Value);
					}
					currentmission.ActionParameters.Add(
						new List<Dictionary<string, string>>()
                        {
							currentparaneter
						});
					currentmission.Actions.Add(
						new List<string>()
                        {
							item.Value
						});
				}
				if (currentmission.MissionParts.Last() == EventTypes.actions)
				{
					List<Dictionary<string, string>> parameterlist = new List<Dictionary<string, string>>();
					List<string> taglist = new List<string>();
					// Tags and parameter dictionaries are added in step, so index i of taglist
					// pairs with index i of parameterlist. Mission.GetParameter depends on this
					// pairing.
					IEnumerable<XElement> actionslist = item.Descendants("action");
					foreach (XElement action in actionslist)
					{
						Dictionary<string, string> currentparaneter = new Dictionary<string, string>();
						xattributeslist = action.Attributes();
						foreach (XAttribute attribute in xattributeslist)
						{
							currentparaneter.Add(attribute.Name.ToString(), attribute.Value);
						}
						parameterlist.Add(currentparaneter);
						taglist.Add(action.Value);
					}
					currentmission.ActionParameters.Add(parameterlist);
					currentmission.Actions.Add(taglist);
				}
				// These four event types share the otherActions queue, so their payloads must be
				// consumed in the same order they appear in the XML.
				if (currentmission.MissionParts.Last() == EventTypes.otherEvent)
				{
					currentmission.otherActions.Add(item.Value);
				}
				if (currentmission.MissionParts.Last() == EventTypes.changeTask)
				{
					currentmission.otherActions.Add(item.Value);
				}
				if (currentmission.MissionParts.Last() == EventTypes.addtask)
				{
					currentmission.otherActions.Add(item.Value);
				}
				if (currentmission.MissionParts.Last() == EventTypes.ach)
				{
					currentmission.otherActions.Add(item.Value);
				}
			}
		}
		// Load returns false only when no save file exists. The first mission then starts
		// immediately and MissionList[1] becomes available, which needs at least two parts in the
		// script.
		if (!SaveLoad.Load())
		{
			FirstRun = true;
			Mission.MissionList.First().StartMission();
			Mission.AvailableMissions.Add(Mission.MissionList[1]);
		}
		// PassedMissions is listed in MissionList order, so Last is the passed mission with the
		// highest ID.
		if (Mission.PassedMissions.Count > 0 && Mission.PassedMissions.Last().Name == "Important information" && Mission.AvailableMissions.Count == 0)
		{
			Mission.AvailableMissions.Add(Mission.MissionList[7]);
		}
		// Owning store item 13 guarantees the "Mining" task is listed, even if the save lacked it.
		if (StoreItem.GetByID(13).Bought && !Mission.AvailableTasks.Contains("Mining"))
		{
			Mission.AvailableTasks.Add("Mining");
			Task.instance.UpdateTasks();
		}
    }
}
