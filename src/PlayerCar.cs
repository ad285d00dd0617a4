/*
 * Drives the player's police car and runs the chase. Update turns the TorqueInput and steering
 * values into CarControl inputs. FindClosest picks the nearest AI car in trigger range and freezes
 * both cars for a two-second question. On a random roll that car becomes the target. While a
 * target is set, LateUpdate ends the game when the gap reaches maxDistance, and collisions count
 * hits until Win. GameOver and Win both end in ResetAiCar. The static armor and winCount set the
 * number of hits needed and the robber's speed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerCar : MonoBehaviour
{
    public UnityEngine.LensFlare red;
    public UnityEngine.LensFlare blue;
    public Transform insideCamera;

    public LayerMask resetLayer;

    [HideInInspector]
    public float steerDelta;

    [HideInInspector]
    public CarControl carControl;
    [HideInInspector]
    public TorqueInput torqueInput;

    /// <summary>
    /// Flips between 0 and 1 on each Emergency tick so the red and blue flares take turns.
    /// </summary>
    private int _lensFlag;
    
    public static PlayerCar Instance;
    private int _collisionCount;
    private CarSound _carSound;
    private AudioSource[] _sounds;
    private float _distance;
    private Animator _animator;
    /// <summary>
    /// Parent objects of the AI cars whose "Ai" triggers the player is inside. OnTriggerEnter adds
    /// them and OnTriggerExit removes them.
    /// </summary>
    private List<GameObject> closeCars;

    /// <summary>
    /// This class only reads it. Start turns it into the number of hits needed to win.
    /// </summary>
    public static float armor;
    /// <summary>
    /// Counts wins. When it reaches 3, the next robber is made faster than the player and the count
    /// goes back to 0.
    /// </summary>
    public static int winCount;

    /// <summary>
    /// True during the two-second question in getCloser, so that Update stops feeding input.
    /// </summary>
    private bool _dontDrive;
    /// <summary>
    /// Name of the last car picked by FindClosest. A car with the same name is not questioned twice
    /// in a row.
    /// </summary>
    private string _prevRobberName;
    private CarControl robberCar;

    /// <summary>
    /// The gap at which the chase is lost. getCloser sets it to 250 for each new target.
    /// </summary>
    public float maxDistance;
    public float maxHitCount;

    /// <summary>
    /// The robber being chased, or null when no chase is running. It gates LateUpdate, collision
    /// counting and interstitial ads.
    /// </summary>
    [HideInInspector]
    public Transform aiCarTransform;

    void Awake()
    {
        Instance = this;
    }
    
    void Start()
    {
        carControl = GetComponent<CarControl>();
        _carSound = GetComponent<CarSound>();
        _sounds = GetComponentsInChildren<AudioSource>();
        SetSoundVolume();
        closeCars = new List<GameObject>();

        // Armor 0 gives 9 hits and armor 1 gives 4. Armor 0.5 gives 6.5, which Mathf.RoundToInt
        // turns into 6.
        maxHitCount = (1 - armor) * 5 + 4;
        maxHitCount = Mathf.RoundToInt(maxHitCount);
                       

        // Drops the car onto the first surface found straight below it, so it starts on the
        // ground.
        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(transform.position, -transform.up, out hit))
        {
            transform.position = hit.point;
        }

        // An interstitial is tried every 150 seconds. The flares swap every quarter second from
        // two seconds in, but both flare objects stay hidden until a chase begins.
        InvokeRepeating("ShowInterstetial", 150, 150);
        InvokeRepeating("Emergency", 2, 0.25f);

        red.gameObject.SetActive(false);
        blue.gameObject.SetActive(false);
    }

    private void ShowInterstetial()
    {
        // No ad is shown while a chase is running.
        if (aiCarTransform)
            return;
        Singleton<AdMob_Manager>.Instance.ShowInterstitial();
    }
    
    void Update()
    {
        if (_dontDrive)
            return;
        GetInput();
    }

    void LateUpdate()
    {
        // Distance is tracked only after the race has started and while a target exists.
        if (!RaceManager.Instance.gameStarted || aiCarTransform == null)
            return;
        _distance = (aiCarTransform.position - transform.position).magnitude;
        CheckForDistance();
    }

    public void SetSoundVolume()
    {
        // GameData.Sounds serves as both the on flag (1) and each source's volume, so a value of 0
        // also mutes every child source.
        _carSound.enabled = GameData.Sounds == 1;
        foreach (AudioSource src in _sounds)
            src.volume = GameData.Sounds;
    }

    void Emergency()
    {
        _lensFlag = _lensFlag == 0 ? 1 : 0;
        red.enabled = _lensFlag == 0;
        blue.enabled = _lensFlag == 1;
    }

    /// <summary>
    /// Gas and Brake move the throttle by one unit per second, so going from rest to full takes one
    /// second. Stop eases it toward zero; at 60 fps each frame keeps 95 percent of the value. The
    /// result is clamped to the range -1 to 1.
    /// </summary>
    private void GetInput()
    {
        switch (torqueInput)
        {
            case TorqueInput.Gas:
                carControl.vertical += Time.deltaTime;
                break;
            case TorqueInput.Brake:
                carControl.vertical -= Time.deltaTime;
                break;
            case TorqueInput.Stop:
                carControl.vertical = Mathf.Lerp(carControl.vertical, 0, Time.deltaTime * 3);
                break;
        }

        carControl.vertical = Mathf.Clamp(carControl.vertical, -1, 1);
        // Control 0 steers by device tilt, using a quarter of the x acceleration. Otherwise
        // steerDelta, which this class only reads, turns the wheels at half its value per second
        // and keeps the last angle.
        if (GameData.Control == 0)
            carControl.horizontal = Mathf.Clamp(Input.acceleration.x * 0.25f, -1, 1);
        else
            carControl.horizontal = Mathf.Clamp(carControl.horizontal + steerDelta * Time.deltaTime * 0.5f, -1, 1);
    }

    private void CheckForDistance()
    {
        // The fill is the share of maxDistance covered. A gap of 247.5 out of 250 gives 0.99,
        // which ends the game.
        GamePlayButtons.Instance.distanceFill.fillAmount = _distance/maxDistance;
        if (GamePlayButtons.Instance.distanceFill.fillAmount >= 0.99)
            GameOver();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (aiCarTransform == null)
            return;

        // Only hits on the current target count, and only when the relative speed is above 2, so
        // light touches do nothing.
        if (collision.gameObject.tag == "Ai" && collision.transform == aiCarTransform)
        {
            if (collision.relativeVelocity.magnitude > 2)
            {
                _collisionCount++;
                // With 9 hits allowed, three hits show 1 - 3/9 ≈ 0.67. Because maxHitCount is a
                // float, the division is not an integer division.
                GamePlayButtons.Instance.FillLife(1 - (_collisionCount / maxHitCount));
                if (_collisionCount >= maxHitCount)
                    Win();
            }
        }
    }

    /// <summary>
    /// Zeroes the velocity and stands the car upright, keeping only its heading. It then moves the
    /// car away from resetLayer obstacles found by 15-unit rays cast from a quarter unit above the
    /// car.
    /// </summary>
    public void Reset()
    {
        rigidbody.velocity = Vector3.zero;
        transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
        
        RaycastHit hit;

        float right = 0;
        float left = 0;
        float front = 0;
        float back = 0;

        if (Physics.Raycast(transform.position + Vector3.up * 0.25f, transform.right, out hit, 15, resetLayer))
            right = hit.distance;
        if (Physics.Raycast(transform.position + Vector3.up * 0.25f, -transform.right, out hit, 15, resetLayer))
            left = hit.distance;

        // With walls on both sides the car moves half the difference toward the more open side.
        // For example, right 2 and left 6 give -2, which moves the car two units left so that both
        // gaps become 4. If only one side is hit, the car moves 1.5 away from that side. If
        // neither side is hit, the car stays put.
        float horResult = 0;
        if (right == 0 && left == 0)
            horResult = 0;
        else if (right == 0 || left == 0)
        {
            if (right == 0)
                horResult = 1.5f;
            else if (left == 0)
                horResult = -1.5f;
        }
        else
            horResult = (right - left) * 0.5f;

        if (Physics.Raycast(transform.position + Vector3.up * 0.25f, transform.forward, out hit, 15, resetLayer))
            front = hit.distance;
        if (Physics.Raycast(transform.position + Vector3.up * 0.25f, -transform.forward, out hit, 15, resetLayer))
            back = hit.distance;

        // The same centering is done along the car's length.
        float forwResult = 0;
        if (front == 0 && back == 0)
            forwResult = 0;
        else if (front == 0 || back == 0)
        {
            if (front == 0)
                forwResult = 1.5f;
            else if (back == 0)
                forwResult = -1.5f;
        }
        else
            forwResult = (front - back) * 0.5f;

        transform.position += transform.right * horResult + transform.forward * forwResult;
    }

    void OnTriggerEnter(Collider col)
    {
        // An Ai trigger adds its parent car to closeCars. A Lamp is made dynamic, thrown by an
        // explosion force from the player's position and destroyed five seconds later.
        if (col.CompareTag("Ai"))
        {
            closeCars.Add(col.transform.parent.gameObject);
            return;
        }
        if (col.CompareTag("Lamp"))
        {
            col.rigidbody.isKinematic = false;
            col.rigidbody.AddExplosionForce(500, transform.position, 10, 2.5f);
            Destroy(col.gameObject, 5);
            return;
        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Ai"))
        {
            closeCars.Remove(col.transform.parent.gameObject);
        }
    }

    /// <summary>
    /// Picks the car nearest by straight-line distance, and a tie goes to the earlier entry. It
    /// does nothing if no car is in range or if the nearest has the same name as the last pick.
    /// Otherwise it starts the siren and the question coroutine.
    /// </summary>
    public void FindClosest()
    {
        if (closeCars.Count == 0)
            return;

        float min = Vector3.Distance(transform.position, closeCars[0].transform.position);
        int i = 0;
        for (int c = 1; c < closeCars.Count; c++)
        {
            float dist = Vector3.Distance(transform.position, closeCars[c].transform.position);
            if (dist < min)
            {
                min = dist;
                i = c;
            }
        }

        if (closeCars[i].name == _prevRobberName)
            return;
        _prevRobberName = closeCars[i].name;
        
            GamePlayButtons.Instance.ChangeSiren();
            GamePlayButtons.Instance.siren.Play();
            _dontDrive = true;
            StartCoroutine(getCloser(closeCars[i].transform));
    }
    
    /// <summary>
    /// Both cars stay kinematic through the two-second question. On a roll above 0.49 the car
    /// becomes the robber with the aim, bars, arrow and flares shown. Otherwise the player gets 50
    /// experience and a 1.5-second answer panel. Both branches end by releasing both cars.
    /// </summary>
    IEnumerator getCloser(Transform to)
    {
        rigidbody.isKinematic = true;
        to.rigidbody.isKinematic = true;
        GamePlayButtons.Instance.ask.SetActive(true);
        yield return new WaitForSeconds(2);
        GamePlayButtons.Instance.ask.SetActive(false);
        _dontDrive = false;

        if (Random.Range(0f, 1f) > 0.49f)
        {
            robberCar = to.GetComponent<CarControl>();
            // After three wins the robber gets 10 more speed and 2 more torque than the player.
            // Otherwise it gets 5 less speed and 2 less torque.
            if (winCount == 3)
            {
                robberCar.maxSpeed = carControl.maxSpeed+10;
                robberCar.motorMax = carControl.motorMax+2;
                winCount = 0;
            }
            else
            {
                robberCar.maxSpeed = carControl.maxSpeed-5;
                robberCar.motorMax = carControl.motorMax-2;
            }
            robberCar.GetComponent<AiControl>().aim.SetActive(true);
            aiCarTransform = robberCar.transform;
            GamePlayButtons.Instance.distanceAndLife.SetActive(true);
            maxDistance = 250;
            SmoothFollow.Instance.arrow.SetActive(true);
            red.gameObject.SetActive(true);
            blue.gameObject.SetActive(true);

        }
        else
        {
            GameData.ExperiencePoints += 50;
            GamePlayButtons.Instance.answer.SetActive(true);
            GamePlayButtons.Instance.siren.Stop();
            GamePlayButtons.Instance.ChangeSiren();
            yield return new WaitForSeconds(1.5f);
        }
        GamePlayButtons.Instance.answer.SetActive(false);
        rigidbody.isKinematic = false;
        to.rigidbody.isKinematic = false;
    }
    
    /// <summary>
    /// Stops time and audio, shows the game-over window and clears the chase. It then raises the
    /// game-over count in the analytics record keyed by the one-based level number and stores the
    /// changed record back under that number.
    /// </summary>
    void GameOver()
    {
        AudioListener.volume = 0;
        red.gameObject.SetActive(false);
        blue.gameObject.SetActive(false);
        Time.timeScale = 0;
        GamePlayButtons.Instance.siren.Stop();
        GamePlayButtons.Instance.gameoveeWindow.SetActive(true);
        Singleton<AdMob_Manager>.Instance.ShowBanner(false);
        ResetAiCar();
        LevelForAnalytics level;
        if (GameTools.LevelsForAnalytics.TryGetValue(Singleton<GameManager>.Instance.currentLevelIndex + 1, out level))
        {
            level.SetGameOverCount();
            GameTools.LevelsForAnalytics[level.Number] = level;
        }
    }

    /// <summary>
    /// Like GameOver, but it adds a win and 100 experience and hides the robber.
    /// </summary>
    void Win()
    {
        AudioListener.volume = 0;
        red.gameObject.SetActive(false);
        blue.gameObject.SetActive(false);
        winCount++;
        GamePlayButtons.Instance.siren.Stop();
        GameData.ExperiencePoints += 100;
        Time.timeScale = 0;
        GamePlayButtons.Instance.wonWindow.SetActive(true);
        Singleton<AdMob_Manager>.Instance.ShowBanner(false);

        // This must start before ResetAiCar clears aiCarTransform. WaitForSeconds uses scaled
        // time, so the 20 seconds only run once timeScale is above 0 again.
        StartCoroutine(HideForSeconds(aiCarTransform.gameObject));

        ResetAiCar();
    }

    /// <summary>
    /// Puts the robber back to motorMax 2 and maxSpeed 5 and hides the aim, the distance and life
    /// bars and the arrow. It also zeroes the hit count so the next chase starts fresh. robberCar
    /// itself stays set.
    /// </summary>
    private void ResetAiCar()
    {
        robberCar.GetComponent<AiControl>().aim.SetActive(false);
        robberCar.motorMax = 2;
        robberCar.maxSpeed = 5;
        aiCarTransform = null;
        GamePlayButtons.Instance.distanceAndLife.SetActive(false);
        SmoothFollow.Instance.arrow.SetActive(false);
        GamePlayButtons.Instance.ChangeSiren();
        _collisionCount = 0;
    }

    private IEnumerator HideForSeconds(GameObject gameObjectToHide)
    {
        gameObjectToHide.SetActive(false);
        yield return new WaitForSeconds(20);
        gameObjectToHide.SetActive(true);
    }
}
