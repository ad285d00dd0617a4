using UnityEngine;

public enum TorqueInput {
	Gas,
	Brake,
	Stop
}



/// <summary>
/// Holds the driving state for one car. Player and AI scripts write horizontal and vertical, and
/// Update caps speed and lines the wheel meshes up with their colliders.
/// </summary>
public class CarControl : MonoBehaviour {
	// Steering 
	[HideInInspector]
	[SerializeField]
	public float horizontal;
	
	// Car Direction
	[HideInInspector]
	[SerializeField]
	public float vertical;
	
	// MAX Motor
	[SerializeField]
	public float motorMax;
	
	// Max Speed
	[SerializeField]
	public float maxSpeed;

	// Max Steer Angle of the front wheels
	[SerializeField]
	public float maxSteerAngle = 30;

	// Touch Input
	[SerializeField]
	public TorqueInput touchInput;

	// Brake Switch
	[SerializeField]
	public bool brake;
	
	// Wheel Colliders
	public WheelCollider wheelFL, wheelFR, wheelBL, wheelBR;
	
	// Wheel Meshes
	public GameObject flWheel, frWheel, blWheel, brWheel;
	
	// Gears
	[SerializeField]
	public int currentGear;
	
	// Prepare Wheel Meshes
	private GameObject w_f_l, w_f_r, w_b_l, w_b_r;
		
	// Moving Forward ?
	private float localVelocityZ;
	private float worldVelocityZ;

	// Current Speed
	[HideInInspector]
	public float currSpeed;	

	[HideInInspector]
	public Vector3 localVel;

	
	void Start () {
		// Prepare Meshes
		w_f_l = flWheel;
		w_f_r = frWheel;
		w_b_l = blWheel;
		w_b_r = brWheel;
	}
	
	void  Update (){
		// Get Inputs from user
		GetInput();
		
		// Calculate Current Speed
		currSpeed = 2*22f/7*wheelBL.radius*wheelBL.rpm*60/1000;

		// Gas is dropped once the speed cap is passed, but braking and reversing still act above
		// the cap.
		if (vertical>0 && currSpeed > maxSpeed) {
			vertical = 0;
		}
		
		// Put Wheels into Right order
		PutWheelsIntoOrder();

		// Velocity in the car's own frame, so z is forward speed and x is sideways slip.
		localVel = transform.InverseTransformDirection(rigidbody.velocity);
	}

	// Update -> Get Inputs from the player 
	void  GetInput (){
	}
	
	// The physics step runs the engine
	void  FixedUpdate (){
		Move();
	}
	
	// Function to move our car
	// Updater is our engine
	void  Move (){
		// Calculate Current Speed
		currSpeed = 2*22f/7*wheelBL.radius*wheelBL.rpm*60/1000;
		
		// Calcutage Local Velocityu
		localVelocityZ = transform.InverseTransformDirection(rigidbody.velocity).z;
		worldVelocityZ = rigidbody.velocity.z;
		CalculateEngineTorque();
		
	}
	
	// Torque Calculator according to Current Speed
	void  CalculateEngineTorque (){
		wheelBL.motorTorque = vertical * motorMax;
		wheelBR.motorTorque = vertical * motorMax;
		wheelFL.steerAngle = Mathf.Clamp(horizontal, -1, 1) * maxSteerAngle;
		wheelFR.steerAngle = Mathf.Clamp(horizontal, -1, 1) * maxSteerAngle;
	}
	
	
	/// <summary>
	/// Copies each collider's pose onto its mesh and then turns the mesh 90 degrees about z so the
	/// wheel model stands upright. Left and right wheels combine steer angle and z with opposite
	/// signs.
	/// </summary>
	void  PutWheelsIntoOrder (){
		// Only the front-left mesh is checked; the other three are assumed to be set whenever it
		// is.
		if (w_f_l != null) {
			// Back left
			w_b_l.transform.position = wheelBL.transform.position;
			w_b_l.transform.rotation = wheelBL.transform.rotation;
			w_b_l.transform.eulerAngles = new Vector3(
				w_b_l.transform.eulerAngles.x,
				wheelBL.steerAngle - w_b_l.transform.eulerAngles.z,
				w_b_l.transform.eulerAngles.z
				);
			w_b_l.transform.Rotate (0f,w_b_l.transform.rotation.y,90f);
			
			// Back right
			w_b_r.transform.position = wheelBR.transform.position;
			w_b_r.transform.rotation = wheelBR.transform.rotation;
			w_b_r.transform.eulerAngles = new Vector3(
				w_b_r.transform.eulerAngles.x,
				wheelBR.steerAngle + w_b_r.transform.eulerAngles.z,
				w_b_r.transform.eulerAngles.z
				);
			w_b_r.transform.Rotate (0f,w_b_r.transform.rotation.y,90f);
			
			// Front left
			w_f_l.transform.position = wheelFL.transform.position;
			w_f_l.transform.rotation = wheelFL.transform.rotation;
			w_f_l.transform.eulerAngles = new Vector3(
				w_f_l.transform.eulerAngles.x,
				wheelFL.steerAngle - w_f_l.transform.eulerAngles.z,
				w_f_l.transform.eulerAngles.z
				);
			w_f_l.transform.Rotate (0f,w_f_l.transform.rotation.y,90f);
			
			// Front right
			w_f_r.transform.position = wheelFR.transform.position;
			w_f_r.transform.rotation = wheelFR.transform.rotation;
			w_f_r.transform.eulerAngles = new Vector3(
				w_f_r.transform.eulerAngles.x,
				wheelFR.steerAngle + w_f_r.transform.eulerAngles.z,
				w_f_r.transform.eulerAngles.z
				);
			w_f_r.transform.Rotate (0f,w_f_r.transform.rotation.y,90f);
		}
	}
	
	void  ChangeWheelsPosition (){
		w_f_l.transform.Rotate(Vector3.down,100*Time.deltaTime);
		w_f_r.transform.Rotate(Vector3.down,100*Time.deltaTime);
		w_b_l.transform.Rotate(Vector3.down,100*Time.deltaTime);
		w_b_r.transform.Rotate(Vector3.down,100*Time.deltaTime);
	}
}
