using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The NTable task: a square table of numbered tiles in random places, clicked in ascending order.
/// </summary>
public class NTableController : MonoBehaviour
{
    public static NTableController instance;

    /// <summary>
    /// Has an NTableControl, a collider and a TextMesh showing its number.
    /// </summary>
    public GameObject tilePrefab;

    public float spacing = 0.2f;

    private Dictionary<GameObject, int> tiles = new Dictionary<GameObject, int>();
    private int side;
    private int next;

    private bool pause
    {
        get { return !Task.inGame; }
        set
        {
            if (value)
                Task.instance.ChangeTask(gameObject.tag, true);
        }
    }

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        // A mission may give the side of the table; otherwise it is 3 to 5.
        if (!Mission.GetParameter(gameObject.tag, "size", ref side))
        {
            side = Random.Range(3, 6);
        }
        Deal();
    }

    /// <summary>
    /// Lays out the numbers 1 to side*side in shuffled places, centred on this object: with 3
    /// columns and spacing 0.2, column 0 is at x = -0.2 and column 2 at x = 0.2.
    /// </summary>
    private void Deal()
    {
        tiles.Keys.ToList().ForEach(A => Destroy(A));
        tiles.Clear();
        next = 1;
        List<int> numbers = Enumerable.Range(1, side * side).ToList();
        for (int i = numbers.Count - 1; i > 0; i--)
        {
            int j = Random.Range(0, i + 1);
            int swap = numbers[i];
            numbers[i] = numbers[j];
            numbers[j] = swap;
        }
        for (int i = 0; i < numbers.Count; i++)
        {
            GameObject tile = Instantiate(tilePrefab, transform, false);
            tile.name = "NTile" + numbers[i];
            float x = -spacing * ((side - 1) / 2f) + spacing * (i % side);
            float y = spacing * ((side - 1) / 2f) - spacing * (i / side);
            tile.transform.localPosition = new Vector3(x, y, -0.1f);
            tile.GetComponent<TextMesh>().text = numbers[i].ToString();
            tiles.Add(tile, numbers[i]);
        }
    }

    public void TileClick(GameObject tile)
    {
        if (pause)
        {
            return;
        }
        if (tiles[tile] == next)
        {
            tile.GetComponent<TextMesh>().color = Color.green;
            next++;
            if (next > side * side)
            {
                Mission.Next(gameObject.tag);
                OnEnable();
            }
        }
        else if (tiles[tile] > next)
        {
            // A wrong tile starts the same table over, shuffled.
            Deal();
        }
    }

    private void Update()
    {
        if (Task.inGame && Input.GetKeyDown(KeyCode.Escape))
        {
            pause = true;
        }
    }
}
