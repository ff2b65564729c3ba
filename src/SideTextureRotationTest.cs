using UnityEngine;

public class SideTextureRotationTest : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    // wrap the texture when it gets out of range
		this.GetComponent<Renderer>().material.mainTexture.wrapMode = TextureWrapMode.Repeat;
	}
	
	// Update is called once per frame
	void Update () {
		// offset the texture by half the platform's rotation
	    Vector2 offset = new Vector2(-(this.transform.eulerAngles.y/180) ,0);
	    // One full turn shifts the texture by 2 units; with Repeat wrapping this looks continuous.
	    this.GetComponent<Renderer>().material.SetTextureOffset ("_MainTex", offset);
	}
}
