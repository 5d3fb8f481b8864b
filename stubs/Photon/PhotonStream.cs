// Stand-in for Photon PUN classic's PhotonStream: the values an observed component writes in OnPhotonSerializeView
// (SendNext), read back in the same order by the receiving side (ReceiveNext).
using System.Collections.Generic;

public class PhotonStream
{
	readonly bool write;
	readonly Queue<object> data;

	public PhotonStream(bool write, object[] incomingData)
	{
		this.write = write;
		data = incomingData == null ? new Queue<object>() : new Queue<object>(incomingData);
	}

	public bool isWriting { get { return write; } }
	public bool isReading { get { return !write; } }

	public void SendNext(object obj)
	{
		if (!write)
		{
			UnityEngine.Debug.LogError("Error: you cannot write/send to a stream that is in reading mode");
			return;
		}
		data.Enqueue(obj);
	}

	public object ReceiveNext()
	{
		if (write)
		{
			UnityEngine.Debug.LogError("Error: you cannot read this stream that you are writing!");
			return null;
		}
		return data.Count > 0 ? data.Dequeue() : null;
	}
}
