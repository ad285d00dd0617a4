/*
 * Exercises the garage scene: car selection with wrap-around scrolling, lock checks against
 * experience points, the view and settings switches, and the display gun. Each test starts a fresh
 * Game and reaches the garage either through ToGarage or back from a race. The tests drive it with
 * clicks on GarageButtons and read active objects, UI texts and images and the static GameData
 * values.
 */
using UnityEngine;
using Xunit;

public class GarageTests
{
    [Fact]
    public void ScrollingWrapsAndShowsEachCarsStatsAndLock()
    {
        using (Game game = new Game())
        {
            // Scrolling back from the first car wraps to Car3, the last. It shows a minigun, full
            // armour and a 1600-point lock.
            game.ToGarage().Do("click GarageButtons Click Play", "click GarageButtons ScrollCars -1");
            Assert.True(game.Active("Car3"));
            Assert.False(game.Active("Car0"));
            Assert.Equal("Minigun", game.Text("gunName"));
            Assert.Equal(1f, game.Get<UnityEngine.UI.Image>("armor").fillAmount);
            Assert.True(game.Active("carLock"));
            Assert.Equal("Need 1600 Experience Points", game.Text("carLockText"));
            // Scrolling forward from Car3 wraps to Car0, which is unlocked, so both lock objects
            // are hidden.
            game.Do("click GarageButtons ScrollCars 1");
            Assert.True(game.Active("Car0"));
            Assert.False(game.Find("carLock").activeSelf);
            Assert.False(game.Active("carLockText"));
        }
    }

    [Fact]
    public void StartRefusesALockedCarAndRacesAnUnlockedOne()
    {
        using (Game game = new Game())
        {
            // Starting on Car1, which is locked here, opens the Locked popup and keeps the saved
            // index at 0.
            game.ToGarage().Do("click GarageButtons Click Play", "click GarageButtons ScrollCars 1", "click GarageButtons Click Start");
            Assert.True(game.Active("PopUp"));
            Assert.Equal("Locked", game.Text("Title"));
            Assert.Equal(0, GameData.PlayerCarIndex);
            // Okay closes the popup. Back on Car0, Start shows an interstitial and sets armour to
            // 0. After 3.5 s City is loaded with the loading screen up.
            game.Do("click PopUp Okay", "click GarageButtons ScrollCars -1", "click GarageButtons Click Start");
            Assert.False(game.Active("PopUp"));
            Assert.Contains("interstitial shown and closed", game.Output.ToString());
            Assert.Equal(0f, PlayerCar.armor);
            game.Do("wait 3.5");
            Assert.Equal("City", Application.loadedLevelName);
            Assert.True(game.Active("Loading"));
        }
    }

    [Fact]
    public void ACarUnlockedByPointsBecomesTheSavedChoiceAndTheGarageWrapsAfterTheLast()
    {
        using (Game game = new Game())
        {
            game.ToRace();
            // 1600 points unlock Car3. The unlock window is dismissed before leaving through Menu.
            GameData.ExperiencePoints = 1600;
            game.Do("click carUnlocked SetActive false", "click GamePlayButtons Click CarUnlockedOk", "click GamePlayButtons Click Menu", "wait 4",
                "click GarageButtons Click Play", "click GarageButtons ScrollCars -1");
            // Choosing the now unlocked Car3 saves index 3.
            Assert.False(game.Find("carLock").activeSelf);
            Assert.Equal(3, GameData.PlayerCarIndex);
            // After a race with Car3, going back to the garage selects Car0 again with index 0.
            game.Do("click GarageButtons Click Start", "wait 8.5", "click RaceManager HideIntro", "wait 1.5", "click GamePlayButtons Click Garage", "wait 4");
            Assert.True(game.Active("carView") && game.Active("Car0"));
            Assert.Equal(0, GameData.PlayerCarIndex);
        }
    }

    [Fact]
    public void ViewsSwitchAndSettingsFlipTheirSavedValuesAndSprites()
    {
        using (Game game = new Game())
        {
            game.ToGarage().Do("click GarageButtons Click Play");
            Assert.False(game.Active("lavelsView"));
            // Settings replaces the car view. Sounds and Control each flip their saved value and
            // their button sprite.
            game.Do("click GarageButtons Click Settings");
            Assert.True(game.Active("settingsView") && !game.Active("carView"));
            Assert.Equal("soundsButtonOn", game.Get<UnityEngine.UI.Image>("soundsButton").sprite.name);
            game.Do("click GarageButtons Click Sounds", "click GarageButtons Click Control");
            Assert.Equal(0, GameData.Sounds);
            Assert.Equal(1, GameData.Control);
            Assert.Equal("soundsButtonOff", game.Get<UnityEngine.UI.Image>("soundsButton").sprite.name);
            Assert.Equal("controlButtonOff", game.Get<UnityEngine.UI.Image>("controlButton").sprite.name);
            // Going back twice reaches the levels view with the camera at forLevelsView. Play
            // returns to the cars with the camera at forCarView.
            game.Do("click GarageButtons Click BackFromSettings", "click GarageButtons Click BackFromCars", "wait 1");
            Assert.True(game.Active("lavelsView") && !game.Active("carView") && !game.Active("guns"));
            Assert.Equal(game.Find("forLevelsView").transform.position, Camera.main.transform.position);
            game.Do("click GarageButtons Click Play", "wait 1");
            Assert.True(game.Active("carView") && game.Active("guns"));
            Assert.Equal(game.Find("forCarView").transform.position, Camera.main.transform.position);
        }
    }

    [Fact]
    public void GunFiresPooledBulletsThatFlyReturnAndExplodeInTheCatcher()
    {
        using (Game game = new Game())
        {
            // The gun has fired nothing at 0.5 s. By 1 s, four or five bullets hang under
            // bulletPos, the first has reached z 8 to 11, and one Shot trigger is logged.
            Transform muzzle = game.ToGarage().Do("wait 0.5").Find("bulletPos").transform;
            Assert.Empty(muzzle.GetComponentsInChildren<Bullet>());
            game.Do("wait 0.5");
            Bullet first = game.Get<Bullet>("Bullet");
            Assert.InRange(muzzle.GetComponentsInChildren<Bullet>().Length, 4, 5);
            Assert.InRange(first.transform.position.z, 8, 11);
            Assert.Single(game.Output.ToString().Split('\n'), l => l.Contains("trigger Shot"));
            // A bullet entering the catcher is deactivated, and the explosion spawns at its
            // position.
            game.Do("send catcher OnTriggerEnter Bullet");
            Assert.False(first.gameObject.activeSelf);
            Assert.Equal(first.transform.position, game.Find("Explosion").transform.position);
            Bullet second = muzzle.GetComponentsInChildren<Bullet>()[0];
            // Follows a second bullet for up to 63 frames of 0.03 s, about 1.9 s. It counts as
            // back once it is inactive or its z starts falling.
            bool back = false;
            for (int frame = 0; frame < 63 && !back; frame++)
            {
                float z = second.transform.position.z;
                game.Do("wait 0.03");
                back = !second.gameObject.activeSelf || second.transform.position.z < z;
            }
            Assert.True(back, "a bullet goes back to the pool within 2 s");
            // The explosion is removed within the next second.
            Assert.Null(game.Do("wait 1").Find("Explosion"));
        }
    }
}
