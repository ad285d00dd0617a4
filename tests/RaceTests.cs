/*
 * Walks through the race start-up and in-race controls: loading, control choice, intro, tutorials,
 * countdown, scoring by time, pause, result windows and scene changes. Tests move through the flow
 * with timed waits and RaceManager and GamePlayButtons calls. They check camera anchors, active
 * windows, Time.timeScale and GameData. Two tests share a prefs file across two Game instances to
 * check what later runs skip.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class RaceTests
{
    [Fact]
    public void RaceStartsThroughControlChoiceIntroTutorialAndCountdown()
    {
        using (Game game = new Game())
        {
            // After Start the camera sits at forLoading at 4 s and at forIntro 1.5 s later. The
            // control choice is up and loading is hidden.
            game.ToGarage().Do("click GarageButtons Click Play", "click GarageButtons Click Start", "wait 4");
            Assert.Equal(game.Find("forLoading").transform.position, Camera.main.transform.position);
            game.Do("wait 1.5");
            Assert.Equal(game.Find("forIntro").transform.position, Camera.main.transform.position);
            Assert.True(game.Active("selectControl"));
            Assert.False(game.Active("Loading"));
            // Picking control 0 starts the intro, whose text types out: shorter than introMessage
            // after 0.1 s, complete 3 s later.
            game.Do("click RaceManager SelectControl 0", "click selectControl SetActive false", "wait 0.1");
            string message = Singleton<GameManager>.Instance.introMessage;
            Assert.True(game.Text("introText").Length < message.Length);
            Assert.Contains("Audio: intro plays", game.Output.ToString());
            game.Do("wait 3");
            Assert.Equal(message, game.Text("introText"));
            // Hiding the intro on a first run shows the tilt tutorial.
            game.Do("click RaceManager HideIntro");
            Assert.True(game.Active("tiltTutorial"));
            // StartTheGame begins a countdown at 3. After 1.5 s the first-level intro is up, and
            // the car stays kinematic until SetFirstLevelStart.
            game.Do("click GamePlayButtons Click TiltTutorial", "click tiltTutorial SetActive false", "click RaceManager StartTheGame", "wait 0.1");
            PlayerCar car = game.Get<PlayerCar>("PlayerCar");
            Assert.Equal("3", game.Text("timerText"));
            Assert.Equal(game.Find("PlayerCar"), PlayerCar.Instance.gameObject);
            game.Do("wait 1.5");
            Assert.True(game.Active("firstLevelIntroText"));
            Assert.True(car.rigidbody.isKinematic);
            game.Do("click RaceManager SetFirstLevelStart", "wait 0.1");
            Assert.False(car.rigidbody.isKinematic);
            Assert.True(RaceManager.Instance.gameStarted);
            Assert.Equal(0, car.transform.position.y);
            // Thirty seconds of racing earn 10 points, shown in the experiencePoints text.
            game.Do("wait 30");
            Assert.Equal(10, GameData.ExperiencePoints);
            Assert.Equal("10", game.Text("experiencePoints"));
        }
    }

    [Fact]
    public void LaterRunsSkipTheControlChoiceAndTheDismissedFirstLevelIntro()
    {
        // The temp prefs file carries the first run's saved state into the second Game.
        string prefs = Path.GetTempFileName();
        using (Game game = new Game(prefs: prefs)) game.ToRace();
        using (Game game = new Game(prefs: prefs))
        {
            // The second run skips selectControl, the touch tutorial and the first-level intro.
            // The race starts 1.5 s after the intro is hidden.
            game.ToCity();
            Assert.False(game.Active("selectControl"));
            Assert.True(game.Active("intro"));
            game.Do("wait 3", "click RaceManager HideIntro", "wait 1.5");
            Assert.False(game.Active("touchTutorial"));
            Assert.False(game.Active("firstLevelIntroText"));
            Assert.True(RaceManager.Instance.gameStarted);
        }
    }

    [Fact]
    public void StartTheGameAgainOnlyUnpausesAndPointsStopWhilePaused()
    {
        using (Game game = new Game())
        {
            game.ToRace().Do("click GamePlayButtons Click Pause");
            PlayerCar car = PlayerCar.Instance;
            // Calling StartTheGame while paused only sets the time scale back to 1 and keeps the
            // same PlayerCar.
            game.Do("click RaceManager StartTheGame", "wait 0.1");
            Assert.Equal(1, Time.timeScale);
            Assert.Same(car, PlayerCar.Instance);
            // Points come from running time. 29.5 s of play plus 2 s paused give nothing yet; 0.5
            // s after resuming, the 30 s total pays 10.
            game.Do("wait 29.5", "click GamePlayButtons Click Pause", "wait 2");
            Assert.Equal(0, GameData.ExperiencePoints);
            game.Do("click GamePlayButtons Click Resume", "wait 0.5");
            Assert.Equal(10, GameData.ExperiencePoints);
        }
    }

    [Fact]
    public void InRaceButtonsPauseSwitchCameraRateAndLeave()
    {
        using (Game game = new Game())
        {
            game.ToRace().Do("click GamePlayButtons Click Pause");
            // Pause hides gameUi, shows pauseWindow and stops time.
            Assert.True(game.Active("pauseWindow") && !game.Active("gameUi"));
            Assert.Equal(0, Time.timeScale);
            // Camera toggles between the inside view, parented to the car at insideCamera, and the
            // unparented chase view about 8 behind.
            game.Do("click GamePlayButtons Click Resume", "click GamePlayButtons Click Camera", "wait 0.1");
            Transform camera = Camera.main.transform;
            Assert.Same(PlayerCar.Instance.transform, camera.parent);
            Assert.Equal(PlayerCar.Instance.insideCamera.position, camera.position);
            game.Do("click GamePlayButtons Click Camera", "wait 0.1");
            Assert.Null(camera.parent);
            Assert.Equal(-8, camera.position.z, 1);
            game.Do("click GamePlayButtons Click Rate");
            Assert.Contains("OpenURL https://play.google.com/store/apps/details?id=com.example.policecar", game.Output.ToString());
            // Restart reloads City with the race not started, and the control choice is not
            // offered again.
            game.Do("click GamePlayButtons Click Restart", "wait 4");
            Assert.Equal("City", Application.loadedLevelName);
            Assert.False(RaceManager.Instance.gameStarted);
            game.Do("wait 3");
            Assert.False(game.Active("selectControl"));
            game.Do("click RaceManager HideIntro", "wait 1.5", "click GamePlayButtons Click Play Again", "wait 4");
            Assert.Equal("City", Application.loadedLevelName);
            // Going to the garage from the race shows Car1 with the level index at 1 and no
            // loading screen.
            game.Do("wait 3", "click RaceManager HideIntro", "wait 1.5", "click GamePlayButtons Click Garage", "wait 4");
            Assert.Equal("Garage", Application.loadedLevelName);
            Assert.True(game.Active("carView") && game.Active("Car1"));
            Assert.Equal(1, Singleton<GameManager>.Instance.currentLevelIndex);
            Assert.False(game.Active("Loading"));
        }
    }

    [Fact]
    public void PauseIsIgnoredBeforeTheRaceAndResumeWaitsBehindAFirstTutorial()
    {
        using (Game game = new Game())
        {
            // Pause before the race has no effect.
            game.ToCity().Do("click GamePlayButtons Click Pause");
            Assert.False(game.Active("pauseWindow"));
            // Resume while the tilt tutorial has not been acknowledged brings it back and leaves
            // time at 0. Acknowledging it and calling StartTheGame sets time to 1.
            game.Do("click RaceManager SelectControl 0", "wait 3", "click RaceManager HideIntro", "click tiltTutorial SetActive false",
                "click RaceManager StartTheGame", "wait 1.5", "click RaceManager SetFirstLevelStart", "wait 0.1",
                "click GamePlayButtons Click Pause", "click GamePlayButtons Click Resume");
            Assert.True(game.Active("tiltTutorial"));
            Assert.Equal(0, Time.timeScale);
            game.Do("click GamePlayButtons Click TiltTutorial", "click tiltTutorial SetActive false", "click RaceManager StartTheGame");
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void ResultWindowsAndUnlockPopupHandleTime()
    {
        using (Game game = new Game())
        {
            // Reaching 400 points while paused shows carUnlocked, and closing it keeps the pause's
            // time scale of 0.
            game.ToRace().Do("click GamePlayButtons Click Pause");
            GameData.ExperiencePoints = 400;
            Assert.True(game.Active("carUnlocked"));
            game.Do("click carUnlocked SetActive false", "click GamePlayButtons Click CarUnlockedOk");
            Assert.Equal(0, Time.timeScale);
            // Continue closes the game-over and won windows and leaves time running at 1.
            game.Do("click GamePlayButtons Click Resume", "click gameoveeWindow SetActive true", "click GamePlayButtons Click Continue");
            Assert.False(game.Active("gameoveeWindow"));
            game.Do("click wonWindow SetActive true", "click GamePlayButtons Click Continue");
            Assert.False(game.Active("wonWindow"));
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void SoundAndControlButtonsFlipAndSave()
    {
        using (Game game = new Game())
        {
            // Sound mutes the siren and disables CarSound. Control hides steerControl and clears
            // the steering held from Left. Both settings are saved as 0 in PlayerPrefs.
            game.ToRace().Do("click GamePlayButtons Click Left", "wait 0.2", "click GamePlayButtons Click Sound", "click GamePlayButtons Click Control");
            Assert.Equal(0, GameData.Sounds);
            Assert.Equal(0, game.Get<AudioSource>("siren").volume);
            Assert.False(PlayerCar.Instance.GetComponent<CarSound>().enabled);
            Assert.Equal(0, GameData.Control);
            Assert.False(game.Active("steerControl"));
            Assert.Equal(0, PlayerCar.Instance.carControl.horizontal);
            Assert.Equal(0, PlayerPrefs.GetInt(GameData.SOUNDS, 1));
            Assert.Equal(0, PlayerPrefs.GetInt(GameData.CONTROL, 1));
        }
    }

    [Fact]
    public void ReachingTheNextCarsPointsFreezesTimeOncePerCarAndOnlyInCity()
    {
        using (Game game = new Game())
        {
            game.ToRace();
            // 399 points show nothing. 400 points show carUnlocked and freeze time until the popup
            // is closed.
            GameData.ExperiencePoints = 399;
            Assert.False(game.Active("carUnlocked"));
            GameData.ExperiencePoints = 400;
            Assert.True(game.Active("carUnlocked"));
            Assert.Equal(0, Time.timeScale);
            game.Do("click carUnlocked SetActive false", "click GamePlayButtons Click CarUnlockedOk");
            Assert.Equal(1, Time.timeScale);
            // The popup does not show again at 450. In the garage with index 1, reaching 800
            // leaves time running.
            GameData.ExperiencePoints = 450;
            Assert.False(game.Active("carUnlocked"));
            game.Do("click GamePlayButtons Click Menu", "wait 4");
            GameData.PlayerCarIndex = 1;
            GameData.ExperiencePoints = 800;
            Assert.Equal(1, Time.timeScale);
        }
    }
}
