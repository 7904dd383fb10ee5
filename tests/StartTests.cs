/*
 * Checks how a game starts. The loading scene fills its bar and hands over to the main scene with
 * the first mission current, and the first chat types out gradually. Finishing the first mission
 * clears the current mission and lasts a restart, and a dropped desktop icon keeps its drop
 * position.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void LoadingScreenFillsThenFirstMissionChatTypesAndRestartResumes()
    {
        Game.Start(scene: 0);
        Assert.Equal(0, Engine.CurrentScene);
        Engine.Frames(10);
        float early = Game.Find("LoadingBar").GetComponent<UnityEngine.UI.Image>().fillAmount;
        // After 10 frames the bar must be only partly full, which shows it fills over time rather
        // than at once.
        Assert.InRange(early, 0.1f, 0.89f);
        Engine.Frames(40);
        Assert.Equal(1, Engine.CurrentScene);
        Assert.Same(Mission.MissionList[0], Mission.Current);

        Engine.Frames(30);
        string partial = Game.Find("Message").GetComponent<UnityEngine.UI.Text>().text;
        Assert.StartsWith("Hi ", partial);
        Engine.Frames(6);
        string more = Game.Find("Message").GetComponent<UnityEngine.UI.Text>().text;
        // Six more frames may only extend the shown text, which is how the letter-by-letter typing
        // is detected.
        Assert.True(more.Length > partial.Length && more.StartsWith(partial));
        Assert.Contains("I hear you can crack anything.", Game.Play("tap"));
        // No local save file exists yet while the opening chat is running.
        Assert.True(File.Exists(Path.Combine(Game.Folder, "save", "SaveData.dat")) == false);

        Game.FinishChat();
        Assert.Contains("NTable", Mission.AvailableTasks);
        Mission.Next("NTable");
        Game.FinishChat();
        Assert.Null(Mission.Current);
        // A restart from the same folder must keep mission 0 passed, leave no mission current and
        // keep NTable available.
        Game.Start(Game.Folder);
        Assert.Null(Mission.Current);
        Assert.True(Mission.MissionList[0].Passed);
        Assert.Contains("NTable", Mission.AvailableTasks);
    }

    [Fact]
    public void AnIconDroppedOnTheDesktopStaysWhereItWasDropped()
    {
        Game.Start();
        Game.Play("drop InfoIcon 300 200");
        // The drop coordinates become the icon's world position, with z at 0.
        Assert.Equal(new Vector3(300, 200, 0), Game.Find("InfoIcon").transform.position);
    }
}
