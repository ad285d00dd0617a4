/*
 * Holds the garage screen's UI references and sets the sound and control toggle buttons from the
 * saved settings when the scene starts. CarParameters fills four stat bars and a gun label from a
 * ViewCar. Awake publishes the component through the static Instance so other garage code can
 * reach these elements.
 */
using UnityEngine;

[System.Serializable]
public class CarParameters
{
    public UnityEngine.UI.Image acceleration;
    public UnityEngine.UI.Image topSpeed;
    public UnityEngine.UI.Image handling;
    public UnityEngine.UI.Image armor;
    public UnityEngine.UI.Text gunName;

    public void Set(ViewCar car)
    {
        acceleration.fillAmount = car.acceleration;
        topSpeed.fillAmount = car.topSpeed;
        handling.fillAmount = car.handling;
        armor.fillAmount = car.armor;
        gunName.text = car.gunName;
    }
}

public class GarageUIElements : MonoBehaviour
{

    public CarParameters parameters;
    public GameObject lavelsView;
    public GameObject carView;
    public GameObject settingsView;
    public GameObject carLock;
    public GameObject guns;
    public ImgButton soundsButton;
    public ImgButton controlButton;
    public UnityEngine.UI.Text carLockText;
    public static GarageUIElements Instance;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // A Sounds value of 1 shows the sound button's on sprite. A Control value of 0, which
        // PlayerCar reads as tilt steering, shows the control button's on sprite.
        soundsButton.ChangeSprite(GameData.Sounds == 1);
        controlButton.ChangeSprite(GameData.Control == 0);
    }
}
