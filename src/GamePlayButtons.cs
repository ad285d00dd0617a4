/*
 * Routes each in-race UI button through Click, which switches on a message string to drive
 * pausing, settings toggles, car input, camera mode and leaving the scene. A static Instance lets
 * other code reach its widgets, such as the experience label and the car-unlocked popup. Pausing
 * relies on Time.timeScale and AudioListener.volume together with the shared GameTools.paused
 * flag. Each exit path resets all three before handing the next scene name to LoadingScript and
 * hiding this UI.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayButtons : MonoBehaviour
{
    public GameObject gameUi, pauseWindow, gameoveeWindow, wonWindow, carUnlocked, selectControl, steerControl, tiltTutorial, touchTutorial,
        ask, answer, noCar, distanceAndLife, firstLevelIntroText;
    public AudioSource siren;
    public ImgButton soundButton, controlButton;
    public Button sirenButton;
    public Sprite siren_On, siren_Off;
    public Image distanceFill, thiefLifeFill;
    public Text experiencePoints;
    private int _camFlag;

    public static GamePlayButtons Instance;

    private void Awake()
    {
        // Set in Awake so it is ready before other objects' Start methods run.
        Instance = this;
    }

    private void Start()
    {
        // steerControl is shown only for touch control (1). The sound and control buttons are
        // passed true for sound on and for tilt.
        steerControl.SetActive(GameData.Control == 1);
        soundButton.ChangeSprite(GameData.Sounds == 1);
        controlButton.ChangeSprite(GameData.Control == 0);
        experiencePoints.text = GameData.ExperiencePoints.ToString();
        // Sounds is 0 or 1, so it works directly as the siren volume.
        siren.volume = GameData.Sounds;
    }

    public void Click(string message)
    {
        switch (message)
        {
            case "Pause":
                // Pause is ignored until RaceManager reports that the game has started.
                if (!RaceManager.Instance.gameStarted)
                {
                    return;
                }
                AudioListener.volume = 0;
                GameTools.paused = true;
                Time.timeScale = 0;
                pauseWindow.SetActive(true);
                gameUi.SetActive(false);
                soundButton.ChangeSprite(GameData.Sounds == 1);
                controlButton.ChangeSprite(GameData.Control == 0);
                break;
            case "Resume":
                GameTools.paused = false;
                AudioListener.volume = GameData.Sounds;
                pauseWindow.SetActive(false);
                gameUi.SetActive(true);

                // The first resume under each control shows that control's tutorial and leaves
                // timeScale at 0. The key is written directly rather than through the property, so
                // the in-memory flag stays false until the TouchTutorial or TiltTutorial message
                // sets it.
                if (GameData.Control == 0)
                {
                    if (!GameData.TiltTutorialShown)
                    {
                        PlayerPrefs.SetInt(GameData.TILT_TUTORIAL_SHOWN, 1);
                        tiltTutorial.SetActive(true);
                    }
                    else
                    {
                        Time.timeScale = 1;
                    }
                }
                else
                {
                    if (!GameData.TouchTutorialShown)
                    {
                        PlayerPrefs.SetInt(GameData.TOUCH_TUTORIAL_SHOWN, 1);
                        touchTutorial.SetActive(true);
                    }
                    else
                    {
                        Time.timeScale = 1;
                    }
                }
                break;
            case "Menu":
                // Each scene exit swaps in a large banner, unpauses, and hands the target scene to
                // LoadingScript. The LoadingScript object is then activated to do the load while
                // this UI is hidden.
                Singleton<AdMob_Manager>.Instance.DestroyBanner();
                Singleton<AdMob_Manager>.Instance.LoadLargeBanner();
                Singleton<LoadingScript>.Instance.DontHideAutomat = false;
                AudioListener.volume = GameData.Sounds;
                GameTools.paused = false;
                Time.timeScale = 1;
                Singleton<LoadingScript>.Instance.DontHideAutomat = false;
                LoadingScript.LevelName = "Garage";
                Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
            case "Rate":
                Application.OpenURL(Singleton<GameManager>.Instance.GameUrl + Singleton<GameManager>.Instance.BundleId);
                break;
            case "Play Again":
                Singleton<AdMob_Manager>.Instance.DestroyBanner();
                Singleton<AdMob_Manager>.Instance.LoadLargeBanner();
                GameTools.paused = false;
                Singleton<LoadingScript>.Instance.DontHideAutomat = false;
                AudioListener.volume = GameData.Sounds;
                Time.timeScale = 1;
                Singleton<GameManager>.Instance.Race = false;
                // Play Again reloads the current scene. DontHideAutomat is first cleared and then
                // set, so true is what takes effect.
                Singleton<LoadingScript>.Instance.DontHideAutomat = true;
                LoadingScript.LevelName = Application.loadedLevelName;
                Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
            case "Garage":
                Singleton<AdMob_Manager>.Instance.DestroyBanner();
                Singleton<AdMob_Manager>.Instance.LoadLargeBanner();
                AudioListener.volume = GameData.Sounds;
                Singleton<LoadingScript>.Instance.DontHideAutomat = false;
                // Advancing the level index and setting GameTools.garage makes GarageButtons.Start
                // open the car view on the next car.
                Singleton<GameManager>.Instance.currentLevelIndex++;
                GameTools.paused = false;
                GameTools.garage = true;
                Time.timeScale = 1;
                Singleton<LoadingScript>.Instance.DontHideAutomat = false;
                LoadingScript.LevelName = "Garage";
                Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
            case "Sound":
                // Toggles between 0 and 1. The setter saves the value and updates the car, and the
                // siren volume follows it.
                GameData.Sounds = GameData.Sounds == 1 ? 0 : 1;
                siren.volume = GameData.Sounds;
                break;
            case "Control":
                // Steering input is cleared first so the car does not keep the last tilt or touch
                // value after the switch.
                PlayerCar.Instance.carControl.horizontal = 0;
                GameData.Control = GameData.Control == 0 ? 1 : 0;
                steerControl.SetActive(GameData.Control == 1);
                break;
            case "Reset":
                if (!RaceManager.Instance.gameStarted)
                {
                    return;
                }
                PlayerCar.Instance.Reset();
                GameTools.Log("Reset");
                break;
            case "Restart":
                LevelForAnalytics level;
                // The analytics key is currentLevelIndex + 1, so index 0 maps to level 1.
                // LevelForAnalytics is a struct, so TryGetValue yields a copy, and the updated
                // copy must be stored back or the count is lost.
                if (GameTools.LevelsForAnalytics.TryGetValue(Singleton<GameManager>.Instance.currentLevelIndex + 1, out level))
                {
                    level.SetRestartCount();
                    GameTools.LevelsForAnalytics[level.Number] = level;
                }
                Singleton<AdMob_Manager>.Instance.DestroyBanner();
                Singleton<AdMob_Manager>.Instance.LoadLargeBanner();
                GameTools.paused = false;
                AudioListener.volume = GameData.Sounds;
                Time.timeScale = 1;
                Singleton<GameManager>.Instance.Race = false;
                Singleton<LoadingScript>.Instance.DontHideAutomat = true;
                LoadingScript.LevelName = Application.loadedLevelName;
                Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                gameObject.SetActive(false);
                break;
            //Gas & Brake
            case "Brake":
                GameTools.Log("Brake");
                // Gas and Brake clear the vertical axis so torqueInput alone sets the throttle.
                // Releasing either button returns it to Stop.
                PlayerCar.Instance.carControl.vertical = 0;
                PlayerCar.Instance.torqueInput = TorqueInput.Brake;
                break;
            case "EndBrake":
                GameTools.Log("EndBrake");
                PlayerCar.Instance.torqueInput = TorqueInput.Stop;
                break;
            case "Gas":
                GameTools.Log("Gas");
                PlayerCar.Instance.carControl.vertical = 0;
                PlayerCar.Instance.torqueInput = TorqueInput.Gas;
                break;
            case "EndGas":
                GameTools.Log("End Gas");
                PlayerCar.Instance.torqueInput = TorqueInput.Stop;
                break;
            //Steer Control Buttons
            case "Left":
                // Touch steering sets steerDelta to -2.5 for left and 2.5 for right. NoSteer
                // zeroes both steerDelta and the current horizontal value.
                PlayerCar.Instance.steerDelta = -2.5f;
                break;
            case "NoSteer":
                PlayerCar.Instance.steerDelta = 0;
                PlayerCar.Instance.carControl.horizontal = 0;
                break;
            case "Right":
                PlayerCar.Instance.steerDelta = 2.5f;
                break;
            //Tutorial
            case "TouchTutorial":
                GameData.TouchTutorialShown = true;
                break;
            case "TiltTutorial":
                GameData.TiltTutorialShown = true;
                break;
            //Change Camera
            case "Camera":
                // Switches between the follow camera and an inside view. For the inside view, the
                // camera is parented to the car and given insideCamera's local position and
                // rotation. The next press unparents it and re-enables following.
                if (SmoothFollow.Instance.enabled)
                {
                    SmoothFollow.Instance.enabled = false;
                    SmoothFollow.Instance.transform.SetParent(PlayerCar.Instance.transform);
                    SmoothFollow.Instance.transform.localPosition = PlayerCar.Instance.insideCamera.localPosition;
                    SmoothFollow.Instance.transform.localRotation = PlayerCar.Instance.insideCamera.localRotation;
                }
                else
                {
                    SmoothFollow.Instance.transform.SetParent(null);
                    SmoothFollow.Instance.enabled = true;
                }
                break;
            //Cops
            case "Siren":
                PlayerCar.Instance.FindClosest();
                break;
            case "Continue":
                AudioListener.volume = GameData.Sounds;
                Singleton<AdMob_Manager>.Instance.DestroyBanner();
                Singleton<AdMob_Manager>.Instance.LoadBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER, false);
                // Resumes play after a won or game-over window, showing an interstitial and
                // putting the smart banner back at the top.
                Singleton<AdMob_Manager>.Instance.ShowInterstitial();
                Time.timeScale = 1;
                if (wonWindow.activeSelf)
                {
                    wonWindow.SetActive(false);
                }
                else
                {
                    gameoveeWindow.SetActive(false);
                }
                break;
            //Popup message
            case "CarUnlockedOk":
                // The unlock popup can appear over windows that keep time frozen, so time resumes
                // only when none of them is open.
                if (!pauseWindow.activeSelf && !wonWindow.activeSelf && !gameoveeWindow.activeSelf)
                {
                    Time.timeScale = 1;
                }
                break;
        }
    }

    private System.Collections.IEnumerator ImageFill(float value)
    {
        // Eases the life bar toward value over about a second. Each frame lerps from the current
        // fill by a growing t, so the bar closes the gap faster as t nears 1.
        float t = Time.deltaTime;
        while (t <= 1.0f)
        {
            thiefLifeFill.fillAmount = Mathf.Lerp(thiefLifeFill.fillAmount, value, t);
            t += Time.deltaTime;
            yield return null;
        }
    }

    public void FillLife(float value)
    {
        // Sets the bar immediately, with no easing.
        thiefLifeFill.fillAmount = value;
    }

    public void ChangeSiren()
    {
        // The current sprite marks the state. Switching to on also enables the button, and
        // switching to off disables it.
        if (sirenButton.image.sprite == siren_Off)
        {
            sirenButton.enabled = true;
            sirenButton.image.sprite = siren_On;
        }
        else
        {
            sirenButton.enabled = false;
            sirenButton.image.sprite = siren_Off;
        }
    }
}
