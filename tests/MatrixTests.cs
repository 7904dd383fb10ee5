using System.Linq;
using UnityEngine;
using Xunit;

public class MatrixTests
{
    static GameObject[] Chars() => Engine.SceneObjects().Where(g => g.name == "Char(Clone)" && g.activeInHierarchy).ToArray();
    static Rigidbody2D Red() => Chars().Select(g => g.GetComponent<Rigidbody2D>()).First(r => r.GetComponent<TextMesh>().color == Color.red && r.velocity.y != 0);

    // Runs frames (a few seconds at most) until the moving red letter's y passes the check.
    static void Until(System.Func<float, bool> ok)
    {
        for (int i = 0; i < 300 && !ok(Red().transform.localPosition.y); i++) Engine.Frame();
    }

    static void TapWhen(System.Func<float, bool> ok) { Until(ok); Game.Play("tap"); }

    // Inside the line (-.05 to .06) by more than the one slowed physics step the tap's frame runs first.
    static bool OnLine(float y) => y < .04f && y > -.03f;
    static bool Far(float y) => y > .3f || y < -.3f;

    [Fact]
    public void StoppingEachRedLetterOnTheLineCompletesTheStepAndAMissStartsOver()
    {
        Game.Start();
        Game.AwaitStep("Matrix");
        StoreItem.BoughtItems.Add(7);
        Game.Play("click MatrixIcon\nclick MatrixStart\nframes 1");
        Assert.Equal(24, Chars().Length);
        Until(Far);
        float fast = Red().velocity.y;
        Until(y => y < .09f && y > -.09f);
        Assert.Equal(fast / 2, Red().velocity.y, 3);

        TapWhen(OnLine);
        Assert.Equal(19, Chars().Length);
        TapWhen(Far);
        Assert.Equal(24, Chars().Length);
        for (int i = 0; i < 4; i++) TapWhen(OnLine);
        Assert.True(Mission.CurrentActions == null || !Mission.CurrentActions.Contains("Matrix"));
        Assert.False(Task.inGame);
        Assert.Equal(24, Chars().Length);
        Assert.Empty(Engine.Errors);
    }
}
