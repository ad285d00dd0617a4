/*
 * Runs the garage scene's buttons: switching between the levels view, car view and settings,
 * cycling through car models, and starting a race. The selection starts from the saved
 * GameData.PlayerCarIndex and is kept in _carIndex. ShowSelectedCar activates only that model,
 * shows whether experience points lock it, and saves it when it is unlocked. Camera moves between
 * views run in the SetCam coroutine, which is started by name so a new move can stop the one in
 * progress.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class GarageButtons : MonoBehaviour
{
    public List<ViewCar> cars;
    public Transform forCarView;
    public Transform forLevelsView;

    private int _carIndex;
    private bool _carView;

    private void Awake()
    {
        _carIndex = GameData.PlayerCarIndex;
    }

    private void Start()
    {
        if (GameTools.garage)
        {
            // Coming from a finished level, the car view opens on the next car, wrapping after the
            // last as ScrollCars does; ShowSelectedCar then saves it only if it is unlocked.
            GarageUIElements.Instance.lavelsView.SetActive(false);
            GarageUIElements.Instance.carView.SetActive(true);
            GameTools.garage = false;
            ScrollCars(1);
        }
        else
        {
            ShowSelectedCar();
        }
    }

    public void Click(string message)
    {
        switch (message)
        {
            //Car Selection View
            case "Start":
                // A locked car cannot start a race. Otherwise its armor is handed to PlayerCar
                // through a static field before the City scene loads.
                if (!GarageUIElements.Instance.carLock.activeSelf)
                {
                    Singleton<AdMob_Manager>.Instance.ShowInterstitial();
                    GoogleAnalytics.Instance.LogScreen(string.Format("Selected Car: {0}", _carIndex));
                    PlayerCar.armor = cars[_carIndex].armor;
                    GameTools.Log("Selected Car: " + cars[_carIndex].name);
                    gameObject.SetActive(false);
                    LoadingScript.LevelName = "City";
                    Singleton<LoadingScript>.Instance.DontHideAutomat = true;
                    Singleton<LoadingScript>.Instance.gameObject.SetActive(true);
                }
                else
                {
                    PopUp.Instance.Show("Locked", "Not Enough Experience Points");
                }
                break;
            case "Settings":
                GarageUIElements.Instance.carView.SetActive(false);
                GarageUIElements.Instance.settingsView.SetActive(true);
                GarageUIElements.Instance.soundsButton.ChangeSprite(GameData.Sounds == 1);
                GarageUIElements.Instance.controlButton.ChangeSprite(GameData.Control == 0);
                break;
            //From setting view back to car selection view
            case "BackFromSettings":
                GarageUIElements.Instance.carView.SetActive(true);
                GarageUIElements.Instance.settingsView.SetActive(false);
                break;
            //From Car Selection view back to Levles View
            case "BackFromCars":
                GarageUIElements.Instance.carView.SetActive(false);
                GarageUIElements.Instance.guns.SetActive(false);
                GarageUIElements.Instance.lavelsView.SetActive(true);
                // Stopping by name first means only one camera move runs, even if the buttons are
                // pressed quickly.
                StopCoroutine("SetCam");
                StartCoroutine("SetCam", false);
                _carView = false;
                break;
            //Sounds
            case "Sounds":
                GameData.Sounds = GameData.Sounds == 0 ? 1 : 0;
                GarageUIElements.Instance.soundsButton.ChangeSprite();
                break;
            //Control
            case "Control":
                GameData.Control = GameData.Control == 0 ? 1 : 0;
                GarageUIElements.Instance.controlButton.ChangeSprite();
                break;
            //Levels View
            case "Play":
                Singleton<AdMob_Manager>.Instance.ShowInterstitial();
                GarageUIElements.Instance.lavelsView.SetActive(false);
                GarageUIElements.Instance.carView.SetActive(true);
                GarageUIElements.Instance.guns.SetActive(true);
                StopCoroutine("SetCam");
                StartCoroutine("SetCam", true);
                break;
        }
    }

    //Moves the camera over half a second to the car view (true) or back to the levels view (false)
    private IEnumerator SetCam(bool carView)
    {
        Transform cam = Camera.main.transform;
        Transform to = carView ? forCarView : forLevelsView;
        Vector3 from = cam.position;
        float t = 0;
        while (t < 1)
        {
            // Lerp clamps t, so the last frame lands exactly on the target even when t passes 1.
            // Rotation is not blended and snaps only at the end.
            t += Time.deltaTime * 2;
            cam.position = Vector3.Lerp(from, to.position, t);
            yield return null;
        }
        cam.rotation = to.rotation;
    }

    //For the slide to work, we do it here
    public void ScrollCars(int index)
    {
        // Only steps of -1 and 1 are wrapped: 1 from the last car goes to 0, and -1 from car 0
        // goes to the last car. Other steps are not range-checked.
        _carIndex += index;
        switch (index)
        {
            case -1:
                if (_carIndex < 0)
                {
                    _carIndex = cars.Count - 1;
                }
                break;
            case 1:
                if (_carIndex > cars.Count - 1)
                {
                    _carIndex = 0;
                }
                break;
        }
        ShowSelectedCar();
    }

    //Show the 3d model of the car
    private void ShowSelectedCar(bool setParameters = true)
    {
        for (int i = 0; i < cars.Count; i++)
        {
            if (i != _carIndex)
            {
                cars[i].gameObject.SetActive(false);
            }
            else
            {
                cars[i].gameObject.SetActive(true);
            }
        }
        if (setParameters)
        {
            GarageUIElements.Instance.parameters.Set(cars[_carIndex]);
            GameTools.Log("Car Index: " + _carIndex);
            if (_carIndex != 0)
            {
                // Car i needs 200 * 2^i points, for example 400 for car 1 and 800 for car 2. Car 0
                // is never locked.
                GarageUIElements.Instance.carLock.SetActive(200 * Mathf.Pow(2, _carIndex) > GameData.ExperiencePoints);
                GarageUIElements.Instance.carLockText.text = "Need " + 200 * Mathf.Pow(2, _carIndex) + " Experience Points";
            }
            else
            {
                GarageUIElements.Instance.carLock.SetActive(false);
            }
            // The saved index changes only to an unlocked car, so browsing to a locked one keeps
            // the last unlocked choice.
            if (!GarageUIElements.Instance.carLock.activeSelf)
            {
                GameData.PlayerCarIndex = _carIndex;
            }
        }
    }
}
