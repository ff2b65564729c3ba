using UnityEngine;

[RequireComponent(typeof(CharacterController))]

public class PlayerControl : MonoBehaviour
{
	public CameraClass gameCam;
	public string curSector = string.Empty;
    public bool LEFT; //represents Left on d-pad, regardless of actual keypress
    public bool RIGHT;
    public bool UP;
    public bool DOWN;
    public Vector3 home;

    public Vector3 direction = Vector3.zero;
	private float run_tapTime = 0f; //Stores last time "Run" button was tapped (for toggling)
	private bool run_toggle = true;

	private float speed;
	private const float WALKSPEED = 3f;
	private const float RUNSPEED = 7f;

	public Vector2 analogOrigin;
	public Vector2 camOrigin;
	public int analogTouch = -1;
    public int camTouch = -1;
	private const float STEPHEIGHT = 0.25f;
	private const float run_doubleTapInterval = 0.25f; // Maximum time between taps for toggle to occur
    private const float PHEIGHT = 2f;
	
	private CharacterController controller;
	private Animator animator;

    public string debugtext = string.Empty;

    void Start()
    {
        controller = (CharacterController)gameObject.GetComponent("CharacterController");
        animator = (Animator)gameObject.GetComponent("Animator");
        home = transform.position;
    }
	
	void Update ()
    {
        debugtext = curSector;
        updateKeys(); // Sets LEFT, RIGHT, UP, DOWN
		
		// Set speed according to chosen gait (and run toggle mode)
		if(Input.GetButton("Run/Walk")) {
			if(run_toggle) {
				speed = WALKSPEED;
			} else {
				speed = RUNSPEED;
			}
		} else {
			if(run_toggle) {
				speed = RUNSPEED;
			} else {
				speed = WALKSPEED;
			}
		}//end speed toggle
		
		//Run double-tap toggle control
		if(Input.GetButtonDown("Run/Walk")){
			// A second tap within 0.25 s flips the toggle; the run_tapTime check stops a first
			// press near time zero from counting.
			if(Time.time - run_tapTime < run_doubleTapInterval && run_tapTime != 0) {
				run_toggle = !run_toggle;
			}
			run_tapTime = Time.time;
		}
        if (Input.GetButtonDown("Chat"))
        {
            transform.position = home;
        }
		
		// Find direction for player to face
		int xtap = 0;
		int ztap = 0;
        if (RIGHT) { xtap--; }
        if (LEFT) { xtap++; }
        if (UP) { ztap--; }
        if (DOWN) { ztap++; }
		
		if(xtap != 0 || ztap != 0) {
            // Atan2(x, z) of the tap counts gives a heading relative to the camera; adding the
            // camera angle turns it into world space.
            float tangle = Mathf.Atan2(xtap, ztap) + gameCam.getAngle(); // Final relative angle
			float finalAngle = tangle; // Placeholder for event of revised angle OOR platform
	
			// If the straight path lacks ground under all three probes, diagCheck tries 45° to
			// each side, returning 99 when neither works.
			if(!platCheck(tangle)) { //finds non-platform, and reassigns the value of finalAngle
                finalAngle = diagCheck(tangle);
			}
			
			if(finalAngle != 99f) { // If there was any option at all (either original or new), then finalAngle != 99f
	            // Facing uses the requested heading even when a diagonal was chosen; the motion
	            // itself comes from direction, set by platCheck.
	            Vector3 targetDir = new Vector3(Mathf.Sin(tangle), 0, Mathf.Cos(tangle));
	            transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.LookRotation (targetDir), 0.5f);
                transform.position += (direction * Time.deltaTime * speed); //move character
                updateHeight();
			} else { // no way on: the player stands
				direction = Vector3.zero;
			}
            // Passing false keeps the camera following the player without advancing its rotation
            // damping a second time this frame.
            gameCam.updateCamera(false);
		} else { // If nothing is pressed, then direction is zero/idle
            direction = Vector3.zero;
		}
		
