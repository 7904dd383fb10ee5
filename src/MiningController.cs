/*
 * Runs a hardware-mining screen where bought hardware appears as inventory buttons and clicking
 * one moves it into a part list. LoadItems then turns the equipped CPU, RAM and GPUs into board
 * visuals and a coins-per-minute rate. Each item's kind and model come from the first entry of its
 * StoreItem Content: the key is "cpu", "ram" or "gpu", and the value is the model. SpawnedItems
 * (inventory buttons) and EnabledItems (part buttons) both map a UI object to a store item ID. The
 * computed rate is written to GlobalMining.INC, which pays it out while the static Active flag is
 * true.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SocialPlatforms;

public class MiningController : MonoBehaviour
{
	private int INC;

	public GameObject MinigPanel;
	public GameObject MotherBoard;
	public GameObject MotherBoardActive;
	public GameObject CpuHolder;
	public GameObject Ram;
	public GameObject ItemHolder;
	public GameObject PartHolder;
	public EventTrigger PartEvents;
	public GameObject CPUPrefab;
	public GameObject GPUPrefab;
	public GameObject ItemPrefab;
	public GameObject PartPrefab;

	public Button StopLaunchBtn;
	public Text StopLaunchText;

	/// <summary>
	/// Keyed by part buttons under PartHolder and valued by store item ID; OnEnable reads it to
	/// keep equipped copies out of the rebuilt inventory.
	/// </summary>
	public static Dictionary<GameObject, int> EnabledItems = null;

	private Dictionary<GameObject, int> SpawnedItems;
	private Dictionary<GameObject, int> LoadedGPUS;

	private GameObject LoadedCPU;
	public Sprite GPUErr;

	public GameObject MActivePanel;
	public Text State;
	public Button Stop;

	public static bool Active;

	/// <summary>
	/// Assigned in Awake; the static EnableItemsByID works through it, so it needs an instance that
	/// has already woken.
	/// </summary>
	private static MiningController instance;

	private int energy = 1;

	/// <summary>
	/// Column and row of the next GPU in LoadItems' grid; seven GPUs fit in each row.
	/// </summary>
	private int currentPos = 0;
	private int currentLine = 0;

	void Awake()
	{
		instance = this;
		SpawnedItems = new Dictionary<GameObject, int>();
		EnabledItems = new Dictionary<GameObject, int>();
		LoadedGPUS = new Dictionary<GameObject, int>();
		// Launch enters the running view and recomputes the rate; Active is set before LoadItems,
		// which clears it again if the equipped set is incomplete.
		StopLaunchBtn.onClick.AddListener(() =>
		{
			Task.instance.ChangeLevel(gameObject, 0, false);
			MinigPanel.SetActive(false);
			MActivePanel.SetActive(true);
			Active = true;
			LoadItems();
			HackCoins.Save();
		});
		Stop.onClick.AddListener(() =>
		{
			Task.instance.ChangeTask(tag, false);
			MinigPanel.SetActive(true);
			MActivePanel.SetActive(false);
			Active = false;
			HackCoins.Save();
		});
	}

	/// <summary>
	/// Rebuilds the board visuals from EnabledItems and recomputes the rate; earlier CPU and GPU
	/// objects are destroyed first so repeated launches do not stack copies.
	/// </summary>
	private void LoadItems()
	{
		currentPos = 0;
		currentLine = 0;
		if (LoadedCPU)
		{
			Destroy(LoadedCPU);
		}
		// ToList takes a snapshot, so destroying entries does not enumerate the dictionary being
		// cleared.
		LoadedGPUS.ToList().ForEach(A =>
		{
			Destroy(A.Key);
		});
		LoadedGPUS.Clear();
		Ram.SetActive(false);
		string CPU = null;
		EnabledItems.ToList().ForEach(A =>
		{
			string Key = StoreItem.GetByID(A.Value).Content.First().Key;
			string Value = StoreItem.GetByID(A.Value).Content.First().Value;
			switch (Key)
			{
				case "cpu":
					GameObject CPUSpawn = Instantiate(CPUPrefab, gameObject.transform, false);
					CPUSpawn.GetComponent<SpriteRenderer>().sprite = Resources.Load<Sprite>(Value);
					LoadedCPU = CPUSpawn;
					CPU = Value;
					break;
				case "ram":
					Ram.SetActive(true);
					break;
				case "gpu":
					GameObject GPUSpawn = Instantiate(GPUPrefab, gameObject.transform, false);
					GPUSpawn.transform.GetChild(0).GetComponent<TextMesh>().text = Value;
					LoadedGPUS.Add(GPUSpawn, A.Value);
					// Positions are offset from the first GPU's spot: the 9th GPU sits at column
					// 1, row 1, that is x + 0.09 and y - 0.16.
					GPUSpawn.transform.localPosition = new Vector3(LoadedGPUS.First().Key.transform.localPosition.x + 0.09f * currentPos++,
						LoadedGPUS.First().Key.transform.localPosition.y - 0.16f * currentLine,
						-0.5f);
					if (currentPos >= 7)
					{
						currentPos = 0;
						currentLine++;
					}
					break;
			}
		});
		// Mining needs at least one GPU, a CPU and RAM; otherwise the rate below becomes 0.
		if (LoadedGPUS.Count <= 0 || CPU == null || !Ram.activeInHierarchy)
		{
			Active = false;
		}
		int countGPU = 0;
		energy = 0;
		INC = 0;
		// The CPU model sets how many GPUs it can drive and its base energy cost; an unknown or
		// missing CPU leaves the cap at 0, so every GPU shows the error sprite.
		switch (CPU)
		{
			case "2CE":
				countGPU = 16;
				energy = 1;
				break;
			case "2CU":
				countGPU = 16;
				energy = 2;
				break;
			case "4CE":
				countGPU = 21;
				energy = 2;
				break;
			case "4CU":
				countGPU = 21;
				energy = 3;
				break;
		}
		LoadedGPUS.ToList().ForEach(A =>
		{
			// GPUs past the cap, taken in LoadedGPUS order, show GPUErr and add nothing; with a
			// "2CE" CPU, the 17th GPU onward is flagged.
			if (countGPU <= 0 || !Ram.activeInHierarchy)
			{
				A.Key.GetComponent<SpriteRenderer>().sprite = GPUErr;
			} else
			{
				string valueM = StoreItem.GetByID(A.Value).Content.First().Value;
				switch (valueM)
				{
					case "G82R":
						INC += 5;
						energy += 2;
						break;
					case "G82CF":
						INC += 7;
						energy += 1;
						break;
					case "G164R":
						INC += 10;
						energy += 3;
						break;
					case "G164CL":
						INC += 12;
						energy += 2;
						break;
				}
			}
			countGPU--;
		});
		CheckState();
		if (!Active)
		{
			INC = 0;
			State.text = string.Format("Mining - {0} coins/min", 0);
		} else
		{
			// Energy is subtracted from the gain: a "2CU" CPU (energy 2) with two "G82R" cards
			// gives 10 - (2 + 2 + 2) = 4 coins per minute.
			INC = INC - energy;
			State.text = string.Format("Mining - {0} coins/min", INC);
		}
		GlobalMining.INC = INC;
	}

	private void Start()
	{

	}

	private void Update()
	{
	}

	/// <summary>
	/// Updates the button labels and the motherboard picture to show whether a CPU, RAM and at
	/// least one GPU are all equipped.
	/// </summary>
	private void CheckState()
	{
		int CountGPU = 0;
		bool CPU = false;
		bool RAM = false;
		EnabledItems.ToList().ForEach(A =>
		{
			string Key = StoreItem.GetByID(A.Value).Content.First().Key;
			switch (Key)
			{
				case "cpu":
					CPU = true;
					break;
				case "ram":
					RAM = true;
					break;
				case "gpu":
					CountGPU++;
					break;
			}
		});
		if (CPU && RAM && CountGPU > 0)
		{
			PlayGames.UnlockAch("ACHIEVEMENT_ID_PLACEHOLDER");
			LocalizationManager.SetLocalizedText(StopLaunchText, "Launch");
			LocalizationManager.SetLocalizedText(Stop.transform.GetChild(0).GetComponent<Text>(), "Stop");
			MotherBoard.SetActive(false);
			MotherBoardActive.SetActive(true);
		}
		else
		{
			LocalizationManager.SetLocalizedText(StopLaunchText, "View");
			LocalizationManager.SetLocalizedText(Stop.transform.GetChild(0).GetComponent<Text>(), "Back");
			MotherBoard.SetActive(true);
			MotherBoardActive.SetActive(false);
		}
		HackCoins.Save();
	}

	/// <summary>
	/// Moves an inventory item into the part list; GPUs stop being accepted once 21 are equipped,
	/// the highest cap any CPU gives.
	/// </summary>
	private void Click(GameObject obj)
	{
		int CountGPU = 0;
		EnabledItems.ToList().ForEach(A =>
		{
			string Key = StoreItem.GetByID(A.Value).Content.First().Key;
			switch (Key)
			{
				case "gpu":
					CountGPU++;
					break;
			}
		});
		if (StoreItem.GetByID(SpawnedItems[obj]).Content.First().Key != "gpu" || CountGPU < 21)
		{
			// A non-GPU kind allows a single slot, so an equipped CPU or RAM is returned to the
			// inventory before the new one is added; this keeps Single below from meeting two
			// matches.
			if (EnabledItems.ToList().Exists(A => StoreItem.GetByID(SpawnedItems[obj]).Content.First().Key == StoreItem.GetByID(A.Value).Content.First().Key && StoreItem.GetByID(SpawnedItems[obj]).Content.First().Key != "gpu"))
			{
				KeyValuePair<GameObject, int> KeyValuePair = EnabledItems.Where(A => StoreItem.GetByID(SpawnedItems[obj]).Content.First().Key == StoreItem.GetByID(A.Value).Content.First().Key).Single();
				SpawnItemByID(KeyValuePair.Value);
				Destroy(KeyValuePair.Key);
				EnabledItems.Remove(KeyValuePair.Key);
			}
			GameObject objPart = Instantiate(PartPrefab, PartHolder.transform, false);
			objPart.transform.GetChild(0).GetComponent<Text>().text = obj.transform.GetChild(1).GetComponent<Text>().text;
			// Clicking the part returns its item to the inventory and rechecks the equipped set.
			objPart.GetComponent<Button>().onClick.AddListener(() =>
			{
				SpawnItemByID(EnabledItems[objPart]);
				Destroy(objPart);
				EnabledItems.Remove(objPart);
				CheckState();
			});
			EnabledItems.Add(objPart, SpawnedItems[obj]);
			SpawnedItems.Remove(obj);
			Destroy(obj);
		}
		CheckState();
	}

	/// <summary>
	/// Equips an item by ID from outside: it spawns an inventory button, then clicks the first
	/// button that has that ID.
	/// </summary>
	public static void EnableItemsByID(int ID)
	{
		instance.SpawnItemByID(ID);
		instance.Click(instance.SpawnedItems.Where(A => A.Value == ID).First().Key);
	}

	private void SpawnItemByID(int ID)
	{
		GameObject SpawnObj = Instantiate(ItemPrefab, ItemHolder.transform, false);
		SpawnObj.transform.GetChild(0).GetComponent<Image>().sprite = StoreItem.GetByID(ID).Preview;
		SpawnObj.transform.GetChild(1).GetComponent<Text>().text = StoreItem.GetByID(ID).Name;
		SpawnObj.GetComponent<Button>().onClick.AddListener(() =>
		{
			Click(SpawnObj);
		});
		SpawnedItems.Add(SpawnObj, ID);
	}

	private void OnDisable()
	{
		if (MActivePanel != null)
		{
			MActivePanel.SetActive(false);
		}
	}

	private void OnEnable()
	{
		// Rebuilds the inventory from scratch, with one button per bought copy of each hardware
		// item except those keyed "mb".
		SpawnedItems.ToList().ForEach(A =>
		{
			Destroy(A.Key);
		});
		SpawnedItems.Clear();
		StoreItem.GetBoughtItems("hardware").Where(A => A.Content.First().Key != "mb").ToList().ForEach(A =>
		{
			for (int i = 0; i < A.BoughtCount; i++)
			{
				SpawnItemByID(A.ID);
			}
		});
		// Removes one inventory button for each equipped part, so equipped copies are not offered
		// twice.
		EnabledItems.ToList().ForEach(A =>
		{
			GameObject objM = SpawnedItems.Where(B => B.Value == A.Value).First().Key;
			SpawnedItems.Remove(objM);
			Destroy(objM);
		});

		// If mining was running when the screen closed, reload the board and return straight to
		// the running view.
		if (Active)
		{
			StartCoroutine(waitForChange());
		}
	}

	/// <summary>
	/// Recomputes the rate, then after the frame ends switches the level and panels to the running
	/// view.
	/// </summary>
	private IEnumerator waitForChange()
	{
		LoadItems();
		yield return new WaitForEndOfFrame();
		Task.instance.ChangeLevel(gameObject, 0, true);
		MActivePanel.SetActive(true);
		MinigPanel.SetActive(false);
	}
}
