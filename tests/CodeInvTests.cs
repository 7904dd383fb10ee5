/*
 * Plays the CodeInv step with item 6 bought. Losing restarts at HP 5 with the bullets cleared and
 * the step still awaited. Three shots that each hit an enemy then clear the mission.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CodeInvTests
{
    [Fact]
    public void LosingRestartsWithTheUpgradesHPAndShootingEveryEnemyCompletesTheStep()
    {
        Game.Start();
        StoreItem.BoughtItems.Add(6);
        Game.AwaitStep("CodeInv");
        Assert.Contains("HP: 5", Game.Play("click CodeInvIcon\nclick CodeInvStart\nwait 8"));
        Assert.Equal(3, CodeInvControl.Enemy.SpawnedEnemies.Count);
        string hit = "\nhit CodeInvBullet(Clone) CodeInvShip";
        // Four hits take HP from 5 to 1, and the fifth, sent next, ends the run.
        Assert.Contains("HP: 1", Game.Play(string.Concat(Enumerable.Repeat(hit, 4))));
        string screen = Game.Play(hit + "\nwait 6");
        Assert.Contains("HP: 5", screen);
        Assert.Null(Game.Find("CodeInvBullet(Clone)"));
        Assert.False(Task.inGame);
        Assert.Contains("CodeInv", Mission.CurrentActions);

        Game.Play("click CodeInvStart" + string.Concat(Enumerable.Repeat("\nmouse\nhit CodeInvBullet(Clone) CodeInvEnemy(Clone)", 3)));
        Assert.Null(Mission.CurrentActions);
        Assert.False(Task.inGame);
        Assert.Empty(Engine.Errors);
    }
}