		Animate();
	}
	
	void Animate() {
		// Rounding means a move vector shorter than 0.5 still shows the standing animation.
		if(Mathf.Round(direction.magnitude) == 0f){
			animator.Play("stand");
		} else {
			if(!animator.GetCurrentAnimatorStateInfo(0).IsName("run")) {
				animator.Play("run");
			}
		}
	}
	
	//Returns false if it isn't angled up and doesn't have platform
	bool platCheck(float tangle){
        RaycastHit[][] hits = new RaycastHit[3][]; // store collided platforms (one for each point being checked)
        Vector3[] points = new Vector3[3]; // stores centers to check
        bool[] trues = new bool[3];
        Vector3 centerDir = new Vector3(Mathf.Sin(tangle), 0, Mathf.Cos(tangle));
        Vector3 centerLDir = new Vector3(Mathf.Sin(tangle - 0.7853982f), 0, Mathf.Cos(tangle - 0.7853982f));
        Vector3 centerRDir = new Vector3(Mathf.Sin(tangle + 0.7853982f), 0, Mathf.Cos(tangle + 0.7853982f));

        float rad = controller.radius * 0.8f; // just inside the shell
        float maxDist = 4f;
        points[0] = transform.position + (centerDir * rad) + (Vector3.up * PHEIGHT * 0.5f);
        points[1] = transform.position + (centerRDir * rad) + (Vector3.up * PHEIGHT * 0.5f);
        points[2] = transform.position + (centerLDir * rad) + (Vector3.up * PHEIGHT * 0.5f);

        hits[0] = Physics.RaycastAll(points[0], Vector3.down, maxDist);
        hits[1] = Physics.RaycastAll(points[1], Vector3.down, maxDist);
        hits[2] = Physics.RaycastAll(points[2], Vector3.down, maxDist);

        for (int i = 0; i < trues.Length; i++)
        {
            if(hits[i].Length > 0)
            {
                for (int j = 0; j < hits[i].Length; j++)
                {
                    if (hits[i][j].collider.tag == "Platform") // if hit object is platform
                    {
                        // Sloped hits, those with a horizontal normal component, are allowed twice
                        // the usual step drop.
                        if (hits[i][j].distance - PHEIGHT <= STEPHEIGHT * 1.25f || (hits[i][j].normal.x != 0 || hits[i][j].normal.z != 0) && hits[i][j].distance - PHEIGHT <= STEPHEIGHT * 2.5f)
                        {
                            if (hits[i][j].distance - PHEIGHT < -STEPHEIGHT)
                            {
                                break; // platform is too far away
                            } else {
                                trues[i] = true; // found the platform, add the trues
                                if(i == 0) { // facing forward, so find normals
                                    // The double cross product projects the heading onto the
                                    // surface plane, so movement follows slopes.
                                    Vector3 newDir = Vector3.Cross(centerDir, hits[i][j].normal); // direction
                                    newDir = Vector3.Cross(hits[i][j].normal, newDir); //find angle
                                    direction = newDir.normalized;
                                    // Directions climbing more steeply than 0.5 are flattened so
                                    // the player does not shoot upward.
                                    if (direction.y > 0.5f)
                                    {
                                        direction = new Vector3(direction.x, 0, direction.z);
                                    }
                                }
                                break; // no need to check if there are more than one platform hits
                            }
                        }
                    }
                }
            }
        }
        if (trues[0] && trues[1] && trues[2]) // all the walls are validated
        {
            return true;
        }
        return false;
	}
	
	float diagCheck(float tangle){ //checks to its left and right for first available option
        tangle -= 0.7853982f;
		if(platCheck(tangle)){
			return tangle;
		} else {
            tangle += (2f * 0.7853982f);
			if(platCheck(tangle)){
				return tangle;
			} else {
		          return 99f;
			}
		}
    }

	Vector3 updateHeight()
	{
		// The starting height is one step below the feet, so any platform within a step of the
		// feet, above or below, can win.
		float height = transform.position.y - PHEIGHT*0.5f - STEPHEIGHT; //original height of ground
		Vector3 finalNormal = Vector3.zero;
	
		float spRad = 0.3f;
		Vector3 start = (transform.position + Vector3.up*(controller.height*0.5f)) - Vector3.up* spRad;
		float maxdist = PHEIGHT + STEPHEIGHT - spRad;

        RaycastHit[] hits = Physics.SphereCastAll(start, spRad, Vector3.down, maxdist); //sphere cast bellow us
        for (int i = 0; i < hits.Length; i++)
        {
            if (hits[i].collider.tag == "Platform") 		// object hit is platform (not wall or item)
            {
                if (hits[i].point.y > height)
                {							// and it is higher than current height
                    // Only surfaces within STEPHEIGHT of the feet count, and the highest one is
                    // used as the ground.
                    if (Mathf.Abs(hits[i].point.y - (transform.position.y - PHEIGHT*0.5f)) <= STEPHEIGHT) 	// is step accessible
                    {
                        height = hits[i].point.y; 			// finds the highest platform in range
                        finalNormal = hits[i].normal;			// sets normal to the highest platform
                    }
                }
            }
        }

		if(transform.position.y != height + PHEIGHT*0.5f){
            transform.position = new Vector3(transform.position.x, height + PHEIGHT*0.5f, transform.position.z);
            Vector3 newDir = Vector3.Cross(direction, finalNormal);			//this code rotates the object so it is aligned to the line perpendicular to the new normaal that is also perpendicular to it's local z axis
		    finalNormal = Vector3.Cross(finalNormal, newDir);
            return finalNormal.normalized;
		} else {
            return Vector3.zero;
        }
	}

	//INPUT TOOLS----------------------------------
	void updateKeys () {

        if (Input.touchCount > 0)
        { // is touching things

            debugtext += " | GOT TOUCH | ";

            for (int i = 0; i < Input.touchCount; i++)
            {


                Touch touch = Input.GetTouch(i);
                if (analogTouch == -1)
                {
                    // A touch on the left half of the screen becomes the analog stick and one on
                    // the right half the camera touch; the stored value is the finger id, which
                    // stays with the finger when other touches end.
                    if (touch.position.x <= Screen.width / 2)
                    {
                        debugtext += " | NEW ANALOG | ";
                        analogTouch = touch.fingerId;
                        analogOrigin = new Vector2(0f, 0f);
                    }
                }
                if (camTouch == -1)
                {
                    if (touch.position.x > Screen.width / 2)
                    {
                        debugtext += " | NEW CAM | ";
                        camTouch = touch.fingerId;
                        camOrigin = touch.position;
                    }
                }
                if (touch.fingerId == analogTouch)
                {
                    // Drags under 16 pixels per frame keep the last direction, so a resting thumb
                    // still holds the stick.
                    if (touch.deltaPosition.magnitude > 16)
                    {
                        analogOrigin = touch.deltaPosition;
                    }
                    if (touch.phase == TouchPhase.Ended)
                    {
                        analogTouch = -1;
                        debugtext += " | TERMINATED ANALOG | ";
                    }
                    debugtext += " | MODIFYING ANALOG | ";
                    // Sixteen sectors of 22.5°; each direction spans six of them, so adjacent
                    // directions overlap to allow diagonals.
                    float increment = 360f / 16f * Mathf.Deg2Rad;
                    float aangle = Mathf.Atan2(analogOrigin.normalized.y * -1, analogOrigin.normalized.x * -1);
                    aangle += Mathf.PI;
                    debugtext += " | ADIST: " + analogOrigin.magnitude + " | AANGLE: " + aangle + " | AX: " + analogOrigin.x + " | AY: " + analogOrigin.y;
                    LEFT = RIGHT = UP = DOWN = false; // the stick's sector alone sets them
                    // A stick not dragged yet has no angle, so it points nowhere.
                    if (analogOrigin.magnitude > 0 && (aangle >= 2f * Mathf.PI - (increment * 3f) && aangle < 2f * Mathf.PI || aangle >= 0 && aangle < increment * 3))
                    {
                        RIGHT = true; // D pad right = over right trigger
                    }
                    if (aangle >= increment && aangle < (increment * 7))
                    {
                        UP = true; // D pad up = over up trigger
                    }
                    if (aangle >= increment * 5f && aangle < increment * 11f)
                    {
                        LEFT = true; // D pad left = over left trigger
                    }
                    if (aangle >= increment * 9f && aangle < increment * 15f)
                    {
                        DOWN = true; // D pad down = over down trigger
                    }
                }


                if (camTouch == touch.fingerId && touch.phase == TouchPhase.Ended)
                {
                    camTouch = -1;
                }
            }
        }
        else
        {
            if (analogTouch != -1)
            {
                analogTouch = -1;
            }
        }
		
		// Keyboard axes overwrite the flags only while no analog touch is active, with a 0.2 dead
		// zone.
		if(analogTouch == -1)//only sets keys to true if analog is not being used
		{
		    LEFT = Input.GetAxis("Horizontal") < -0.2;
		    RIGHT = Input.GetAxis("Horizontal") > 0.2;
		    UP = Input.GetAxis("Vertical") > 0.2;
		    DOWN = Input.GetAxis("Vertical") < -0.2;
		}
	}

    void OnTriggerEnter(Collider other)
	{
		if(other.GetComponent("SectorTrigger") != null) {
		// Placeholder-named sectors are never reported, and re-entering the current sector is
		// ignored.
		if(((SectorTrigger)other.GetComponent("SectorTrigger")).sectorName != curSector && ((SectorTrigger)other.GetComponent("SectorTrigger")).sectorName != "<Nameless Sector>")
		{
			curSector = ((SectorTrigger)other.GetComponent("SectorTrigger")).sectorName;
			print(curSector);
		}
        }
	}
	
	void OnGUI () {
			GUI.Label(new Rect(0,0,Screen.width,Screen.height), debugtext);
	}
}
