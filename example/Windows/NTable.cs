using UnityEngine;

public static partial class Scenes
{
    /// <summary>The number table: NTableController on the level (child 0), its tiles cloned from NTile.</summary>
    static void NTable()
    {
        GameObject window = Window("NTable");
        NTableController table = Obj("NTableLevel", window.transform, "NTable").AddComponent<NTableController>();
        table.tilePrefab = Prefab("NTile");
        table.tilePrefab.AddComponent<NTableControl>();
        table.tilePrefab.AddComponent<BoxCollider2D>();
        table.tilePrefab.AddComponent<TextMesh>();
        StartButton(window);
    }
}
