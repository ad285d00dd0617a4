/*
 * Drives the player car from the input axes and tracks Ai-tagged cars that enter or leave its
 * trigger. FindClosest picks the nearest tracked car and runs a coroutine while input driving is
 * suspended. The coroutine freezes both bodies, turns toward the target and glides three quarters
 * of the way to it. Afterward it randomly either gives that car the player's max speed and shows
 * its aim, or shows the answer object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CarTest : MonoBehaviour
{
    public Animator gunAnimator;
    public Transform bulletPos;
    public GameObject bulletPrefab;
    public float bulletCount;

    public List<GameObject> closeCars;
    private List<GameObject> _bullets;
    private CarControl carControl;
    public static CarTest Instance;
    private bool _dontDrive;

    void Awake()
    {
        carControl = GetComponent<CarControl>();
        closeCars = new List<GameObject>();
        Instance = this;
		
		Debug.Log("Asas: "+Vector3.Dot(Vector3.one,Vector3.zero));
		

    }

    void Update()
    {
        if (!_dontDrive)
        {

            carControl.horizontal = Input.GetAxis("Horizontal");
            carControl.vertical = Input.GetAxis("Vertical");
        }
        if (Input.GetMouseButtonDown(0))
        {
        }

    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Ai"))
        {
            // The tag sits on a child collider, so the parent car object is stored, and the exit
            // handler removes that same parent.
            closeCars.Add(col.transform.parent.gameObject);
        }
    }
    void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Ai"))
        {
            closeCars.Remove(col.transform.parent.gameObject);
        }
    }
    public void FindClosest()
    {
        if (closeCars.Count == 0)
        {
            GameTools.Log("NoCars");
            return;
        }
        
        
        // A linear scan for the minimum distance; on a tie the earlier index is kept.
        float closestDistance = Vector3.Distance(transform.position, closeCars[0].transform.position);
        int arrayPos = 0;
        for (int i = 1; i < closeCars.Count; i++)
        {
            float distance = Vector3.Distance(transform.position, closeCars[i].transform.position);
            if(distance < closestDistance)
            {
                closestDistance = distance;
                arrayPos = i;
            }
        }
        // _dontDrive stops Update from overwriting the car inputs while the coroutine moves the
        // car.
        _dontDrive = true;
        StartCoroutine(getCloser(closeCars[arrayPos].transform));

    }
    IEnumerator getCloser(Transform to)
    {
        rigidbody.isKinematic = true;
        to.rigidbody.isKinematic = true;
        transform.LookAt(to);
        GamePlayButtons.Instance.Click("Camera");
        // t grows by a quarter of deltaTime each frame, so the loop runs about 4 seconds. Each
        // frame lerps from the current position, so the movement slows as it nears toPos.
        float t = Time.deltaTime * 0.25f;
        // toPos is 75% of the way to the target, so the car stops short of it.
        Vector3 toPos = Vector3.Lerp(transform.position, to.position, 0.75f);
        while(t <= 1.0f)
        {
            transform.position = Vector3.Lerp(transform.position, toPos, t);
            t+= Time.deltaTime * 0.25f;
            if (t>=0.25f)
            {
                GamePlayButtons.Instance.ask.SetActive(true);
            }
            yield return null;
        }
        
        rigidbody.isKinematic = false;
        to.rigidbody.isKinematic = false;
        GamePlayButtons.Instance.ask.SetActive(false);
        _dontDrive = false;
        // Values above 0.49 pick the first branch, slightly more than half the time.
        if (Random.Range(0f,1f) > 0.49f)
        {
            var robberCar = to.GetComponent<CarControl>();
            robberCar.maxSpeed = carControl.maxSpeed;
            robberCar.GetComponent<AiControl>().aim.SetActive(true);
        }
        else
        {
            GamePlayButtons.Instance.answer.SetActive(true);
        }

    }
}
