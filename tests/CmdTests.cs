using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class CmdTests
{
    static void Drag(string icon, bool onHolder)
    {
        EventTrigger trigger = Game.Find(icon).GetComponent<EventTrigger>();
        GameObject holder = Game.Find("CmdHolder");
        trigger.Raise(EventTriggerType.BeginDrag);
        Game.Play("touch 500 500\nrelease");
        if (onHolder) Engine.Mouse(holder, "OnMouseEnter");
        trigger.Raise(EventTriggerType.EndDrag);
        Engine.Mouse(holder, "OnMouseExit");
        Engine.Frame();
    }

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
        Drag("Down", false);
        Assert.Equal(down, Game.Find("Down").transform.localPosition);
        Drag("Up", true);
        Assert.Equal(new[] { "Right", "Right", "Up" }, CmdHolder.commands);
        Assert.Equal(4, Game.Find("CmdPalette").transform.childCount);

        Game.Play("click CmdBegin\nwait 2.1");
        Assert.DoesNotContain("Cmd", Mission.CurrentActions);
        Assert.Empty(Engine.Errors);
    }
}
