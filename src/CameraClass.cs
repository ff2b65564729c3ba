using UnityEngine;

public class CameraClass : MonoBehaviour {
	
	private const float deg = Mathf.Deg2Rad; // 1 Degree in Radians
	public Transform target;
	private float zoomTarget = DEFAULT_ZOOM;
	private float zoomVel;
	private const float distance = 5f;
	private const float zoomMax = 10f;//camera will zoom OUT to this value
	private const float zoomMin = 4f;//camera will zoom IN to this value
	private float angle;  				// Angle which controls the camera position around the target.
	private float targetangle;  		// Target Angle.
	private const float DEFAULT_ANGLE = 45f; //Default Angle
	private float currentVel;			// Current velocity (Used by C# internally)
	private float targetHeight;			// Target Height which controls where the camera is looking 
	private float curHeight;			// Current Height
	private float verticalVel;			// Current velocity (Used by C# internally)
	private const float DEFAULT_ZOOM = 8f;
	private float yoffset = 1.8f;//orthographic size diveded by yoffset to make camera not straight onw
	private Vector3 point;

	const float twoPi = 2.0f * Mathf.PI;  				// The constant -- thank gosh it's in C# ;P
	const float deg45 = 0.785398185f;					// 45 Degrees in Radians
	bool allowSmoothRot = false;						// Whether to perform a smooth rotation

	// Use this for initialization
	void Start () {
		angle = deg45;
		targetangle = angle;
		
		point = target.transform.position;
		
		curHeight = point.y; 
		targetHeight = curHeight;

        transform.LookAt(new Vector3(point.x, point.y - 0.5f, point.z)); //sets the camera to look at the target when it starts
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetButtonDown("Camera Reset")){
			// Resetting to 2π + 45° when past π keeps the damped turn going the short way instead
			// of unwinding a full circle.
			if(angle <= Mathf.PI && angle != deg45) {
				targetangle = deg45;
			} else if(angle > Mathf.PI && angle != deg45) {
				targetangle = twoPi + deg45;
			}
			zoomTarget = DEFAULT_ZOOM;
		}//end reset cam
		if(Input.GetButtonDown("Camera Left")) {
			targetangle += deg45;
			allowSmoothRot = false;
		}
		if(Input.GetButtonDown("Camera Right")) {
			targetangle -= deg45;
			allowSmoothRot = false;
		}
		if(Input.GetButton("Camera Left"))
		{
			if(allowSmoothRot) { angle += deg; }
			// Holding a rotate key chains 45° targets: once within 5° of the current target the
			// next one is queued and per-frame stepping of one degree begins.
			if(angle >= targetangle - 5f*deg) {
				targetangle += deg45;
				allowSmoothRot = true;
			}
		} else if(Input.GetButton("Camera Right")) {
			if(allowSmoothRot) { angle -= deg; }
			if(angle <= targetangle + 5f*deg) {
				targetangle -= deg45;
				allowSmoothRot = true;
			}
		}
		if(Input.GetButton("Camera Zoom In") && zoomTarget > zoomMin) {
			// Zoom only steps again once the size has nearly reached the previous target, so a
			// held key moves in steps of 2.
			if(GetComponent<Camera>().orthographicSize < zoomTarget + 0.25f)
			{
				zoomTarget -= 2;
			}
		}else if(Input.GetButton("Camera Zoom Out"))
		{
			if(zoomTarget < zoomMax)
			{
				if(GetComponent<Camera>().orthographicSize > zoomTarget - 0.25f)
				{
					zoomTarget += 2;
				}
			}
		}
		if(GetComponent<Camera>().orthographicSize != zoomTarget)
		{
			GetComponent<Camera>().orthographicSize = Mathf.SmoothDamp (GetComponent<Camera>().orthographicSize, zoomTarget, ref zoomVel, 0.1f, 8f, Time.deltaTime);
			// SmoothDamp approaches but never lands exactly, so it snaps within 0.001 to stop the
			// inequality test from running forever.
			if(GetComponent<Camera>().orthographicSize < zoomTarget + 0.001f && GetComponent<Camera>().orthographicSize > zoomTarget - 0.001f){
				GetComponent<Camera>().orthographicSize = zoomTarget;
			}
		}

		updateCamera (true);
	}

	public void updateCamera(bool applyRotation){
		// Auto-settling is skipped only while a held rotate key is driving smooth rotation.
		if(!allowSmoothRot || !Input.GetButton("Camera Left") && !Input.GetButton("Camera Right")){
                if (angle != targetangle)
                {
                    if (applyRotation)
                    {
                        angle = Mathf.SmoothDampAngle(angle, targetangle, ref currentVel, 0.2f, 8f, Time.deltaTime);
                    }
                }
                if (angle < targetangle + 0.001f && angle > targetangle - 0.001f)
                {

                    angle = targetangle;
                    // Wrapping into 0..2π happens only once the angle has settled, so the damping
                    // never sees a jump across the wrap point.
                    angle = Mathf.Repeat(angle, twoPi);
                    targetangle = angle;
                    allowSmoothRot = false;
                }
		}
		
		point = target.transform.position;
        float xOffset = Mathf.Sin(angle) * distance;
        float zOffset = Mathf.Cos(angle) * distance;

		targetHeight = point.y;
	
		curHeight = Mathf.SmoothDamp(curHeight, targetHeight, ref verticalVel, 0.5f, 16f, Time.deltaTime);
		
		// Height above the target grows with zoom; at size 8 the camera sits 8 / 1.8 ≈ 4.44 above
		// the smoothed height.
		transform.position = new Vector3(point.x + xOffset, curHeight + GetComponent<Camera>().orthographicSize / yoffset, point.z + zOffset);
		
		transform.LookAt(new Vector3 (point.x, curHeight - 0.5f, point.z)); //sets the camera to look at the target perpetually
	}

	/// <summary>
	/// Heading offset by whole 45° steps, wrapped to 0..2π; for example angle 0 and steps 3 give
	/// 3π/4.
	/// </summary>
	public float getDirection(int steps){
        return Mathf.Repeat(angle + (deg45 * steps), twoPi);
	}
	public float getAngle(){
		return angle;
	}
}
