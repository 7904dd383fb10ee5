/*
 * Builds the Arcrack window, whose level object holds the obstacle generator, the paddle, the ball
 * and a lose line. The ball controller gets the paddle and an explosion prefab; the paddle
 * controller gets the ball and the generator. A Start button runs level 0.
 */
using UnityEngine;

public static partial class Scenes
{
    /// <summary>Arcrack: the level (child 0) holds the generator; its child 0 is the paddle.</summary>
    static void Arcrack()
    {
        GameObject window = Window("Arcrack");
        GameObject level = Obj("ArcrackLevel", window.transform);
        ArcrackProceduralGeneration gen = level.AddComponent<ArcrackProceduralGeneration>();
        gen.Obstacle = Prefab("Obstacle");
        gen.Obstacle.AddComponent<SpriteRenderer>();
        gen.Obstacle.AddComponent<BoxCollider2D>();
        // The obstacle prefab has an Idle state and a Destroy state that carries a
        // DestroyGameObject.
        gen.Obstacle.AddComponent<Animator>().AddState("Idle", null).AddState("Destroy", "Destroy", new DestroyGameObject());

        GameObject paddle = Obj("Paddle", level.transform, "Arcrack");
        // The paddle and ball have zero gravity, so they move only as their scripts drive them.
        paddle.AddComponent<Rigidbody2D>().gravityScale = 0;
        paddle.AddComponent<SpriteRenderer>();
        paddle.AddComponent<BoxCollider2D>();
        GameObject ball = Obj("Ball", level.transform);
        ball.AddComponent<Rigidbody2D>().gravityScale = 0;
        ball.AddComponent<CircleCollider2D>();
        ArcrackBallController bc = ball.AddComponent<ArcrackBallController>();
        bc.Platfrom = paddle;
        bc.Explosion = Prefab("Explosion");
        bc.Explosion.AddComponent<ArcrackExplosionController>();
        bc.Explosion.AddComponent<CircleCollider2D>().isTrigger = true;
        // Boom leaves after 0.5 for Gone, which carries ArcrackDestroySelfExplosion.
        bc.Explosion.AddComponent<Animator>().AddState("Boom", null).ExitAfter(0.5f).AddState("Gone", null, new ArcrackDestroySelfExplosion());
        ArcrackPlatformController pc = paddle.AddComponent<ArcrackPlatformController>();
        pc.Ball = ball;
        pc.ObstGen = gen;
        // LoseLine has a collider only and no script.
        Obj("LoseLine", level.transform).AddComponent<BoxCollider2D>();
        StartButton(window);
    }
}
