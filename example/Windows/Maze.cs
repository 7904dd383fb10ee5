/*
 * Builds the Maze window: a ProceduralGeneration object and the player share the level, and the
 * generator gets the player's controller, the Block prefab and the finish sprite. The player's
 * controller holds its body, four direction buttons, a slow button and the MazeUI container they
 * sit in, which lies outside the level and starts hidden.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Maze: the maze and the player in the level (child 0), the direction buttons outside it.</summary>
    static void Maze()
    {
        GameObject window = Window("Maze");
        GameObject level = Obj("MazeLevel", window.transform);
        ProceduralGeneration maze = Obj("Maze", level.transform).AddComponent<ProceduralGeneration>();
        maze.finishSprite = Resources.Load<Sprite>("Finish");
        maze.Block = Prefab("Block");
        maze.Block.AddComponent<SpriteRenderer>();
        BoxCollider2D finish = maze.Block.AddComponent<BoxCollider2D>();
        // The Block's root trigger collider starts off, while the Wall child below carries its own
        // solid collider.
        finish.enabled = false;
        finish.isTrigger = true;
        Obj("Wall", maze.Block.transform).AddComponent<BoxCollider2D>();

        GameObject player = Obj("Player", level.transform, "Maze");
        player.transform.localPosition = new Vector3(-0.84f, 0.44f, -0.2f);
        player.AddComponent<CircleCollider2D>();
        player.AddComponent<TrailRenderer>();
        PlayerController control = player.AddComponent<PlayerController>();
        control.rg = player.AddComponent<Rigidbody2D>();
        control.rg.gravityScale = 0;
        maze.player = control;

        control.MazeUI = Obj("MazeUI", window.transform);
        Button Arrow(string name)
        {
            Button b = Btn("Maze" + name, control.MazeUI.transform, name);
            // Arrow buttons start non-interactable, each with an EventTrigger that has no entries
            // yet.
            b.interactable = false;
            b.gameObject.AddComponent<EventTrigger>();
            return b;
        }
        control.up = Arrow("Up");
        control.down = Arrow("Down");
        control.left = Arrow("Left");
        control.right = Arrow("Right");
        control.slowBtn = Btn("MazeSlow", control.MazeUI.transform, "Slow");
        control.MazeUI.SetActive(false);
        StartButton(window);
    }
}
