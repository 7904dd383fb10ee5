/*
 * Drives the maze game through scripted input. After the tap the player starts moving, the Up and
 * Slow buttons set its vertical speed, and touching a wall puts it back at the start and ends the
 * game. Reaching the finish clears the Maze step.
 */
using UnityEngine;
using Xunit;

public class MazeTests
{
    [Fact]
    public void ReachingTheFinishCompletesTheStepAndAWallSendsThePlayerBack()
    {
        Game.Start();
        Game.AwaitStep("Maze");
        StoreItem.BoughtItems.Add(5);
        Game.Play("click MazeIcon\nclick MazeStart\ntap\nframes 10");
        GameObject player = Game.Find("Player");
        Vector3 start = new Vector3(-0.84f, 0.44f, -0.2f);
        // Ten frames after the tap the player must have left the start point, which is the
        // position a wall hit restores.
        Assert.NotEqual(start, player.transform.localPosition);
        Game.Play("click MazeUp\nframes 2");
        Assert.Equal(2, player.GetComponent<Rigidbody2D>().velocity.y, 3);
        Game.Play("click MazeSlow\nframes 2");
        // Slow halves the vertical speed set by Up, from 2 to 1.
        Assert.Equal(1, player.GetComponent<Rigidbody2D>().velocity.y, 3);

        Game.Play("hit Player Wall");
        Assert.Equal(start, player.transform.localPosition);
        Assert.False(Task.inGame);

        // The wall hit ended the game, so a new run needs Start and a tap again before the finish
        // can be hit.
        Game.Play("click MazeStart\ntap\nframes 5\nhit Player Finish");
        Assert.DoesNotContain("Maze", Mission.CurrentActions);
        // Finishing also returns the player to the start point.
        Assert.Equal(start, player.transform.localPosition);
        Assert.Empty(Engine.Errors);
    }
}
