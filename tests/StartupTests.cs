/*
 * Checks start-up and the shared services: the splash scene and saved settings, the promo feeds
 * and banners, the back-button exit window, the ad manager and per-level loss and restart counts.
 * The helpers build feeds on disk. Slot writes a placeholder image and returns one slot's JSON.
 * Feed wraps the slots into a file and returns its file URL, which Game takes as the main or
 * back-screen feed. Tests that check persistence pass one prefs file to two Game instances in
 * turn.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartupTests
{
    static string Folder()
    {
        // A random name under the temp path gives each call its own folder.
        string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Directory.CreateDirectory(dir);
        return dir;
    }

    static string Slot(string id, string app, string dir)
    {
        // The image file holds placeholder text, since only its name is checked.
        File.WriteAllText(Path.Combine(dir, app + ".png"), "png");
        return "{\"slotid\":\"" + id + "\",\"adurl\":\"https://play.google.com/store/apps/details?id=" + app + "\",\"imgurl\":\"file://" + dir + "/" + app + ".png\"}";
    }

    static string Feed(string dir, string name, params string[] slots)
    {
        // A feed is a JSON object holding a slots array.
        File.WriteAllText(Path.Combine(dir, name), "{\"slots\":[" + string.Join(",", slots) + "]}");
        return "file://" + dir + "/" + name;
    }

    [Fact]
    public void SplashLoadsSavedSettingsThenHandsOverToTheGarage()
    {
        string prefs = Path.Combine(Folder(), "prefs");
        // Prefs lines are key, tab, value; this line presets sounds off.
        File.WriteAllText(prefs, GameData.SOUNDS + "\t0\n");
        using (Game game = new Game(prefs: prefs))
        {
            // At 2.9 s the splash is still up, with sounds off and the screen set never to sleep.
            // By 3.1 s the garage has loaded.
            game.Do("wait 2.9");
            Assert.Equal(0, GameData.Sounds);
            Assert.Equal(-1, Screen.sleepTimeout);
            Assert.Equal("Start", Application.loadedLevelName);
            Assert.True(game.Active("Loading"));
            game.Do("wait 0.2");
            Assert.Equal("Garage", Application.loadedLevelName);
            Assert.False(game.Active("Loading"));
        }
    }

    [Fact]
    public void PromoFeedsFillTheBannersAndAClickOpensTheAd()
    {
        string dir = Folder();
        // Main slots are 21, 11 and 12 (the game's own app), and back slots are 1 and 2. The
        // banners end up showing slot 11's one.png and slot 2's four.png.
        string main = Feed(dir, "main.json", Slot("21", "two", dir), Slot("11", "one", dir), Slot("12", "com.example.policecar", dir));
        string back = Feed(dir, "back.json", Slot("1", "three", dir), Slot("2", "four", dir));
        using (Game game = new Game(main, back))
        {
            game.ToGarage().Do("key Escape", "wait 0.1");
            Assert.EndsWith("one.png", game.Get<UnityEngine.UI.RawImage>("IASBanner").texture.name);
            Assert.EndsWith("four.png", game.Get<UnityEngine.UI.RawImage>("IASBanner2").texture.name);
            // Clicking the banner logs the click and opens the ad's link.
            game.Do("click IASBanner MouseDown");
            Assert.Contains("IAS Clicks / Screen: 0, URL: one", game.Output.ToString());
            Assert.Contains("Application.OpenURL https://play.google.com/store/apps/details?id=one", game.Output.ToString());
        }
    }

    [Fact]
    public void MainSlotsAreGroupedByFirstDigitUntilAGroupIsMissingAndOwnAppIsSkipped()
    {
        string dir = Folder();
        // Main slots are grouped by the first digit of their id. Group 1 keeps 13 and 11 in feed
        // order and drops the own-app 12. Group 2 holds 21. Slot 41 is lost because group 3 is
        // missing.
        string main = Feed(dir, "main.json", Slot("41", "four", dir), Slot("21", "two", dir), Slot("13", "oneB", dir),
            Slot("11", "oneA", dir), Slot("12", "com.example.policecar", dir));
        // The own-app back slot is dropped too, leaving only b.
        string back = Feed(dir, "back.json", Slot("1", "com.example.policecar", dir), Slot("2", "b", dir));
        using (Game game = new Game(main, back))
        {
            game.Do("wait 1");
            GameManager manager = Singleton<GameManager>.Instance;
            Assert.Equal(new[] { 2, 1 }, manager.MainAds.Select(g => g.Count));
            Assert.Equal(new[] { "oneB", "oneA" }, manager.MainAds[0].Select(a => a.AdUrl.Split('=')[1]));
            Assert.Single(manager.BackscreenAds);
            string url = null;
            Assert.EndsWith("b.png", manager.GetAdTexture(true, 1, ref url).name);
            // Thirty random picks from group 0 return both of its links.
            var picks = Enumerable.Range(0, 30).Select(i => { manager.GetAdTexture(false, 0, ref url); return url; }).Distinct();
            Assert.Equal(2, picks.Count());
        }
    }

    [Fact]
    public void FailedOrEmptyFeedsLeaveTheListsEmptyAndNotReady()
    {
        string dir = Folder();
        // An empty back-screen feed leaves both lists empty and not ready, and it leaves the
        // banner disabled.
        File.WriteAllText(Path.Combine(dir, "empty.json"), "");
        using (Game game = new Game(backscreen: "file://" + dir + "/empty.json"))
        {
            game.ToGarage();
            GameManager manager = Singleton<GameManager>.Instance;
            Assert.False(manager.MainAdsReady || manager.BackscreenAdsReady);
            Assert.Empty(manager.MainAds);
            Assert.Empty(manager.BackscreenAds);
            Assert.False(game.Get<UnityEngine.UI.RawImage>("IASBanner").enabled);
        }
    }

    [Fact]
    public void BackButtonPausesBehindTheExitWindowWhoseButtonsAct()
    {
        using (Game game = new Game())
        {
            // Escape freezes time, mutes the listener and hides banner 1. No closes the window and
            // restores both.
            game.ToGarage().Do("key Escape");
            Assert.Equal(0, Time.timeScale);
            Assert.Equal(0, AudioListener.volume);
            Assert.Contains("banner 1 hidden", game.Output.ToString());
            game.Do("click PreCloseWindow ButtonClick No", "wait 0.1");
            Assert.Null(game.Find("PreCloseWindow"));
            Assert.Equal(1, Time.timeScale);
            Assert.Equal(1, AudioListener.volume);
            // Rate opens the store link without muting, and Yes quits.
            game.Do("key Escape", "click PreCloseWindow ButtonClick Rate");
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.policecar", game.Output.ToString());
            Assert.Equal(1, AudioListener.volume);
            game.Do("wait 0.1", "key Escape", "click PreCloseWindow ButtonClick Yes");
            Assert.True(Host.quit);
        }
    }

    [Fact]
    public void NoAndRateKeepTimeFrozenWhenTheGameWasPaused()
    {
        using (Game game = new Game())
        {
            // When the game was already paused, No and Rate leave time at 0.
            game.ToRace().Do("click GamePlayButtons Click Pause", "key Escape", "click PreCloseWindow ButtonClick No", "wait 0.1");
            Assert.Equal(0, Time.timeScale);
            game.Do("key Escape", "click PreCloseWindow ButtonClick Rate");
            Assert.Equal(0, Time.timeScale);
        }
    }

    [Fact]
    public void SettingsAreSavedAndReadBackOnTheNextStart()
    {
        string prefs = Path.Combine(Folder(), "prefs");
        using (Game game = new Game(prefs: prefs))
        {
            // A new prefs file gives sounds on, control 0 and a first run.
            game.Do("wait 0.1");
            Assert.Equal(1, GameData.Sounds);
            Assert.Equal(0, GameData.Control);
            Assert.True(GameData.FirstTime);
            // Sound off and 70 points are saved. The second run also reads back control 1 and the
            // tutorial flags set during the first race.
            game.ToRace().Do("click GamePlayButtons Click Sound");
            GameData.ExperiencePoints = 70;
        }
        using (Game game = new Game(prefs: prefs))
        {
            game.Do("wait 0.1");
            Assert.Equal(0, GameData.Sounds);
            Assert.Equal(1, GameData.Control);
            Assert.False(GameData.FirstTime);
            Assert.True(GameData.TouchTutorialShown);
            Assert.False(GameData.TiltTutorialShown);
            Assert.True(GameData.FirstLevelIntroShown);
            Assert.Equal(70, GameData.ExperiencePoints);
        }
    }

    [Fact]
    public void AdsAreCreatedShownHiddenAndDestroyedThroughThePlugIn()
    {
        using (Game game = new Game())
        {
            game.Do("wait 0.1");
            AdMob_Manager ads = Singleton<AdMob_Manager>.Instance;
            // The first ShowBanner(true) logs no show. Over the whole sequence, banner 1 is shown
            // exactly twice.
            ads.ShowBanner(true);
            Assert.DoesNotContain("banner 1 shown", game.Output.ToString());
            ads.ShowBanner(false);
            ads.ShowBanner(true);
            ads.HideBanner();
            ads.ShowInterstitial();
            ads.DestroyBanner();
            // With no banner, nothing is shown; banner 2 is replaced by banner 3 before it loads.
            ads.ShowBanner(false);
            ads.LoadLargeBanner();
            ads.LoadLargeBanner();
            game.Do("wait 0.1");
            string output = game.Output.ToString();
            // Banner 1 is requested as a medium rectangle and placed at 426,415, and banner 3
            // lands on the same spot.
            Assert.Contains("banner 3 placed at 426,415", output);
            Assert.Contains("banner 1 MEDIUM_RECTANGLE requested", output);
            Assert.Contains("banner 1 placed at 426,415", output);
            // Splitting on the text gives one more piece than there are matches, hence the minus
            // one.
            Assert.Equal(2, output.Split("banner 1 shown").Length - 1);
            Assert.Contains("banner 1 hidden", output);
            Assert.Contains("interstitial shown and closed", output);
            Assert.Contains("banner 1 destroyed", output);
        }
    }

    [Fact]
    public void MediumRectangleLargerThanItsSpaceIsClampedToTheEdge()
    {
        using (Game game = new Game())
        {
            // On a 400 by 200 screen the medium rectangle does not fit, so it is clamped to 0,0.
            Host.ScreenSize(400, 200);
            game.Do("wait 0.1");
            Assert.Contains("banner 1 placed at 0,0", game.Output.ToString());
        }
    }

    [Fact]
    public void LossesAndRestartsAreCountedPerLevelAcrossLoads()
    {
        string prefs = Path.Combine(Folder(), "prefs");
        using (Game game = new Game(prefs: prefs))
        {
            GameObject robber = DrivingTests.Chase(game.ToRace());
            // Moving the robber to z 300 loses the chase. Restart, a wait and hiding the intro
            // begin a new attempt.
            game.Do("move " + robber.name + " 0 0 300", "wait 0.1", "click GamePlayButtons Click Restart", "wait 7", "click RaceManager HideIntro", "wait 1.5");
            robber = DrivingTests.Chase(game);
            game.Do("move " + robber.name + " 0 0 300", "wait 0.1", "click GamePlayButtons Click Restart");
            // Two losses and two restarts are logged for level 1.
            Assert.Contains("Level 1, Lost 2 Times", game.Output.ToString());
            Assert.Contains("Level 1, Restarted 2 Times", game.Output.ToString());
        }
        using (Game game = new Game(prefs: prefs))
        {
            // The counts persist through prefs, so the next restart is the third. At level index
            // 20, no count for level 21 is logged.
            game.ToCity().Do("click GamePlayButtons Click Restart");
            Assert.Contains("Level 1, Restarted 3 Times", game.Output.ToString());
            Singleton<GameManager>.Instance.currentLevelIndex = 20;
            game.Do("wait 4", "click GamePlayButtons Click Restart");
            Assert.DoesNotContain("Level 21", game.Output.ToString());
        }
    }
}
