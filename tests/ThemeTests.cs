/*
 * Buys theme item 9 and picks the second theme in the info window. Images in the default colour
 * take the night colour, while tinted images and the plain theme entry keep theirs. The desktop
 * sprite switches and an achievement unlocks. The choice lasts a restart, and an unknown saved id
 * falls back to theme 8.
 */
using System.IO;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ThemeTests
{
    [Fact]
    public void APickedThemeRecoloursDefaultImagesNotTintedOnesAndLastsARestart()
    {
        Game.Start();
        HackCoins.Add(100);
        Game.Play("click StoreIcon\nclick Item9");
        Image video = Game.Find("WatchVideo").GetComponent<Image>();
        Game.Play("click InfoIcon");
        // plain is the first theme entry, whose white image must stay unchanged.
        Image window = Game.Find("InfoWindow").GetComponent<Image>(), plain = Game.Find("Theme(Clone)").GetComponent<Image>();
        Game.Play("click Theme(Clone) 2");
        // Parses the hex colour the window is expected to take under the night theme.
        ColorUtility.TryParseHtmlString("#3A4A6B", out Color night);
        Assert.Equal(night, window.color);
        // The tinted video button keeps its green.
        Assert.Equal(Color.green, video.color);
        Assert.Equal(Color.white, plain.color);
        Assert.Equal("DesktopNight", Game.Find("Desktop").GetComponent<SpriteRenderer>().sprite.name);
        Assert.Contains("YOUR_ACHIEVEMENT_ID", PlayGamesPlatform.Instance.UnlockedAchievements);
        Assert.Empty(Engine.Errors);

        Game.Start(Game.Folder);
        Game.Play("click InfoIcon");
        Assert.Equal(night, Game.Find("InfoWindow").GetComponent<Image>().color);
        Assert.Equal(9, InfoPanelCtrl.Theme.ActiveTheme);

        string file = Path.Combine(Game.Folder, "save", "CoinData.dat");
        // Rewrites the saved theme id from 9 to 99; after the restart the active theme must fall
        // back to 8.
        File.WriteAllText(file, File.ReadAllText(file).Replace("\"activeTheme\":9", "\"activeTheme\":99"));
        Game.Start(Game.Folder);
        Assert.Equal(8, InfoPanelCtrl.Theme.ActiveTheme);
    }
}
