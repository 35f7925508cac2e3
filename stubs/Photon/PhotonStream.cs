// Stand-in for PhotonStream (Photon PUN classic): the value list that OnPhotonSerializeView writes (SendNext) or reads (ReceiveNext) in order.
using System.Collections.Generic;

public class PhotonStream
{
	readonly bool write;
	readonly List<object> data;
	int readIndex;

	public PhotonStream(bool write, object[] incomingData)
	{
		this.write = write;
		data = incomingData != null ? new List<object>(incomingData) : new List<object>();
	}

	public bool isWriting { get { return write; } }

	public void SendNext(object obj)
	{
		if (!write) { UnityEngine.Debug.LogError("Error: you cannot write/send to a stream that is in reading mode."); return; }
		data.Add(obj);
	}

	public object ReceiveNext()
	{
		if (write) { UnityEngine.Debug.LogError("Error: you cannot read this stream that you are writing!"); return null; }
		return readIndex < data.Count ? data[readIndex++] : null;
	}
}
