/*
 * Plays the Cmd step. CmdClear pressed during a run keeps the queued Left until the run ends. A
 * run that stops short returns the mover to zero with the step still awaited. Right, Right, then
 * Up dropped onto CmdHolder reach the finish within 2.1 s.
 */
using UnityEngine;
using Xunit;

public class CmdTests
{
    [Fact]
    public void CommandsLeadingToTheFinishCompleteTheStepAndClearWaitsForTheRun()
    {
        Game.Start();
        Game.AwaitStep("Cmd");
        Game.Play("click CmdIcon");
        GameObject mover = Game.Find("CmdMover");
        Game.Play("click CmdStart\nclick Left\nclick CmdBegin\nclick CmdClear\nframes 35");
        Assert.Equal(new[] { "Left" }, CmdHolder.commands);
        Assert.Equal(-0.1f, mover.transform.localPosition.x, 3);
        Game.Play("wait 1");
        Assert.Equal(Vector3.zero, mover.transform.localPosition);
        Assert.Contains("Cmd", Mission.CurrentActions);

        Game.Play("click CmdClear\nclick Right\nclick Right");
        Assert.Equal(2, Game.Find("CmdHolder").transform.childCount);
        Vector3 down = Game.Find("Down").transform.localPosition;
        // A drop at screen point 10,10, off the holder, puts Down back where it was.
        Game.Play("drop Down 10 10");
        Assert.Equal(down, Game.Find("Down").transform.localPosition);
        Game.Play("drop Up CmdHolder");
        Assert.Equal(new[] { "Right", "Right", "Up" }, CmdHolder.commands);
        Assert.Equal(4, Game.Find("CmdPalette").transform.childCount);

        Game.Play("click CmdBegin\nwait 2.1");
        Assert.DoesNotContain("Cmd", Mission.CurrentActions);
        Assert.Empty(Engine.Errors);
    }
}
