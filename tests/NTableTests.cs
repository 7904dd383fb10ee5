/*
 * Plays the numbered-tile table. Clicking the tiles in order from 1 to 9 clears the NTable step,
 * while a wrong tile deals fresh tiles and keeps the step open.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NTableTests
{
    [Fact]
    public void TilesInOrderCompleteTheStepAndAWrongTileDealsAgain()
    {
        Game.Start();
        Game.FinishChat();
        Game.Play("click NTableIcon\nclick NTableStart\nclick NTile1");
        Assert.Equal(9, Engine.SceneObjects().Count(g => g.name.StartsWith("NTile") && g.activeInHierarchy));
        GameObject one = Game.Find("NTile1");
        Assert.Equal(Color.green, one.GetComponent<TextMesh>().color);

        Game.Play("click NTile3");
        // A destroyed Unity object compares equal to null, so this shows the wrong click replaced
        // the tiles rather than recolouring the old ones.
        Assert.True(one == null);
        Assert.Equal(Color.white, Game.Find("NTile1").GetComponent<TextMesh>().color);
        Assert.Contains("NTable", Mission.CurrentActions);

        // Builds nine newline-joined commands, clicking NTile1 through NTile9 in order.
        Game.Play(string.Join("\n", Enumerable.Range(1, 9).Select(i => "click NTile" + i)));
        // CurrentActions may be null once the mission has no step left, hence the null-safe check.
        Assert.False(Mission.CurrentActions?.Contains("NTable") ?? false);
        Assert.NotNull(Game.Find("NTile1"));
        Assert.Empty(Engine.Errors);
    }
}
