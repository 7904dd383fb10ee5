/*
 * Lists the themes bought in the store as buttons and applies a chosen one to the desktop and the
 * UI. UpdateThemes runs on every enable: it destroys the old buttons and builds one Theme for each
 * bought item. Each Theme's button calls Set, which swaps the desktop sprite, recolours the UI,
 * records the active theme and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class InfoPanelCtrl : MonoBehaviour {

	public GameObject themePrefab;
	public SpriteRenderer DesktopSprite;
	public Sprite defaultUISprite;

	List<GameObject> spawnedThemes;

	public static Color currentThemeColor = Color.white;

	static InfoPanelCtrl instance;

	public class Theme {
		public static List<Theme> LoadedThemes = new List<Theme>();
		public static int ActiveTheme { get; private set; }
		public int ID { get; private set; }
		public Color color { get; private set; }
		public Sprite sprite { get; private set; }
		public GameObject obj { get; private set; }
		public Theme(StoreItem item)
        {
			ID = item.ID;
			// Uses the static instance set in Awake, so themes can be built only after this panel
			// has awoken.
			obj = Instantiate(instance.themePrefab, instance.transform, false);
			Color col; ColorUtility.TryParseHtmlString("#" + item.Content["color"], out col);
			color = col;
			sprite = Resources.Load<Sprite>(item.Content["image"]);
			obj.transform.GetComponent<Button>().onClick.AddListener(() => Set());
			obj.GetComponent<Image>().color = color;
			obj.transform.GetChild(0).GetComponent<Image>().sprite = sprite;
			LoadedThemes.Add(this);
		}
		public void Set()
		{
			instance.DesktopSprite.sprite = sprite;
			Image[] allObjects = Resources.FindObjectsOfTypeAll(typeof(Image)) as Image[];
			// Only images that still show the default UI sprite in the current theme colour are
			// recoloured, and theme buttons are skipped, so a switch moves the tinted UI from the
			// old colour to the new one.
			var result = allObjects.ToList().Where(B => B.sprite == instance.defaultUISprite && !LoadedThemes.Select(A => A.obj).Contains(B.gameObject) && B.color == currentThemeColor).ToList();
			result.ForEach(B => B.color = color);
			currentThemeColor = color;
			Task.instance.UpdateTasks();
			ActiveTheme = ID;
			if (ID != 8) PlayGames.UnlockAch("YOUR_ACHIEVEMENT_ID");
			HackCoins.Save();
		}
		public static void SetByID(int ID)
        {
			// An ID with no loaded theme leaves the visuals unchanged, but still records 8 as the
			// active theme and saves.
			if (LoadedThemes.Exists(A => A.ID == ID)) LoadedThemes.Where(A => A.ID == ID).First().Set();
			else { ActiveTheme = 8; HackCoins.Save(); }
		}
	}
	private void Awake()
	{
		currentThemeColor = Color.white;
		instance = this;
	}
	void OnEnable()
	{
		UpdateThemes();
	}
	public static void UpdateThemes()
	{
		Theme.LoadedThemes.ForEach(A => Destroy(A.obj));
		Theme.LoadedThemes.Clear();
		StoreItem.GetBoughtItems("theme").ForEach(A => new Theme(A));
	}
}
