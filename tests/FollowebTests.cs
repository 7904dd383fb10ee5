/*
 * Plays the Followeb step. Dragging right moves the ship right and scrolls the first screen left.
 * Hitting a block ends the run and puts both back. After the finish first appears it is found at
 * every half second for 20 s, and reaching it completes the step.
 */
using UnityEngine;
using Xunit;

public class FollowebTests
{
    [Fact]
    public void ReachingTheFinishAfterTheLengthCompletesTheStepAndABlockRestarts()
    {
        Game.Start();
        Game.AwaitStep("Followeb");
        Game.Play("click FollowebIcon");
        GameObject ship = Game.Find("Ship"), first = Game.Find("FollowebScreen2");
        Vector3 start = ship.transform.position;
        Game.Play("click FollowebStart\ndrag 1 0\nframes 30");
        Assert.True(ship.transform.position.x > start.x);
        Assert.True(first.transform.localPosition.x < 0);

        Game.Play("hit Ship Block(Clone)");
        Assert.False(Task.inGame);
        Assert.Equal(start, ship.transform.position);
        Assert.Equal(0, first.transform.localPosition.x);

        Game.Play("drag 0 0\nclick FollowebStart\nwait 2.4");
        Assert.Null(Game.Find("Finish"));
        // This waits at most 60 times 0.5 s, that is 30 s, for the finish to appear.
        for (int i = 0; i < 60 && Game.Find("Finish") == null; i++) Game.Play("wait 0.5");
        // The screen with the finish comes round every two screens, each time with the finish on it.
        for (int i = 0; i < 40; i++)
        {
            Game.Play("wait 0.5");
            Assert.NotNull(Game.Find("Finish"));
        }
        Game.Play("hit Ship Finish");
        Assert.DoesNotContain("Followeb", Mission.CurrentActions);
        Assert.Empty(Engine.Errors);
    }
}
