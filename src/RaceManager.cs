/*
 * Runs the start of a race scene. A coroutine shows the loading view for 1.5 seconds and then
 * moves to the intro view. First-time players then pick a control mode; everyone else sees the
 * intro message typed out. HideIntro may show a tutorial. Otherwise it goes through StartTheGame
 * to Prepare, which spawns the player car, counts down, waits for the first-level intro to be
 * confirmed and then releases the car. Once the race starts, experience is given every 30 seconds.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class RaceManager : MonoBehaviour
{
    public GameObject intro;
    public GameObject introButton;
    public Transform forIntro;
    public Transform forLoading;
    public List<Transform> playerPositions;
    public UnityEngine.UI.Text introText;
    public UnityEngine.UI.Text timerText;
    [HideInInspector]
    public bool gameStarted;
    public static RaceManager Instance;
    /// <summary>
    /// Prepare waits on this flag. SetCameraPositions loads it from the saved value and
    /// SetFirstLevelStart sets it.
    /// </summary>
    public bool firstLevelIntroShown;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Saves the chosen mode, which PlayerCar reads as 0 for tilt and 1 for on-screen steering. The
    /// steering control is shown only for 1, and then the intro runs.
    /// </summary>
    public void SelectControl(int controlIndex)
    {
        GameData.Control = controlIndex;
        GamePlayButtons.Instance.steerControl.SetActive(controlIndex == 1);
        GameTools.Log("Current Level Index " + Singleton<GameManager>.Instance.currentLevelIndex);
        StartCoroutine(ShowIntroMessage());
    }

    void Start()
    {
        StartCoroutine(SetCameraPositions());
    }
    
    private IEnumerator SetCameraPositions()
    {
        Camera.main.transform.position = forLoading.transform.position;
        Camera.main.transform.rotation = forLoading.transform.rotation;
        // The far clip plane is 10000 for the loading view and is cut back to 200 for the intro
        // view.
        Camera.main.farClipPlane = 10000f;
        yield return new WaitForSeconds(1.5f);
        Camera.main.transform.position = forIntro.transform.position;
        Camera.main.transform.rotation = forIntro.transform.rotation;
        Camera.main.farClipPlane = 200f;

        // On the first run the FIRST_TIME preference is written as 1 and the control picker is
        // shown. The intro then starts from SelectControl instead.
        if (GameData.FirstTime)
        {
            PlayerPrefs.SetInt(GameData.FIRST_TIME, 1);
            GameData.FirstTime = false;
            GamePlayButtons.Instance.selectControl.SetActive(true);
        }
        else
        {
            StartCoroutine(ShowIntroMessage());
        }

        GoogleAnalytics.Instance.LogScreen("User Is Driving Car Number " + GameData.PlayerCarIndex);
        firstLevelIntroShown = GameData.FirstLevelIntroShown;
        // The persistent loading screen is hidden once the scene is set up.
        LoadingScript.Instance.gameObject.SetActive(false);
    }

    private IEnumerator ShowIntroMessage()
    {
        // timeScale is set to 1 first because WaitForSeconds uses scaled time and would never
        // finish at 0.
        Time.timeScale = 1;
        intro.SetActive(true);
        Singleton<AdMob_Manager>.Instance.ShowBanner(false);
        intro.audio.spread = 20;
        string message = Singleton<GameManager>.Instance.introMessage;
        introText.text = string.Empty;
        for (int i = 0; i < message.Length; i++)
        {
            introText.text += message[i];
            // A wait this short still lasts at least one frame, so the text grows about one
            // character per frame. The audio is stopped and the button shown only after the last
            // character.
            yield return new WaitForSeconds(0.001f);
        }
        intro.audio.Stop();
        introButton.SetActive(true);
    }

    private void InstantiateCars()
    {
        // Spawns the Resources prefab named "Player" plus the chosen car index at a random start
        // point. Its Awake sets PlayerCar.Instance, which Prepare uses straight after.
        int i = Random.Range(0, playerPositions.Count);
        Instantiate(Resources.Load("Player" + GameData.PlayerCarIndex, typeof(GameObject)), 
            playerPositions[i].position, playerPositions[i].rotation);
    }

    public void HideIntro()
    {
        // The banner is rebuilt at the top center before play.
        Singleton<AdMob_Manager>.Instance.DestroyBanner();
        Singleton<AdMob_Manager>.Instance.LoadBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER, false);
        intro.SetActive(false);
        GameTools.Log("HideIntro");
        // Each tutorial appears only until its saved flag is set. While a tutorial is showing,
        // this returns without starting the game.
        if (GameData.Control == 0)
        {
            if (!GameData.TiltTutorialShown)
            {
                GamePlayButtons.Instance.tiltTutorial.SetActive(true);
                return;
            }
        }
        else if (!GameData.TouchTutorialShown)
        {
            GamePlayButtons.Instance.touchTutorial.SetActive(true);
            return;
        }

        StartTheGame();
    }
    
    public void StartTheGame()
    {
        // The first call starts Prepare. Any later call only sets timeScale back to 1.
        if (!gameStarted)
            StartCoroutine("Prepare");
        else
            Time.timeScale = 1;
    }

    private IEnumerator Prepare()
    {
        GameTools.Log("Prepare");
        InstantiateCars();
        SmoothFollow.Instance.enabled = true;
        SmoothFollow.Instance.target = PlayerCar.Instance.transform;
        SmoothFollow.Instance.Set(Singleton<GameManager>.Instance.forPlayer[0]);
        timerText.gameObject.SetActive(true);
        // Shows 3, 2, 1 for 0.4 seconds each, about 1.2 seconds in total.
        int counter = 3;
        while (counter >= 1)
        {
            timerText.text = counter + string.Empty;
            counter--;
            yield return new WaitForSeconds(0.4f);
        }
        timerText.gameObject.SetActive(false);

        GamePlayButtons.Instance.firstLevelIntroText.SetActive(!firstLevelIntroShown);
        // Blocks until SetFirstLevelStart sets the flag, which SetCameraPositions takes from the
        // saved first-level intro flag.
        while (!firstLevelIntroShown)
        {
            yield return null;
        }

        // The player's rigidbody is made non-kinematic only here, after the countdown and the
        // intro.
        PlayerCar.Instance.rigidbody.isKinematic = false;
        gameStarted = true;

        InvokeRepeating("ExperiencePoints", 30, 30);
    }

    public void SetFirstLevelStart()
    {
        firstLevelIntroShown = true;
        GameData.FirstLevelIntroShown = true;
        GamePlayButtons.Instance.firstLevelIntroText.SetActive(false);
    }

    private void ExperiencePoints()
    {
        // Gives 10 experience per tick, but not while timeScale is 0, as after Win or GameOver.
        if (Time.timeScale != 0)
            GameData.ExperiencePoints += 10;
    }

}
