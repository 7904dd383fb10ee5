/*
 * Saves mission progress as JSON in SaveData.dat under the persistent data path and reads it back.
 * Only the IDs of available and passed missions and the task names are written, so any progress
 * within a mission is not stored. Load resolves IDs against Mission.MissionList, so it must run
 * after the missions are built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.IO;

public class SaveLoad
{
    /// <summary>
    /// JsonUtility serializes only Serializable classes with public fields, which is why these are
    /// plain public lists.
    /// </summary>
    [Serializable]
    private class SaveData
    {
        public List<int> availableMissionIDS = new List<int>();

        public List<int> passedMissionsIDS = new List<int>();

        public List<string> AvailableTasks = new List<string>();
    }

    public static void Save()
    {
        SaveData data = new SaveData();
        data.availableMissionIDS = Mission.AvailableMissions.Select(A => A.ID).ToList();
        // This assigns a reference to the live task list rather than a copy.
        data.AvailableTasks = Mission.AvailableTasks;
        data.passedMissionsIDS = Mission.PassedMissions.Select(A => A.ID).ToList();
        string json = JsonUtility.ToJson(data);
        File.WriteAllText(Application.persistentDataPath + "/SaveData.dat", json);
    }

    public static bool Load()
    {
        if (File.Exists(Application.persistentDataPath + "/SaveData.dat"))
        {
            string json = File.ReadAllText(Application.persistentDataPath + "/SaveData.dat");
            SaveData currentLoad = JsonUtility.FromJson<SaveData>(json);
            // Entries are appended to whatever is already available. IDs with no matching mission
            // are skipped.
            Mission.AvailableMissions.AddRange(Mission.MissionList.Where(A => currentLoad.availableMissionIDS.Contains(A.ID)));
            // Passed is restored through the PassedMissions setter, which marks each listed
            // mission.
            Mission.PassedMissions = Mission.MissionList.Where(A => currentLoad.passedMissionsIDS.Contains(A.ID)).ToList();
            Mission.AvailableTasks = currentLoad.AvailableTasks;
            Task.instance.UpdateTasks();
            return true;
        }
        else
        {
            // false tells the caller there was no save file, and the caller treats that as a first
            // run.
            return false;
        }
    }
}
