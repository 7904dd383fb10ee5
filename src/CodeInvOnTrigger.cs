/*
 * Player bullets destroy enemies on layer 12 and vanish on any other hit except the player. Enemy
 * bullets vanish on any non-enemy hit, and an enemy bullet touching the player costs one HP.
 */
using UnityEngine;

public class CodeInvOnTrigger : MonoBehaviour
{
    const int EnemyLayer = 12;

    public bool isEnemy;
    void OnTriggerEnter2D(Collider2D c)
    {
        if (!isEnemy && c.gameObject.layer == EnemyLayer)
        {
            CodeInvControl.Enemy.destroy(c.gameObject);
            CodeInvControl.Bullet.destroy(gameObject);
        }
        else if (!isEnemy && c.gameObject.layer != EnemyLayer && c.gameObject != CodeInvControl.instance)
        {
            CodeInvControl.Bullet.destroy(gameObject);
        }
        else if (isEnemy && c.gameObject.layer != EnemyLayer)
        {
            CodeInvControl.Bullet.destroy(gameObject);
        }
        if (isEnemy && c.gameObject == CodeInvControl.instance)
        {
            CodeInvControl.CollideWithPlayer();
        }
    }
}
