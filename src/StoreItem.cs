using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One entry of the store catalogue (Resources/Store.xml), and the catalogue itself with what the
/// player has bought.
/// </summary>
public class StoreItem
{
    private static List<StoreItem> items;

    /// <summary>
    /// The catalogue, read from the file the first time it is asked for.
    /// </summary>
    public static List<StoreItem> Items
    {
        get
        {
            if (items == null)
            {
                items = XDocument.Parse(Resources.Load<TextAsset>("Store").text).Descendants("item").Select(A => new StoreItem(A)).ToList();
            }
            return items;
        }
    }

    /// <summary>
    /// IDs of bought items in the order bought; hardware bought again is listed again. The default
    /// theme 8 is owned from the start.
    /// </summary>
    public static List<int> BoughtItems = new List<int>() { 8 };

    /// <summary>
    /// The store's video-ad entry, recoloured by UpdatePriceColor once the store has set it.
    /// </summary>
    public static Image AdEntryColor;

    public int ID { get; private set; }

    public string Name { get; private set; }

    public int Price { get; private set; }

    /// <summary>
    /// "theme", "hardware" or "upgrade".
    /// </summary>
    public string Type { get; private set; }

    public Sprite Preview { get; private set; }

    /// <summary>
    /// Pairs in file order: hardware starts with its kind and model (cpu 2CE), a theme has "color"
    /// (hex without #) and "image", an upgrade has its name and value.
    /// </summary>
    public Dictionary<string, string> Content { get; private set; }

    /// <summary>
    /// The price shown in the store list, set by the store when it builds its entry.
    /// </summary>
    public Text PriceText;

    public bool Bought { get { return BoughtItems.Contains(ID); } }

    public int BoughtCount { get { return BoughtItems.Count(A => A == ID); } }

    private StoreItem(XElement x)
    {
        ID = int.Parse(x.Attribute("id").Value);
        Name = x.Attribute("name").Value;
        Price = int.Parse(x.Attribute("price").Value);
        Type = x.Attribute("type").Value;
        Preview = Resources.Load<Sprite>(x.Attribute("preview").Value);
        Content = new Dictionary<string, string>();
        foreach (XElement pair in x.Elements())
        {
            Content.Add(pair.Name.ToString(), pair.Value);
        }
    }

    public static StoreItem GetByID(int ID)
    {
        return Items.Where(A => A.ID == ID).Single();
    }

    public static List<StoreItem> GetBoughtItems(string type)
    {
        return Items.Where(A => A.Type == type && A.Bought).ToList();
    }

    /// <summary>
    /// Reads the value of a bought upgrade of that name; when several are bought the last one bought
    /// counts. Returns false and leaves value as it was when none is bought.
    /// </summary>
    public static bool GetPlugin<T>(string name, ref T value)
    {
        StoreItem plugin = BoughtItems.Select(A => GetByID(A)).LastOrDefault(A => A.Type == "upgrade" && A.Content.ContainsKey(name));
        if (plugin == null)
        {
            return false;
        }
        value = (T)Convert.ChangeType(plugin.Content[name], typeof(T), CultureInfo.InvariantCulture);
        return true;
    }

    /// <summary>
    /// Shows in red the prices the balance does not cover, and the video-ad entry in green while a
    /// video is ready. Does nothing for parts of the store not built yet.
    /// </summary>
    public static void UpdatePriceColor()
    {
        Items.Where(A => A.PriceText != null).ToList().ForEach(A => A.PriceText.color = A.Price > HackCoins.Balance ? Color.red : Color.white);
        if (AdEntryColor != null)
        {
            AdEntryColor.color = GoogleAds.isVideoLoaded ? Color.green : Color.white;
        }
    }
}
