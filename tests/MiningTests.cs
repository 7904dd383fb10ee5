/*
 * Buys parts in the store and fits a CPU, RAM and GPU in the mining window, then launches mining.
 * It checks the shown coin rate and the balance after a minute of mining. After a restart, the
 * fitted items and the active state must still be there.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MiningTests
{
    [Fact]
    public void FittedCpuRamAndGpuMineTwoCoinsAMinuteAndComeBackAfterARestart()
    {
        Game.Start();
        // A balance of exactly 2 after one minute at 2 coins/min means these 730 coins are all
        // spent on the five purchases.
        HackCoins.Add(730);
        Game.Play("click StoreIcon\nclick Item13\nclick Item12\nclick Item14\nclick Item15\nclick Item18");
        // Restarting from the same folder reloads the purchases before the mining window lists
        // them.
        Game.Start(Game.Folder);
        // Listed: RAM R8, CPU 2CE, CPU 2CU, GPU G82R. A second CPU sends the first back.
        string shown = Game.Play("click MiningIcon\nclick Part(Clone) 2\nclick Part(Clone) 2");
        Assert.Contains("[FittedName] CPU 2CU", shown);
        Assert.Contains("[PartName] CPU 2CE", shown);
        Assert.Contains("[LaunchText] View", shown);
        // Once the remaining part slots are filled as well, the button text changes from View to
        // Launch.
        Assert.Contains("[LaunchText] Launch", Game.Play("click Part(Clone) 3\nclick Part(Clone) 1\nclick Part(Clone) 1"));
        Assert.Contains("Mining - 2 coins/min", Game.Play("click Launch"));
        Game.Play("wait 60");
        Assert.Equal(2, HackCoins.Balance);
        Assert.Empty(Engine.Errors);

        Game.Start(Game.Folder);
        // The stored ids are sorted before comparing, so their order in storage does not matter.
        Assert.Equal(new[] { 12, 14, 18 }, MiningController.EnabledItems.Values.OrderBy(A => A));
        Assert.True(MiningController.Active);
        Assert.Contains("Mining - 2 coins/min", Game.Play("click MiningIcon"));
    }
}
