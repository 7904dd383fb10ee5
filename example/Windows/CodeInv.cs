/*
 * Builds the CodeInv shooter: a ship tagged CodeInv with CodeInvControl, its HP label and joystick
 * in CodeInvUI, holders for bullets and enemies, and the bullet and enemy prefabs. A Start button
 * runs level 0.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>The shooter: its level (child 0) is the ship with CodeInvControl.</summary>
    static void CodeInv()
    {
        GameObject window = Window("CodeInv");
        GameObject ship = Obj("CodeInvShip", window.transform, "CodeInv");
        ship.AddComponent<BoxCollider2D>();
        CodeInvControl control = ship.AddComponent<CodeInvControl>();
        control.CodeInvUI = Obj("CodeInvUI", window.transform);
        control.HPIndicatior = Label("CodeInvHP", control.CodeInvUI.transform);
        control.joystick = Obj("CodeInvJoystick", control.CodeInvUI.transform).AddComponent<Joystick>();
        control.bulletHolder = Obj("CodeInvBullets", window.transform).transform;
        control.enemyHolder = Obj("CodeInvEnemies", window.transform).transform;
        control.BulletPrefab = Prefab("CodeInvBullet");
        control.BulletPrefab.AddComponent<Rigidbody2D>().gravityScale = 0;
        // Bullets have trigger colliders and CodeInvOnTrigger; enemies have solid colliders.
        control.BulletPrefab.AddComponent<BoxCollider2D>().isTrigger = true;
        control.BulletPrefab.AddComponent<CodeInvOnTrigger>();
        control.EnemyPrefab = Prefab("CodeInvEnemy");
        control.EnemyPrefab.layer = 12;
        // Bullets and enemies have zero gravity, like the other bodies here.
        control.EnemyPrefab.AddComponent<Rigidbody2D>().gravityScale = 0;
        control.EnemyPrefab.AddComponent<BoxCollider2D>();
        StartButton(window);
    }
}
