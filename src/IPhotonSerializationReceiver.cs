/// <summary>
/// Takes the updates a PhotonView's observed component reads and writes in OnPhotonSerializeView.
/// </summary>
public interface IPhotonSerializationReceiver
{
	void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info);
}
