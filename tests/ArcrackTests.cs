/*
 * Plays the Arcrack step. A touch right or left of the screen's centre moves the paddle that way.
 * Losing the ball puts back ten bricks and the paddle, removes the explosion and leaves the step
 * awaited. A second run that hits ten bricks clears the mission.
 */
using UnityEngine;
using Xunit;

public class ArcrackTests
{
    [Fact]
    public void LoseLineResetsThenClearingEveryBrickMovesTheMissionOn()
    {
        Game.Start();
        StoreItem.BoughtItems.AddRange(new[] { 1, 2 });
        Game.AwaitStep("Arcrack");
        Game.Play("click ArcrackIcon");
        var bricks = Game.Find("ArcrackLevel").GetComponent<ArcrackProceduralGeneration>().Obstacles;
        Transform paddle = Game.Find("Paddle").transform;
        // The screen is 1920 wide, so a touch at x 1800 is right of centre and one at x 100 is
        // left of it.
        Game.Play("click ArcrackStart\ntouch 1800 540\nframes 5");
        Assert.True(paddle.localPosition.x > 0);
        Game.Play("release\ntouch 100 540\nframes 10\nrelease");
        Assert.True(paddle.localPosition.x < 0);
        Assert.Equal(0.45f, paddle.GetComponent<BoxCollider2D>().size.x);
        Vector2 v = Game.Find("Ball").GetComponent<Rigidbody2D>().velocity;
        // A speed of 6 along a 45-degree diagonal gives 6 / √2 ≈ 4.243 on each axis.
        Assert.Equal(6 / Mathf.Sqrt(2), v.x, 3);
        Assert.Equal(v.x, v.y, 3);

        Game.Play("hit Ball Obstacle(Clone)\nhit Explosion(Clone) Obstacle(Clone)");
        // Ten bricks, less the one hit by the ball and the one hit by its explosion, leaves 8.
        Assert.Equal(8, bricks.Count);
        Game.Play("frames 30\nhit Ball LoseLine");
        Assert.False(Task.inGame);
        Assert.Equal(10, bricks.Count);
        Assert.Equal(new Vector3(0, -0.48f, -0.1f), paddle.localPosition);
        Assert.Null(Game.Find("Explosion(Clone)"));
        Assert.Contains("Arcrack", Mission.CurrentActions);

        Game.Play("click ArcrackStart");
        for (int i = 0; i < 10; i++) Game.Play("hit Ball Obstacle(Clone)");
        Assert.Null(Mission.CurrentActions);
        Assert.False(Task.inGame);
        Assert.Empty(Engine.Errors);
    }
}
