/*
 * Plays the Gravity task. With item 4 bought, collecting five items completes the mission, and a
 * tap turns gravityScale to -1.5. Escape ends the run. Waiting out the timer ends it too, with the
 * count back at 0 and the time bar full.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GravityTests
{
    [Fact]
    public void MissionStepCompletesWhenItsCountIsCollected()
    {
        Game.Start();
        StoreItem.BoughtItems.Add(4);
        Game.AwaitStep("Gravity");
        GameObject player = Game.Find("GravityPlayer");
        string screen = Game.Play("click GravityStart\nframes 2\nshow");
        Assert.Contains("[GravityCount] 0/5", screen);
        Assert.Contains("[GravityTime] bar 100%", screen);
        Assert.Equal(0.7f, player.transform.localScale.x, 3);
        Game.Play("wait 0.5\ntap");
        Assert.Equal(-1.5f, player.GetComponent<Rigidbody2D>().gravityScale);
        // Two items are hit before any frame runs, yet the count reads 1/5 two frames later.
        Engine.Hit(player, Engine.Find("Item(Clone)", 1));
        Engine.Hit(player, Engine.Find("Item(Clone)", 2));
        Assert.Contains("[GravityCount] 1/5", Game.Play("frames 2"));
        // Four more hits bring the count to 5 of 5 and finish the mission.
        for (int i = 0; i < 4; i++) Game.Play("hit GravityPlayer Item(Clone)\nframes 2");
        Assert.Null(Mission.CurrentActions);
        Assert.False(Task.inGame);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void EscapePausesAndTheTimeRunningOutResets()
    {
        Game.Start();
        Game.FinishChat();
        Task.instance.ChangeTask("Gravity", true);
        Game.Play("frames 2\nclick GravityStart\nwait 1\nhit GravityPlayer Item(Clone)\nkey Escape");
        Assert.False(Task.inGame);
        // After Escape the count starts over, so one item collected in the new run reads 1 rather
        // than 2.
        Assert.Contains("[GravityCount] 1/", Game.Play("click GravityStart\nwait 1\nhit GravityPlayer Item(Clone)"));
        Game.Play("wait 45");
        Assert.False(Task.inGame);
        Assert.Null(Game.Find("GravityUI"));
        Assert.StartsWith("0/", Game.Find("GravityPlayer").GetComponent<GravityController>().countUI.text);
        Assert.Equal(1, Game.Find("GravityPlayer").GetComponent<GravityController>().timeUI.fillAmount);
        Assert.Empty(Engine.Errors);
    }
}
