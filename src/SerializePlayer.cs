/*
 * Sets up a networked player. Only the instance this client owns is moved to its start point, gets
 * its movement and shader-height scripts enabled, and has the main camera wired to follow it.
 * Every instance draws its name above itself.
 */
using UnityEngine;
using UnityEngine.Networking;
public class SerializePlayer : NetworkBehaviour
{
    public string pName = "Netter";
    // Use this for initialization
    void Start()
    {
        if (isLocalPlayer) {
            transform.position = new Vector3(-10, 1, 14);
            this.GetComponent<PlayerControl>().enabled = true;
            this.GetComponent<ShaderHeightControl>().enabled = true;
            this.GetComponent<PlayerControl>().gameCam = Camera.main.GetComponent<CameraClass>();
            Camera.main.GetComponent<CameraClass>().target = this.transform;
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    private void OnGUI()
    {
        Vector3 playerNameScreenPos = Camera.main.WorldToScreenPoint(new Vector3(transform.position.x, transform.position.y + 1.48f, transform.position.z));
        // GUI y counts from the top, so the screen y is flipped using the camera's pixel height.
        GUI.Label(new Rect(playerNameScreenPos.x - 20, Camera.main.pixelHeight - playerNameScreenPos.y - 20, 80, 20), pName);
    }
}
