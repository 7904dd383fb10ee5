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
        Game.Play("click CodeInvIcon\nclick CodeInvStart\nwait 4");
        Assert.Equal(3, CodeInvControl.Enemy.SpawnedEnemies.Count);
        string hit = "\nhit CodeInvBullet(Clone) CodeInvShip";
        string screen = Game.Play(string.Concat(Enumerable.Repeat(hit, 3)));
        Assert.Contains("HP: 5", screen);
        Assert.False(Task.inGame);
        Assert.Contains("CodeInv", Mission.CurrentActions);

        Game.Play("click CodeInvStart" + string.Concat(Enumerable.Repeat("\nmouse\nhit CodeInvBullet(Clone) CodeInvEnemy(Clone)", 3)));
        Assert.Null(Mission.CurrentActions);
        Assert.False(Task.inGame);
        Assert.Empty(Engine.Errors);
    }
}
