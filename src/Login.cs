/*
 * Draws a Connect button. Clicking it creates a Photon peer bound to a PhotonServer listener, and
 * from then on the peer is serviced every frame and its status text is shown.
 */
using UnityEngine;
using ExitGames.Client.Photon;

public class Login : MonoBehaviour
{
    
    private PhotonServer _photonServer;
    
	// Use this for initialization
	void Start ()
    {
        // Keeps Update, and so the peer's servicing, running while the window is unfocused.
        Application.runInBackground = true;
        _photonServer = new PhotonServer();
	}
	
	// Update is called once per frame
	void Update ()
    {
        try
        {
            // Servicing starts only after Connect is pressed, because the peer is created and
            // connected there.
            if (isConnected)
            {
                _photonServer.Update();
            }
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
	}

    private void OnApplicationQuit()
    {
        try
        {
            _photonServer.Desconnect();
        }
        catch (System.Exception e)
        {
            Debug.Log(e);
        }
    }
    private bool isConnected;

    private void OnGUI()
    {
        if (GUI.Button(new Rect(5, 5, 200, 20), "Connect"))
        {
            PhotonPeer photonPeer = new PhotonPeer(_photonServer, false);
            _photonServer.Init(photonPeer, "localhost:5055", "PhotonIntro");
            isConnected = true;
        }

        GUI.Label(new Rect(5, 30, 100, 20), _photonServer.Status);
    }
}
