/*
 * Covers the music player, cloud saves, language and the ending. Music moves to the next of three
 * tracks when a clip ends, and mute lasts a restart. A cloud save made from the info window is
 * offered on a fresh install, naming the newest save, and an auto save is skipped when the cloud
 * already holds as much progress. A Russian setting gives Russian text and font, and the ending
 * window is left with a key press that rewinds the camera.
 */
using System.IO;
using System.Linq;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SystemTests
{
    [Fact]
    public void TrackChangesAfterItsLengthAndMuteIsKeptAcrossARestart()
    {
        Game.Start();
        MusicController music = Game.Find("Music").GetComponent<MusicController>();
        AudioClip clip = music.source.clip;
        // Half a second before the clip's length it is still the same clip. One second later the
        // next entry of the three-track list has taken over; for example index 2 wraps to (2+1)%3
        // = 0.
        Engine.Seconds(clip.length - 0.5f);
        Assert.Same(clip, music.source.clip);
        Engine.Seconds(1);
        Assert.Same(music.musicList[(music.musicList.IndexOf(clip) + 1) % 3], music.source.clip);
        // Muting shows the current track name and records one step of an incremental achievement.
        Assert.Contains("[TrackName] " + music.source.clip.name, Game.Play("click Mute"));
        Assert.Equal(1, PlayGamesPlatform.Instance.AchievementSteps["ACHIEVEMENT_ID_PLACEHOLDER"]);
        Assert.False(music.source.isPlaying);

        Game.Start(Game.Folder);
        music = Game.Find("Music").GetComponent<MusicController>();
        Assert.True(music.MuteToggle.isOn);
        // After a restart the mute toggle is still on, and after 61 more seconds nothing is
        // playing.
        Game.Play("wait 61");
        Assert.False(music.source.isPlaying);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void CloudSaveLoadsBackOnAFreshFirstRunAndAnAutoSaveIsSkippedWhenTheCloudHoldsAsMuch()
    {
        Game.Start();
        Game.FinishChat();
        Mission.Next("NTable");
        Game.FinishChat();
        Assert.Contains("ach_first_steps", PlayGamesPlatform.Instance.UnlockedAchievements);
        // After a 2-second wait, Save Game shows the logged-in status and Success; 2 seconds later
        // the button returns to its default text.
        string shown = Game.Play("wait 2\nclick InfoIcon\nclick SaveGame");
        Assert.Contains("[GoogleLogInText] Logged in Google Play", shown);
        Assert.Contains("[SaveGameText] Success!", shown);
        Assert.Contains("[SaveGameText] Save game to cloud", Game.Play("wait 2"));

        // Builds a fresh install whose cloud folder holds copies of the cloud files just written.
        string fresh = Game.NewFolder(), cloud = Path.Combine(fresh, "cloud");
        Directory.CreateDirectory(cloud);
        foreach (string f in Directory.GetFiles(Path.Combine(Game.Folder, "cloud"))) File.Copy(f, Path.Combine(cloud, Path.GetFileName(f)));
        // Two more saves of the same progress, one older and one newer: the offer names the newest.
        foreach (var (name, year) in new[] { ("Earlier", 2020), ("Later", 2100) })
        {
            // Each extra save copies Save.bin and gets a meta file with a description and
            // last-modified date. Its year of 2100 makes Later the newest.
            File.Copy(Path.Combine(cloud, "Save.bin"), Path.Combine(cloud, name + ".bin"));
            File.WriteAllText(Path.Combine(cloud, name + ".meta"), "{\"Description\":\"Mission: " + name + "\",\"LastModified\":\"" + year + "-01-01T00:00:00\"}");
        }
        // Mining runs on this device's own coins, which the cloud's replace.
        Directory.CreateDirectory(Path.Combine(fresh, "save"));
        // The fresh folder's coin file has mining active and a balance of 228. Mining must be
        // active before loading, and after loading the balance is the cloud's 10.
        File.WriteAllText(Path.Combine(fresh, "save", "CoinData.dat"), "{\"balance\":228,\"boughtItems\":[8,13,12,14,18],\"miningActive\":true,\"enabledItems\":[12,14,18]}");
        Game.Start(fresh);
        // The load offer appears on the first frame and names the newest save.
        Assert.Contains("Load cloud save? Mission: Later", Game.Play("frames 1"));
        Assert.True(MiningController.Active);
        // LoadLast loads the cloud save. After 60 frames the main scene is up with the first
        // mission passed, no save panel, and Firewall offered next.
        Game.Play("click LoadLast\nframes 60");
        Assert.Equal(1, Engine.CurrentScene);
        Assert.True(Mission.MissionList[0].Passed);
        Assert.Equal(10, HackCoins.Balance);
        Assert.Null(Game.Find("SavePanel"));
        Assert.Contains("[MissionTitle] Firewall", Game.Play("click Missions"));

        // Save.meta is read before the next step so that its unchanged text later shows no cloud
        // save was written.
        string meta = File.ReadAllText(Path.Combine(cloud, "Save.meta"));
        Game.AwaitStep("NTable");
        Mission.Next("NTable");
        Game.FinishChat();
        // Once NTable is finished the cloud already holds as much progress, so the info window
        // reports Skipped.
        Assert.Contains("[SaveGameText] Skipped", Game.Play("click InfoIcon"));
        Assert.Equal(meta, File.ReadAllText(Path.Combine(cloud, "Save.meta")));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void RussianSettingGivesRussianChatAndButtons()
    {
        // With the Russian setting, 30 frames and a tap give a Russian chat greeting set in the
        // Russian font.
        Game.Start(language: "Russian");
        Text message = Game.Find("Message").GetComponent<Text>();
        Game.Play("frames 30\ntap");
        Assert.StartsWith("Привет, ", message.text);
        Assert.Same(LocalizationManager.RusFont, message.font);
        Game.FinishChat();
        Mission.Next("NTable");
        Game.FinishChat();
        Assert.Contains("[ConfirmText] Подтвердить", Game.Play("click Missions\nclick Mission(Clone)"));
        // The button text must also have a font assigned in this language.
        Assert.NotNull(Game.Find("ConfirmText").GetComponent<Text>().font);
    }

    [Fact]
    public void LastMissionOpensTheEndingAndAKeyGoesHomeWithTheCameraRewound()
    {
        Game.Start();
        Game.AwaitStep("BattleHack");
        Mission.Next("BattleHack");
        Mission.Next("F3Code");
        Game.FinishChat();
        // Keeps the camera's and the end backdrop's Animators to read their states after the
        // ending opens.
        Animator cam = Camera.main.GetComponent<Animator>(), back = Game.Find("EndBackdrop").GetComponent<Animator>();
        Assert.Contains("window: End", Game.Play("frames 1"));
        Assert.True(Mission.MissionList.Last().Passed);
        // In the ending, the camera plays EndBlur at x 140 and the backdrop plays Moving.
        Assert.Equal("EndBlur", cam.CurrentState);
        Assert.Equal("Moving", back.CurrentState);
        Assert.True(cam.transform.position == new Vector3(140, 0, -10));

        // Space returns Home, sets the camera to Idle back at x 0 and the backdrop to Still.
        Assert.Contains("window: Home", Game.Play("key Space"));
        Assert.Equal("Idle", cam.CurrentState);
        Assert.True(cam.transform.position == new Vector3(0, 0, -10));
        Assert.Equal("Still", back.CurrentState);
        Assert.Empty(Engine.Errors);
    }
}
