/*
 * Synchronises one networked ship. Awake marks the object as local or remote from photonView
 * ownership and gives camera control only to the local copy. OnPhotonSerializeView writes and
 * reads six values in a fixed order: target view ID, primary fire, secondary fire, health,
 * position and rotation. Writer and reader must keep this same order and the same types. Remote
 * copies ease toward the last pose they received in Update.
 */
using UnityEngine;

public class bBPhotonNetworkPlayer : Photon.MonoBehaviour
{
	private Player PlayerScr;
	private VehShip VehicleScr;
	private FireableObjects FireableScr;
    
    private Vector3 correctPlayerPos = Vector3.zero;
    private Quaternion correctPlayerRot = Quaternion.identity;

    void Awake ()
    {
        PlayerScr = GetComponent<Player>();
        VehicleScr = GetComponent<VehShip>();
		FireableScr = GetComponent<FireableObjects>();
        if (photonView.isMine)
        {
			VehicleScr.EnableCameraControl();
			VehicleScr._isGlobalPlayer = true;
			PlayerScr.IsGlobalPlayer = true;
			PlayerScr.IsNetPlayer = false;
        }
        else
        {
			VehicleScr._isGlobalPlayer = false;
			PlayerScr.IsGlobalPlayer = false;
			PlayerScr.IsNetPlayer = true;
        }
        gameObject.name = PhotonNetwork.playerName;
    }

    void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info)
    {
        if (stream.isWriting)
        {
			int targetViewID = 0;
			// The reader treats 0 as "no target", so it is sent when there is no target or the
			// target has no PhotonView.
			if(VehicleScr._vehicleTarget != null && VehicleScr._vehicleTarget.GetPhotonView() != null)
			{
				targetViewID = VehicleScr._vehicleTarget.GetPhotonView().viewID;
			}
			
			stream.SendNext(targetViewID);
            // The writer sends IsFiring() here, and the reader stores it in _controlFirePrimary.
            stream.SendNext(VehicleScr.IsFiring());
            stream.SendNext(VehicleScr._controlFireSecodary);
            stream.SendNext(FireableScr._health);
            stream.SendNext(transform.position);
            stream.SendNext(transform.rotation);
			

		}
		else
		{
			GameObject target = null;
			// Each cast must match the type written in that position.
			int id = (int)stream.ReceiveNext();
			if(id != 0)
			{
				// If the view is not found on this client, the target stays null.
				PhotonView targetView = PhotonView.Find(id);
				if(targetView != null)
					target = targetView.gameObject;
			}
			VehicleScr._vehicleTarget = target;
			
    		VehicleScr._controlFirePrimary = (bool)stream.ReceiveNext();
    		VehicleScr._controlFireSecodary = (bool)stream.ReceiveNext();
			FireableScr._health = (float)stream.ReceiveNext();
            correctPlayerPos = (Vector3)stream.ReceiveNext();
            correctPlayerRot = (Quaternion)stream.ReceiveNext();

		}
    }

    void Update ()
    {
        if (!photonView.isMine)
        {
            // Each frame covers a deltaTime share of the remaining gap. At 60 fps that is about
            // 1/60 of the distance, so the copy trails behind without overshooting.
            transform.position = Vector3.Lerp(transform.position, correctPlayerPos, Time.deltaTime);
            transform.rotation = Quaternion.Lerp(transform.rotation, correctPlayerRot, Time.deltaTime);
        }
    }
}
