using UnityEngine;

[System.Serializable]
[AddComponentMenu("Camera-Control/Key Mouse Orbit")]
public class SmoothLookAt : MonoBehaviour
{

	/// <summary>
	/// Orbit target; LateUpdate does nothing while it is unset.
	/// </summary>
	public Transform target;
	public float distanceMin=10f;
	public float distanceMax=15f;
	public float distanceInitial=12.5f;
	public float scrollSpeed = 1f;
	public float xSpeed = 250.0f;
	public float ySpeed = 120.0f;
	public int yMinLimit = -40;
	public int yMaxLimit = 80;
	private float x = 0.0f;
	private float y = 0.0f;
	private float distanceCurrent;

	public float startTime;                 //Time at which the swipe started.
	public Vector2 startPos;                //From where swipe starts.
	public bool left = false;
	public bool right = false;
	public bool upperLeft = false;
	public bool upperRight = false;

	public Matrix4x4 calibrationMatrix;

	// Use this for initialization
	void Start ()
	{
		calibrateAccelerometer();
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		distanceCurrent = distanceInitial;

		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}

	/// <summary>
	/// Swipe deltas are measured from the touch's Began position, not from the last frame, so
	/// holding a finger away from its start keeps adding to x and y every frame.
	/// </summary>
	void  Update ()
	{
		if (Input.touchCount > 0)
		{
			Touch touch = Input.touches[0];
			switch (touch.phase) {
			case TouchPhase.Began:
				startPos = touch.position;
				break;
			case TouchPhase.Moved:
				if (Mathf.Sign (touch.position.x - startPos.x) == 1) {
					// Dividing by 90 turns pixels into degrees: a 180-pixel swipe adds 2 degrees
					// per frame.
					x += (touch.position.x - startPos.x) / 90;
					right = true;
					left = false;
				} else if (Mathf.Sign (touch.position.x - startPos.x) == -1) {
					x += (touch.position.x - startPos.x) / 90;
					left = true;
					right = false;
				}
				// Swiping up lowers y (camera pitch), so the vertical drag is inverted.
				if (Mathf.Sign (touch.position.y - startPos.y) == 1) {
					y -= (touch.position.y - startPos.y) / 90;
					upperRight = true;
					upperLeft = false;
				} else if (Mathf.Sign (touch.position.y - startPos.y) == -1) {
					y -= (touch.position.y - startPos.y) / 90;
					upperLeft = true;
					upperRight = false;
				}
				break;
			case TouchPhase.Ended:
				break;	
			}	
		}
	}
	void LateUpdate()
	{



		if (target)
		{
		
			// Auto-orbit never stops: after any swipe it keeps drifting 0.7 degrees per frame
			// toward the last horizontal direction, otherwise 0.3 per frame leftward, so the speed
			// follows the frame rate.
			if (right)
				x+=0.7f;
			else if (left)
				x-=0.7f;
			else 
				x-=0.3f;
			
			distanceCurrent -= Input.GetAxis("Mouse ScrollWheel") * scrollSpeed;
			// Pinch zoom: spreading two fingers by 20 pixels in a frame moves the camera 10 units
			// closer, before the clamp.
			if (Input.touchCount > 1) {
				Touch touch0 = Input.GetTouch (0);
				Touch touch1 = Input.GetTouch (1);
				Vector2 touch0PrevPos = touch0.position - touch0.deltaPosition;
				Vector2 touch1PrevPos = touch1.position - touch1.deltaPosition;
				Vector2 touch0Pos = touch0.position;
				Vector2 touch1Pos = touch1.position;

				Vector2 prevVector = touch0PrevPos - touch1PrevPos;
				Vector2 currentVector = touch0Pos-touch1Pos;

				distanceCurrent -=(currentVector.magnitude - prevVector.magnitude) / 2f;
			}

			// Clamp after both scroll and pinch so neither can push the distance outside
			// distanceMin..distanceMax.
			distanceCurrent = Mathf.Clamp(distanceCurrent, distanceMin, distanceMax);
				
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			// Place the camera distanceCurrent units behind the target along the rotated forward
			// axis.
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distanceCurrent) + target.position;
			
			transform.rotation = rotation;
			transform.position = position;
		}
	}

	/// <summary>
	/// Wraps by only one turn before clamping, so an angle past plus or minus 720 stays out of the
	/// -360..360 range and the clamp alone bounds it.
	/// </summary>
	public static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}

	/// <summary>
	/// Reads the device tilt once, from Start; getAccelerometer uses this stored matrix until this
	/// is called again.
	/// </summary>
	public void calibrateAccelerometer()
	{
		Vector3 accel = Input.acceleration;

		//Creates a quaternion that rotates the downward vector onto the current acceleration.
		Quaternion rotate_quat = Quaternion.FromToRotation(new Vector3(0.0F, 0.0F, -1.0F), accel);

		//Initializes a TRS Matrix with no translation, the previously calculated quaternion and 
		// default scaling (no scaling). 
		Matrix4x4 matrix = Matrix4x4.TRS(Vector3.zero, rotate_quat, new Vector3(1.0F, 1.0F, 1.0F));

		//Inverts the previously generated Matrix so we can compensate for the initial device rotation.
		calibrationMatrix = matrix.inverse;
	}

	public Vector3 getAccelerometer(Vector3 accelerator)
	{ 
		//Multiplies the directional "query" with the inverted matrix. This generates a new (compensated) vector that represents 
		//device motion.
		return calibrationMatrix.MultiplyVector (accelerator);
	}

		
}
