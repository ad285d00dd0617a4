/*
 * Steers an AI car by avoiding obstacles. Each physics step it drives forward, or in reverse after
 * being stuck, and sets its steering from two angled rays cast from points offset left and right
 * of rayTransform. A nearer hit steers harder away from that side, with strength sensorLength
 * divided by the hit distance. The throttle and steering values are written into the CarControl on
 * the same object.
 */
using UnityEngine;

public class AiControl : MonoBehaviour {
	    public Transform rayTransform;
	    public float sensorLength;
	    public float cornerRayOrigin;
	    public float angle;
	    public float avoidSenstivity;
	    public LayerMask layer;
	    public GameObject aim;
	
	    private bool _left;
	    private bool _right;
	    private float _avoidSteer;
	    private float _leftDistance;
	    private float _rightDistance;
	    private CarControl _car;
	[HideInInspector]
	    public Rigidbody _rigidBody;
	    private float _stuckTimer;
	    private float _reverseTimer;
	    private bool _reversing;
	
	    void Awake () 
	    {
	    }
	
	    void Start()
	    {
	        _car = GetComponent<CarControl>();
	        _rigidBody = GetComponent<Rigidbody>();
	        // The aim object starts hidden; CarTest activates it on a chosen car.
	        aim.SetActive(false);
	    }

	    void Update()
	    {
	    }
	
	    void FixedUpdate()
	    {
	        RaycastHit hit = new RaycastHit();
	
	        GoBackIfStucked();
		
		//############# DRIVING 
		_car.vertical = _reversing ? -1 : 1;           
	        Ai(hit);
		
	    }
	    private void GoBackIfStucked()
	    {
	        // Speed below 2 for more than 1 second of accumulated time switches the car to
	        // reversing for about 1 second; the stuck timer does not grow while reversing.
	        if (_rigidBody.velocity.magnitude < 2 && !_reversing)
	        {
	            _stuckTimer += Time.deltaTime;
	        }
	        if (_stuckTimer > 1)
	        {
	            _reversing = true;
	            _stuckTimer = 0;
	        }
	        if (_reversing)
	        {
	            _reverseTimer += Time.deltaTime;
	            if (_reverseTimer > 1)
	            {
	                _reversing = false;
	                _reverseTimer = 0;
	            }
	        }
	    }
	    private void Ai(RaycastHit hit)
	    {
	        _left = false;
	        _right = false;
	        // 100 marks a side with no hit; a distance is used for steering only when its own ray
	        // hit.
	        _leftDistance = 100;
	        _rightDistance = 100;
	        _avoidSteer = 0;
	        Vector3 rayOrigin = rayTransform.position;
	        // The right ray starts cornerRayOrigin to the right and is rotated by angle about the
	        // car's up axis; the origin is then moved back by twice the offset to the mirrored
	        // left point.
	        rayOrigin += cornerRayOrigin * transform.right;
	
	        if (Physics.Raycast(rayOrigin, Quaternion.AngleAxis(angle, transform.up) * transform.forward, out hit,
	            sensorLength, layer))
	        {
	            GameTools.DrawLine(rayOrigin, hit.point, Color.red);
	            _right = true;
	            _rightDistance = hit.distance;
	        }
	
	        rayOrigin -= cornerRayOrigin * transform.right * 2;
	        if (Physics.Raycast(rayOrigin, Quaternion.AngleAxis(-angle, transform.up) * transform.forward, out hit,
	            sensorLength, layer))
	        {
	            GameTools.DrawLine(rayOrigin, hit.point, Color.red);
	            _left = true;
	            _leftDistance = hit.distance;
	        }
	        if (_left || _right)
	        {
	            if (_left && _right)
	            {
	                if (_rightDistance < _leftDistance)
	                {
	                    // When both rays hit, the car steers away from the nearer one, negative
	                    // toward the left. Example: sensorLength 10, a right hit at 2.5 and
	                    // sensitivity 0.5 give -(10/2.5)*0.5 = -2.
	                    _avoidSteer = -(sensorLength / _rightDistance) * avoidSenstivity;
	                }
	                else if (_leftDistance < _rightDistance)
	                {
	                    _avoidSteer = (sensorLength / _leftDistance) * avoidSenstivity;
	                }
	                else if (Physics.Raycast(rayTransform.position, transform.right, sensorLength, layer))
	                {
	                    // With equal distances, a perpendicular ray that hits on the right steers
	                    // left; otherwise one that hits on the left steers right; with neither it
	                    // steers left. Because the distances are equal, _rightDistance stands for
	                    // both sides.
	                    _avoidSteer = -(sensorLength / _rightDistance) * avoidSenstivity;
	                }
	                else if (Physics.Raycast(rayTransform.position, -transform.right, sensorLength, layer))
	                {
	                    _avoidSteer = (sensorLength / _rightDistance) * avoidSenstivity;
	                }
	                else
	                {
	                    _avoidSteer = -(sensorLength / _rightDistance) * avoidSenstivity;
	                }
	            }
	            else if (_left)
	            {
	                // When only one side hits, the car steers away from it with the same
	                // inverse-distance strength.
	                _avoidSteer = (sensorLength / _leftDistance) * avoidSenstivity;
	            }
	            else if (_right)
	            {
	                _avoidSteer = -(sensorLength/_rightDistance)*avoidSenstivity;
	            }
	            	
	        }
	
	        // With no hits _avoidSteer stays 0, so the car drives straight.
	        _car.horizontal = _avoidSteer;
	    }	
}
