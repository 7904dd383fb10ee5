using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The store window: one entry per catalogue item with its preview, name and price, bought by a
/// click, and an entry that plays a rewarded video.
/// </summary>
public class StoreController : MonoBehaviour
{
    /// <summary>
    /// Child 0 the preview Image, child 1 the name Text, child 2 the price Text; the Button on the
    /// root buys.
    /// </summary>
    public GameObject ItemPrefab;
    public Transform ItemHolder;
    public Text BalanceText;
    public Button AdBtn;
    public Image AdBtnColor;

    public static bool ShowAds = true;

    private static StoreController instance;

    public static void UpdateBalance()
    {
        instance.BalanceText.text = HackCoins.Balance.ToString();
    }

    private void Awake()
    {
        instance = this;
        StoreItem.Items.ForEach(A =>
        {
            GameObject entry = Instantiate(ItemPrefab, ItemHolder, false);
            // Named by ID so each entry can be told apart.
            entry.name = "Item" + A.ID;
            entry.transform.GetChild(0).GetComponent<Image>().sprite = A.Preview;
            entry.transform.GetChild(1).GetComponent<Text>().text = A.Name;
            A.PriceText = entry.transform.GetChild(2).GetComponent<Text>();
            A.PriceText.text = A.Price.ToString();
            entry.GetComponent<Button>().onClick.AddListener(() => Buy(A));
        });
    }

    private void Start()
    {
        // GoogleAds sets up its video in Awake, which may run after this component's Awake.
        GoogleAds.SetVideoAdEntry(AdBtn, AdBtnColor);
        StoreItem.AdEntryColor = AdBtnColor;
        StoreItem.UpdatePriceColor();
    }

    private void OnEnable()
    {
        UpdateBalance();
        StoreItem.UpdatePriceColor();
    }

    /// <summary>
    /// Hardware can be bought again; anything else only once.
    /// </summary>
    private void Buy(StoreItem item)
    {
        if (item.Price > HackCoins.Balance || (item.Type != "hardware" && item.Bought))
        {
            return;
        }
        HackCoins.Add(-item.Price);
        StoreItem.BoughtItems.Add(item.ID);
        HackCoins.Save();
        UpdateBalance();
        StoreItem.UpdatePriceColor();
    }
}
