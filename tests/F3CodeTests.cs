/*
 * Taps type the listing F3Code0 into the text, and the compile button appears only once it is
 * complete. The step is completed between 2.5 and 3 s after the click, which empties the text and
 * hides the button. With item 3 bought, a tap types five characters.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class F3CodeTests
{
    [Fact]
    public void TypingTheListingThroughAndCompilingCompletesTheStepAndTheUpgradeTypesMore()
    {
        Game.Start();
        Game.AwaitStep("F3Code");
        Game.Play("click F3CodeIcon\nclick F3CodeStart\ntap");
        Text txt = Game.Find("F3CodeText").GetComponent<Text>();
        string code = Resources.Load<TextAsset>("F3Code0").text;
        Assert.Equal(code.Substring(0, 3), txt.text);
        Assert.Null(Game.Find("F3CodeCompile"));
        // The first tap typed 3 characters. Length / 3 more taps reach the end even when the
        // length is not a multiple of 3: for 10 characters, 1 + 3 taps.
        Game.Play(string.Concat(Enumerable.Repeat("tap\n", code.Length / 3)));
        Assert.Equal(code, txt.text);
        GameObject compile = Game.Find("F3CodeCompile");
        Assert.Contains("Compiling...", Game.Play("click F3CodeCompile\nwait 2.5"));
        Assert.Contains("F3Code", Mission.CurrentActions);
        Game.Play("wait 0.5");
        Assert.DoesNotContain("F3Code", Mission.CurrentActions);
        Assert.Equal("", txt.text);
        Assert.False(compile.activeSelf);
        Assert.Equal("COMPILE", compile.GetComponentInChildren<Text>().text);

        StoreItem.BoughtItems.Add(3);
        Game.Play("click F3CodeIcon\nclick F3CodeStart\ntap");
        Assert.Equal(5, txt.text.Length);
        Assert.Empty(Engine.Errors);
    }
}
