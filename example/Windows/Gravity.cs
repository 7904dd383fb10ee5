/*
 * Builds the Gravity window's objects: a level holding two Scrolling backgrounds, a player with a
 * physics body, and a UI container. Each background gets its own empty obstacle list but both
 * share one trigger-collider Item prefab. The player's GravityController is handed the body, both
 * backgrounds, the UI root, a count label and a timer image.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>Gravity: the level (child 0) holds the two scrolling backgrounds (awake before the player uses them), the player and the UI.</summary>
    static void Gravity()
    {
        GameObject window = Window("Gravity");
        GameObject level = Obj("GravityLevel", window.transform);
        GameObject item = Prefab("Item");
        item.AddComponent<BoxCollider2D>().isTrigger = true;
        var backs = new Scrolling[2];
        for (int i = 0; i < 2; i++)
        {
            GameObject back = Obj("Background" + (i + 1), level.transform);
            // Tiles the backgrounds side by side: i = 0 sits at x 0, i = 1 at x 1.92.
            back.transform.localPosition = new Vector3(1.92f * i, 0, 0);
            back.AddComponent<Rigidbody2D>().gravityScale = 0;
            backs[i] = back.AddComponent<Scrolling>();
            backs[i].Obstacles = new List<GameObject>();
            backs[i].Obstacle = item;
        }
        GameObject player = Obj("GravityPlayer", level.transform, "Gravity");
        Rigidbody2D rg = player.AddComponent<Rigidbody2D>();
        rg.gravityScale = 1.5f;
        player.AddComponent<BoxCollider2D>();
        GameObject ui = Obj("GravityUI", level.transform);
        GravityController gc = player.AddComponent<GravityController>();
        gc.rg = rg;
        gc.GravityUI = ui;
        gc.sc1 = backs[0];
        gc.sc2 = backs[1];
        gc.countUI = Label("GravityCount", ui.transform);
        gc.timeUI = Obj("GravityTime", ui.transform).AddComponent<Image>();
        // A Filled image draws only the fraction fillAmount gives, so the timer starts fully
        // drawn.
        gc.timeUI.type = Image.Type.Filled;
        gc.timeUI.fillAmount = 1;
        StartButton(window);
    }
}
