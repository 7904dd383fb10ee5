/*
 * Builds the BattleHack window: a level tagged BattleHack holds the controller, the player and
 * enemy grids, and a tile prefab with its animator states. Start, Multiplayer and Waiting buttons,
 * a friend list, a turn label and a filled timer bar are wired to it as well.
 */
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>The BattleHack window: its level (child 0, tagged BattleHack) holds the controller and both grids.
    /// Public and returning the window, so a test can build a second player's window.</summary>
    public static GameObject BattleHack()
    {
        GameObject window = Window("BattleHack");
        GameObject level = Obj("BattleHackLevel", window.transform, "BattleHack");
        level.SetActive(false);
        BattleHackContoller game = level.AddComponent<BattleHackContoller>();
        game.Grid = Obj("Grid", level.transform);
        // The two grids sit 0.45 to either side of the level's centre.
        game.Grid.transform.localPosition = new Vector3(-0.45f, 0, 0);
        game.GridEnemy = Obj("GridEnemy", level.transform);
        game.GridEnemy.transform.localPosition = new Vector3(0.45f, 0, 0);
        game.tilePref = Prefab("Tile");
        game.tilePref.AddComponent<TileControl>();
        game.tilePref.AddComponent<SpriteRenderer>();
        game.tilePref.AddComponent<BoxCollider2D>().size = new Vector2(0.08f, 0.08f);
        // These state names are the keys of Program's Cells, e.g. Hit prints as X.
        game.tilePref.AddComponent<Animator>().AddState("Sea", null).AddState("Ship", "SpawnShip")
            .AddState("Hit", "DestroyShip").AddState("Miss", "DestroyTile").AddState("Loading", "LoadingTile");
        game.green = Color.green;
        game.red = Color.red;
        game.SinglePButton = StartButton(window);
        game.MultiPButton = Btn("BattleHackMulti", window.transform, "Multiplayer");
        // Multiplayer runs the same level 0 as Start.
        game.MultiPButton.onClick.AddListener(() => Task.instance.ChangeLevel(window, 0, true));
        game.WaitingButton = Btn("BattleHackWaiting", window.transform, "Waiting... (stop)");
        // The Waiting button starts hidden.
        game.WaitingButton.gameObject.SetActive(false);
        game.FriendList = Obj("BattleHackFriends", window.transform).AddComponent<Dropdown>();
        game.BattleHackUI = Obj("BattleHackUI", window.transform);
        game.turnText = Label("TurnText", game.BattleHackUI.transform, "Set Ships");
        game.progressBar = Obj("TurnTimer", game.BattleHackUI.transform).AddComponent<Image>();
        game.progressBar.type = Image.Type.Filled;
        level.SetActive(true);
        return window;
    }
}
