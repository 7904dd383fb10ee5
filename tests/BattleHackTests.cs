using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BattleHackTests
{
    // Tile(Clone) numbers of a fleet on an own grid (1..100, row by row), ships in placement order.
    static readonly int[] Fleet = { 1, 2, 3, 4, 6, 7, 8, 21, 22, 23, 25, 26, 28, 29, 41, 42, 44, 46, 48, 50 };

    static string Clicks(int offset, params int[] tiles) => string.Concat(tiles.Select(n => "click Tile(Clone) " + (n + offset) + "\n"));
    static string State(int n) => Engine.Find("Tile(Clone)", n).GetComponent<Animator>().CurrentState;

    // The computer's cells of that type, numbered 1..100.
    static int[] Cells(string type)
    {
        var tiles = (IList)typeof(BattleHackContoller).GetField("EnemyTiles", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(BattleHackContoller.instance);
        return Enumerable.Range(1, 100).Where(n => (string)tiles[n - 1].GetType().GetField("type").GetValue(tiles[n - 1]) == type).ToArray();
    }

    [Fact]
    public void TouchingCellRefusedAndAWinCompletesTheStepAndLeavesANewGame()
    {
        Game.Start();
        Random.InitState(3);
        Game.AwaitStep("BattleHack");
        Game.Play("click BattleHackIcon\nclick BattleHackStart\n" + Clicks(0, 1, 2, 3, 4, 5, 6, 17));
        Assert.Equal(new[] { "Ship", "Sea", "Ship", "Sea" }, new[] { 4, 5, 6, 17 }.Select(State));
        Game.Play(Clicks(0, Fleet.Skip(5).ToArray()));

        var ships = Cells("ship");
        Assert.Equal(20, ships.Length);
        // A click while the computer's shot is pending fires nothing.
        var water = Cells("tile");
        Assert.Contains("Enemy Turn", Game.Play(Clicks(100, water[0], water[1])));
        Assert.Equal("Sea", State(100 + water[1]));
        Assert.Contains("Your Turn", Game.Play("wait 8"));
        Assert.Contains(Enumerable.Range(1, 100).Select(State), s => s == "Hit" || s == "Miss");
        // The computer hits a ship of two or more cells and is still chasing it when the game ends;
        // the next game (its fleet five rows lower) starts at Set Ships, the computer shoots at
        // random, and a ship it sinks keeps its hit cells.
        Game.Play(Clicks(100, Cells("tile")[0]) + "wait 8");

        Assert.Contains("You Win", Game.Play(Clicks(100, ships)));
        Assert.DoesNotContain("BattleHack", Mission.CurrentActions);
        Assert.Contains("window: BattleHack ==", Game.Play("wait 3"));
        Assert.Contains("Set Ships", Game.Play("click BattleHackStart\nclick Tile(Clone) 51"));
        Assert.Equal(new[] { "Ship", "Sea" }, new[] { 51, 100 + ships[0] }.Select(State));
        Game.Play(Clicks(50, Fleet.Skip(1).ToArray()));
        Assert.Contains("Your Turn", Game.Play(string.Concat(Cells("tile").Take(10).Select(n => Clicks(100, n) + "wait 4\n"))));
        Assert.DoesNotContain("Miss", Fleet.Select(n => State(n + 50)));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheComputerLaysItsWholeFleetEvenWhenAShipIsBoxedIn()
    {
        Game.Start();
        Random.InitState(13); // with this seed a computer ship is boxed in during the sixth game
        Game.AwaitStep("BattleHack");
        Game.Play("click BattleHackIcon");
        for (int game = 0; game < 10; game++)
        {
            Game.Play("click BattleHackStart\n" + Clicks(0, Fleet));
            Assert.Equal(20, Cells("ship").Length);
            Game.Play("key Escape\nframes 1");
        }
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TwoPairedPlayersShootBothWays()
    {
        Game.Start();
        var one = BattleHackContoller.instance;
        var two = Scenes.BattleHack().GetComponentInChildren<BattleHackContoller>();
        Task.instance.ChangeTask("BattleHack", true);
        Game.Play("click BattleHackMulti 2\nclick BattleHackWaiting\nclick BattleHackMulti 1");
        Assert.False(one.isMultiplayer);
        Assert.NotNull(Game.Find("BattleHackWaiting"));
        Game.Play("click BattleHackMulti 2");
        Assert.Null(Game.Find("BattleHackWaiting"));
        Assert.True(one.isMultiplayer && two.isMultiplayer);
        Assert.Equal(("Your Turn", "Enemy Turn"), (one.turnText.text, two.turnText.text));
        // TileControl forwards to the static instance: each side's tiles are clicked while it is that side.
        BattleHackContoller.instance = two;
        Game.Play(Clicks(200, Fleet));
        BattleHackContoller.instance = one;
        Game.Play(Clicks(0, Fleet) + Clicks(100, 44) + "frames 1");
        Assert.Equal(("Hit", "Hit", "Miss", "Sea"), (State(144), State(244), State(133), State(132)));
        Game.Play(Clicks(100, 100) + "frames 1");
        Assert.Equal(("Miss", "Enemy Turn", "Your Turn"), (State(200), one.turnText.text, two.turnText.text));

        BattleHackContoller.instance = two;
        Game.Play(Clicks(300, 1, 2, 3, 4));
        Assert.Equal(("Hit", "Hit", "Miss", "Your Turn"), (State(301), State(4), State(305), two.turnText.text));
        Game.Play(Clicks(300, 1));
        Assert.Equal(("Hit", "Your Turn"), (State(1), two.turnText.text));
        Game.Play("wait 21");
        Assert.Equal(("Your Turn", "Enemy Turn"), (one.turnText.text, two.turnText.text));
        BattleHackContoller.instance = one;
        Game.Play(Clicks(100, Fleet.Where(n => n != 44).ToArray()) + "frames 1");
        Assert.Equal(("You Win", "You Lose"), (one.turnText.text, two.turnText.text));
        Assert.Empty(Engine.Errors);
    }
}
