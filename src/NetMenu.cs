using UnityEngine;

public class NetMenu : MonoBehaviour {


    public string connectionIP = "server.example";
	public int portNumber = 49009;
	
	private bool connected = false;
	
	void OnConnectedToServer () {
		connected = true;
	}
	
	void OnServerInitialized () {
		connected = true;
	}
	
	void OnDisconnectedFromServer () {
		connected = false;
	}
	
	void OnGUI () {
		GUILayout.Label ("\n");
		
		if(!connected) {
			if(GUILayout.Button ("Connect")) {
				// Connect and Host are offered only while not connected; the
				// connection callbacks set the flag.
				Network.Connect(connectionIP, portNumber);
			}
			
			if(GUILayout.Button ("Host")) {
				// Allows up to 4 connections and uses NAT punchthrough.
				Network.InitializeServer(4, portNumber, true);
			}
		} else {
			GUILayout.Label ("Connections: " + Network.connections.Length.ToString());
		}
	}
}
