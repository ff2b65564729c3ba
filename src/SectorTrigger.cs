using UnityEngine;

public class SectorTrigger : MonoBehaviour {
	public string sectorName;
    // Use this for initialization
    void Start () {
		// An empty name is replaced so PlayerControl can tell unnamed sectors apart and skip them.
		if(sectorName == string.Empty) // if you forgot to name the sector, it gets a placeholder name
        {
            sectorName = "<Nameless Sector>";
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
