/*
 * Builds the Followeb level: two screens that generate blocks from a shared block prefab and point
 * at each other, and a ship with its joystick in FolUI. All bodies have zero gravity, and a Start
 * button runs level 0.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Followeb: the ship (it re-reads the mission on enable) and two leapfrogging screens of
    /// blocks on the level (child 0); the joystick in FolUI. Bodies here do not fall.</summary>
    static void Followeb()
    {
        GameObject window = Window("Followeb");
        GameObject level = Obj("FollowebLevel", window.transform, "Followeb");
        GameObject block = Prefab("Block");
        block.AddComponent<SpriteRenderer>();
        block.AddComponent<BoxCollider2D>();
        Obj("BlockEdge", block.transform).AddComponent<BoxCollider2D>();
        var screens = new ProceduralGenerationZedris[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject screen = Obj("FollowebScreen" + (i + 1), level.transform, "Followeb");
            screen.AddComponent<Rigidbody2D>().gravityScale = 0;
            screens[i] = screen.AddComponent<ProceduralGenerationZedris>();
            screens[i].Block = block;
            screens[i].finishSprite = Resources.Load<Sprite>("FollowebFinish");
        }
        // Each screen holds the other as other, so either can refer to its partner.
        screens[0].other = screens[1];
        screens[1].other = screens[0];

        GameObject ship = Obj("Ship", level.transform, "Followeb");
        // The ship starts 0.8 left of the level's centre and 0.04 above it.
        ship.transform.localPosition = new Vector3(-0.8f, 0.04f, 0);
        ship.AddComponent<BoxCollider2D>();
        PlayerControllerZedris player = ship.AddComponent<PlayerControllerZedris>();
        player.rg = ship.AddComponent<Rigidbody2D>();
        player.rg.gravityScale = 0;
        player.speed = 1;
        // The ship's block is the second screen's object.
        player.block = screens[1].gameObject;
        player.FolUI = Obj("FolUI", window.transform);
        player.joystick = Obj("Joystick", player.FolUI.transform).AddComponent<Joystick>();
        StartButton(window);
    }
}
