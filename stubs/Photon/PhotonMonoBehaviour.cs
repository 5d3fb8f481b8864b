// Stand-in for Photon PUN classic's Photon.MonoBehaviour: a MonoBehaviour that reaches the PhotonView of its
// GameObject.
namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return PhotonView.Get(this); } }
	}
}
