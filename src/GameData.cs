/*
 * Holds the player's settings and progress in static fields, each mirrored into PlayerPrefs under
 * its own fixed key. LoadData must run before any property is read, because the backing fields
 * keep default values until it copies the stored ones in. After that, every setter except
 * FirstTime writes the new value straight through. The upper-case key accessors let other code
 * write a key directly, which bypasses the in-memory copy. Setting ExperiencePoints also refreshes
 * the in-game counter and may unlock the next car.
 */
using UnityEngine;

public class GameData
{
    private static string _experiencePointsSaveName = "8@#kf!q";

    private static bool _touchTutorialShown;
    private static string touchTutorialShown = "27fj*&";
    public static string TILT_TUTORIAL_SHOWN
    {
        get { return tiltTutorialShown; }
    }

    private static bool _tiltTutorialShown;
    private static string tiltTutorialShown = "j6$(*w";
    public static string TOUCH_TUTORIAL_SHOWN
    {
        get { return touchTutorialShown; }
    }

    private static int _sounds;
    private static string sounds = "|W@)(";
    public static string SOUNDS
    {
        get { return sounds; }
    }

    private static int _control;
    private static string control = "*(&^%$R";
    public static string CONTROL
    {
        get { return control; }
    }

    private static bool _firstTime;
    private static string firstTime = "23942u38sfnds";
    public static string FIRST_TIME
    {
        get { return firstTime; }
    }

    public static bool TouchTutorialShown
    {
        get { return _touchTutorialShown; }
        set
        {
            _touchTutorialShown = value;
            PlayerPrefs.SetInt(touchTutorialShown, _touchTutorialShown ? 1 : 0);
        }
    }

    public static bool TiltTutorialShown
    {
        get { return _tiltTutorialShown; }
        set
        {
            _tiltTutorialShown = value;
            PlayerPrefs.SetInt(tiltTutorialShown, _tiltTutorialShown ? 1 : 0);
        }
    }

    /// <summary>
    /// Stored as 1 for on and 0 for off, and callers use it directly as a volume. If a player car
    /// exists, it is told to update its volume at once.
    /// </summary>
    public static int Sounds
    {
        get { return _sounds; }
        set
        {
            _sounds = value;
            PlayerPrefs.SetInt(sounds, value);
            if (PlayerCar.Instance)
            {
                PlayerCar.Instance.SetSoundVolume();
            }
        }
    }

    /// <summary>
    /// 0 means tilt and 1 means touch steering, as LogData and GamePlayButtons read it.
    /// </summary>
    public static int Control
    {
        get { return _control; }
        set
        {
            _control = value;
            PlayerPrefs.SetInt(control, value);
        }
    }

    private static int _playerCarIndex;
    private static string PLAYER_CAR_INDEX = "23298&";

    /// <summary>
    /// Unlike the other setters, this one only changes the in-memory flag and writes nothing to
    /// PlayerPrefs.
    /// </summary>
    public static bool FirstTime
    {
        get { return _firstTime; }
        set { _firstTime = value; }
    }

    public static int PlayerCarIndex
    {
        get { return _playerCarIndex; }
        set
        {
            _playerCarIndex = value;
            PlayerPrefs.SetInt(PLAYER_CAR_INDEX, value);
        }
    }

    private static bool _firstLevelIntroShown;
    private static string FIRST_LEVEL_INTRO_SHOWN_SAVE_NAME = "&*^%RJN";

    public static bool FirstLevelIntroShown
    {
        get { return _firstLevelIntroShown; }
        set
        {
            _firstLevelIntroShown = value;
            PlayerPrefs.SetInt(FIRST_LEVEL_INTRO_SHOWN_SAVE_NAME, _firstLevelIntroShown ? 1 : 0);
        }
    }

    private static int _experiencePoints;

    /// <summary>
    /// The setter needs GamePlayButtons.Instance to exist, because it writes the counter label
    /// before saving.
    /// </summary>
    public static int ExperiencePoints
    {
        get { return _experiencePoints; }
        set
        {
            _experiencePoints = value;
            GamePlayButtons.Instance.experiencePoints.text = value.ToString();
            PlayerPrefs.SetInt(_experiencePointsSaveName, _experiencePoints);
            if (Application.loadedLevelName == "City")
            {
                // The next car unlocks at 200 * 2^(index + 1) points. With car 0 selected, 400
                // points unlock car 1; with car 2 selected, 1600 points unlock car 3. This matches
                // the 200 * 2^index lock that GarageButtons shows for each car.
                if (200 * Mathf.Pow(2, _playerCarIndex + 1) <= _experiencePoints)
                {
                    // The next car's number, as a string, is its own key. Setting it to 1 before
                    // showing the popup means the popup fires only once, and time stays frozen
                    // until CarUnlockedOk resumes it.
                    if (PlayerPrefs.GetInt((_playerCarIndex + 1).ToString(), 0) == 0)
                    {
                        PlayerPrefs.SetInt((_playerCarIndex + 1).ToString(), 1);
                        Time.timeScale = 0;
                        GamePlayButtons.Instance.carUnlocked.SetActive(true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Defaults for a fresh install are: tutorials and intro not shown, sounds on (1), tilt control
    /// (0), car 0 and no experience.
    /// </summary>
    public static void LoadData()
    {
        _touchTutorialShown = (PlayerPrefs.GetInt(touchTutorialShown, 0) == 1);
        _tiltTutorialShown = (PlayerPrefs.GetInt(tiltTutorialShown, 0) == 1);
        _sounds = PlayerPrefs.GetInt(sounds, 1);
        _control = PlayerPrefs.GetInt(control, 0);
        // This is inverted: FirstTime is true while the stored value is 0 or absent.
        _firstTime = PlayerPrefs.GetInt(firstTime, 0) == 0;
        _playerCarIndex = PlayerPrefs.GetInt(PLAYER_CAR_INDEX, 0);
        _firstLevelIntroShown = (PlayerPrefs.GetInt(FIRST_LEVEL_INTRO_SHOWN_SAVE_NAME, 0) == 1);
        _experiencePoints = PlayerPrefs.GetInt(_experiencePointsSaveName, 0);
    }

    /// <summary>
    /// Music is reported from the same sounds value, so both lines always match.
    /// </summary>
    public static void LogData()
    {
        GameTools.Log(string.Format("Sound Is {0}\nMusic Is {1}\nControl IS {2}\nTouch Tutorial Is {3}\nTilt Tutorial Is {4}",
            _sounds == 1 ? "On" : "Off",
            _sounds == 1 ? "On" : "Off",
            _control == 0 ? "Tilt" : "Touch",
            _touchTutorialShown ? "Shown" : "Not Shown",
            _tiltTutorialShown ? "Shown" : "Not Shown"));
    }
}
