/*
 * Follows missions through their chats and task steps. Finishing the first mission pays coins,
 * unlocks an achievement, shows an interstitial and writes local and cloud saves. A task in an
 * actions group uses its own parameters, and the missions window offers Confirm, Replay or
 * Unavailable. A ChangeTask step completes when the named task is opened, free play pays a bonus,
 * and a cancelled mission resumes at the step where it stopped.
 */
using System.IO;
using GoogleMobileAds.Api;
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class StoryTests
{
    /// <summary>
    /// Plays the first mission fully: its opening chat, the NTable task and the closing chat.
    /// </summary>
    static void PlayFirstMission()
    {
        Game.FinishChat();
        Mission.Next("NTable");
        Game.FinishChat();
    }

    [Fact]
    public void ChatActionTaskAndEndPayUnlockAndSave()
    {
        Game.Start();
        Game.FinishChat();
        string screen = Game.Play("frames 1");
        // After the opening chat, NTable is shown as the current action and the missions list is
        // not shown yet.
        Assert.Contains("[CurrentText] Current:\n[ActionText] NTable", screen);
        Assert.DoesNotContain("[MissionsText]", screen);
        Mission.Next("NTable");
        // Forty frames after the task, the closing chat has started typing a message beginning
        // with Not.
        Assert.Contains("[Message] Not", Game.Play("frames 40"));
        Game.FinishChat();
        Assert.Null(Mission.Current);
        Assert.Equal(10, HackCoins.Balance);
        Assert.Contains("ach_first_steps", PlayGamesPlatform.Instance.UnlockedAchievements);
        Assert.Equal(1, InterstitialAd.ShownCount);
        // The local save holds mission 1 as available and mission 0 as passed.
        Assert.Contains("\"availableMissionIDS\":[1],\"passedMissionsIDS\":[0]", File.ReadAllText(Path.Combine(Game.Folder, "save", "SaveData.dat")));
        // At least one file must have been written anywhere under the cloud folder.
        Assert.NotEmpty(Directory.GetFiles(Path.Combine(Game.Folder, "cloud"), "*", SearchOption.AllDirectories));
        Assert.Contains("[MissionsText]", Game.Play("frames 1"));

        // Starts the fourth mission directly; two taps and 70 frames bring up a chat that shows
        // the map text.
        Mission.MissionList[3].StartMission();
        Assert.Contains("[MapText] [Map]", Game.Play("tap\ntap\nframes 70"));
        Game.FinishChat();
        // Finishing that chat removes the Map object and leaves a step with two current actions.
        Assert.Null(Game.Find("Map"));
        Assert.Equal(2, Mission.CurrentActions.Count);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ATaskOfAnActionsGroupReadsItsOwnParametersAfterAnotherIsDone()
    {
        Game.Start();
        Game.AwaitStep("Followeb");
        // Finishing Maze leaves Followeb as the only action of the group. The Followeb game then
        // must use its own length 2 and scroll speed -1.5.
        Game.Play("click MazeIcon\nclick MazeStart\ntap\nframes 3\nhit Player Finish");
        Assert.Equal(new[] { "Followeb" }, Mission.CurrentActions);
        Assert.Contains("[CurrentText] Current:\n[ActionText] Followeb", Game.Play("frames 1"));
        Game.Play("click FollowebIcon\nclick FollowebStart\nframes 2");
        Assert.Equal(2, PlayerControllerZedris.length);
        Assert.Equal(-1.5f, PlayerControllerZedris.scrollSpeed);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MissionsWindowOffersConfirmReplayOrUnavailable()
    {
        Game.Start();
        PlayFirstMission();
        // Opens the missions window, picks a list tab and the first mission entry in it, and
        // returns the screen text.
        string Pick(string list) => Game.Play("click Missions\nclick " + list + "\nclick Mission(Clone)");
        // Right after it is passed, the first mission shows Unavailable; after a restart the same
        // entry offers Replay.
        Assert.Contains("[ConfirmText] Unavailable", Pick("Passed"));
        Game.Start(Game.Folder);
        Assert.Contains("[ConfirmText] Replay", Pick("Passed"));
        string screen = Pick("Available");
        Assert.Contains("[MissionName] Firewall", screen);
        Assert.Contains("[ConfirmText] Confirm", screen);
        // Confirming the replay goes to the Home window, and while it runs the available mission
        // shows Unavailable.
        Assert.Contains("window: Home", Game.Play("click Passed\nclick Mission(Clone)\nclick Confirm"));
        Assert.Contains("[ConfirmText] Unavailable", Pick("Available"));
        PlayFirstMission();
        // The replay adds 2 coins to the 10 from the first run.
        Assert.Equal(12, HackCoins.Balance);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void OpeningTheNamedTaskCompletesChangeTaskStepAndFreePlayPaysBonus()
    {
        Game.Start();
        PlayFirstMission();
        // Marks the first four missions passed so the run can advance to the ChangeTask step.
        Mission.PassedMissions = Mission.MissionList.GetRange(0, 4);
        Game.AwaitStep("ChangeTask");
        // Home shows the instruction Open Matrix, with Matrix listed as the next action.
        Assert.Contains("[ActionText] Open Matrix\n[NextText] Next:\n[ActionText] Matrix\n", Game.Play("click Home"));
        Assert.Contains("ChangeTask", Mission.CurrentActions);
        Game.Play("click MatrixIcon");
        // Opening the Matrix icon alone completes ChangeTask and leaves Matrix as the only action.
        Assert.Equal(new[] { "Matrix" }, Mission.CurrentActions);
        Mission.Next("Matrix");
        Game.FinishChat();
        // Finishing the Matrix step and its chat brings the balance to 60; a further Matrix finish
        // with no mission running adds 8, to 68.
        Assert.Equal(60, HackCoins.Balance);
        Mission.Next("Matrix");
        Assert.Equal(68, HackCoins.Balance);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CancelPutsMissionBackAndItResumesAtItsStep()
    {
        Game.Start();
        PlayFirstMission();
        // Picks and confirms the first available mission; after its chat the step is Arcrack.
        Game.Play("click Missions\nclick Mission(Clone)\nclick Confirm");
        Game.FinishChat();
        Assert.Equal(new[] { "Arcrack" }, Mission.CurrentActions);
        // Cancel clears the current mission and removes the action text, and the mission appears
        // in the list again.
        string screen = Game.Play("click Cancel");
        Assert.Null(Mission.Current);
        Assert.DoesNotContain("[ActionText]", screen);
        Assert.Contains("[MissionTitle] Firewall", Game.Play("click Missions"));
        Game.Play("click Mission(Clone)\nclick Confirm");
        // Confirming again resumes directly at Arcrack without replaying the chat before it.
        Assert.Equal(new[] { "Arcrack" }, Mission.CurrentActions);
        Mission.Next("Arcrack");
        // After 150 frames the closing chat has shown its line, and Cancel at that point still
        // leaves the mission current.
        Assert.Contains("Good work, Neo.", Game.Play("frames 150\nclick Cancel"));
        Assert.NotNull(Mission.Current);
        Game.FinishChat();
        // Completing it brings the balance to 30 and leaves Data leak as the only available
        // mission.
        Assert.Equal(30, HackCoins.Balance);
        Assert.Equal("Data leak", Assert.Single(Mission.AvailableMissions).Name);
        Assert.Empty(Engine.Errors);
    }
}
