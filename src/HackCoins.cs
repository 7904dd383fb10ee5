using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

/// <summary>
/// The coin balance and the player's settings, kept as JSON in CoinData.dat next to SaveData.dat.
/// </summary>
public static class HackCoins
{
    [Serializable]
    private class CoinData
    {
        public int balance = 0;

        public List<int> boughtItems = new List<int>();

        public int activeTheme = 8;

        public bool mute = false;

        public bool miningActive = false;

        /// <summary>
        /// Store IDs of the parts fitted to the mining board.
        /// </summary>
        public List<int> enabledItems = new List<int>();
    }

    public static int Balance { get; private set; }

    /// <summary>
    /// The amount may be negative (mining that costs more energy than it earns).
    /// </summary>
    public static void Add(int amount)
    {
        Balance += amount;
        Save();
    }

    public static void Save()
    {
        CoinData data = new CoinData();
        data.balance = Balance;
        data.boughtItems = StoreItem.BoughtItems;
        data.activeTheme = InfoPanelCtrl.Theme.ActiveTheme;
        data.mute = MusicController.Mute;
        data.miningActive = MiningController.Active;
        data.enabledItems = MiningController.EnabledItems.Values.ToList();
        string json = JsonUtility.ToJson(data);
        File.WriteAllText(Application.persistentDataPath + "/CoinData.dat", json);
    }

    /// <summary>
    /// Restores the file's values; with no file the defaults stay. The setters below save on their
    /// own, so everything is read into locals first and restored in an order where those saves
    /// never overwrite a value not yet restored.
    /// </summary>
    public static void Load()
    {
        if (File.Exists(Application.persistentDataPath + "/CoinData.dat"))
        {
            string json = File.ReadAllText(Application.persistentDataPath + "/CoinData.dat");
            CoinData currentLoad = JsonUtility.FromJson<CoinData>(json);
            int activeTheme = currentLoad.activeTheme;
            bool mute = currentLoad.mute;
            List<int> enabledItems = currentLoad.enabledItems.ToList();
            Balance = currentLoad.balance;
            StoreItem.BoughtItems = currentLoad.boughtItems.ToList();
            MiningController.Active = currentLoad.miningActive;
            InfoPanelCtrl.UpdateThemes();
            InfoPanelCtrl.Theme.SetByID(activeTheme);
            // Setting the same value again would start a second music loop.
            if (MusicController.Mute != mute)
            {
                MusicController.Mute = mute;
            }
            enabledItems.ForEach(A => MiningController.EnableItemsByID(A));
            Save();
        }
    }
}
