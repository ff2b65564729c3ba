using UnityEngine;

[ExecuteInEditMode]
public class ShaderHeightControl : MonoBehaviour {
	private float targetHeight;			// Target Height
	private float curHeight;			// Current Height
	private float verticalVel;			// Current velocity (Used by C# internally)

	// Use this for initialization
	void Start () {
		curHeight = transform.position.y; //nice and easy
	}
	
	// Update is called once per frame - height isn't super accurate, but looks close enough to mimic a height plane.
	void Update () {
		targetHeight = transform.position.y;
		// Smoothing the height makes the shader plane lag behind jumps and steps instead of
		// snapping.
		curHeight = Mathf.SmoothDamp(curHeight, targetHeight, ref verticalVel, 0.3f, 12f, Time.deltaTime);
		
		// The height sent to shaders sits one unit below the smoothed position.
		Shader.SetGlobalVector("_Player", new Vector3(transform.position.x, curHeight - 1f, transform.position.z));
	}
}
