// Stand-in for Photon PUN's PhotonView, RPCs and serialization (in-process): an RPC whose targets
// include this client runs its [PunRPC] methods at once; messages for other devices are dropped.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

[AttributeUsage(AttributeTargets.Method)]
public class PunRPC : Attribute { }

public struct PhotonMessageInfo
{
	public readonly PhotonPlayer sender;
	public readonly PhotonView photonView;
	public PhotonMessageInfo(PhotonPlayer player, PhotonView view) { sender = player; photonView = view; }
}

// A writing stream collects what is sent (ToArray); a reading stream replays a list.
public class PhotonStream
{
	readonly List<object> data;
	int next;
	public PhotonStream(bool write, object[] incomingData)
	{
		isWriting = write;
		data = new List<object>(incomingData ?? new object[0]);
	}
	public bool isWriting { get; private set; }
	public bool isReading { get { return !isWriting; } }
	public void SendNext(object obj) { if (isWriting) data.Add(obj); else Debug.LogError("SendNext on a reading PhotonStream"); }
	public object ReceiveNext()
	{
		if (!isWriting) return data[next++];
		Debug.LogError("ReceiveNext on a writing PhotonStream");
		return null;
	}
	public object[] ToArray() { return data.ToArray(); }
}

public class PhotonView : MonoBehaviour
{
	public int viewID;
	public int ownerId;
	public PhotonPlayer owner { get { return PhotonPlayer.Find(ownerId); } }
	public int OwnerActorNr { get { return ownerId; } }
	public bool isMine { get { return ownerId == PhotonNetwork.player.ID || (owner == null && PhotonNetwork.isMasterClient); } }

	void Awake()
	{
		if (viewID == 0) viewID = PhotonNetwork.NewViewID(0);
		PhotonNetwork.views.Add(this);
	}

	void OnDestroy() { PhotonNetwork.views.Remove(this); }

	public void RPC(string methodName, PhotonTargets target, params object[] parameters)
	{
		// Buffered targets act as their plain ones, so nothing is kept for players who join later,
		// unlike PUN, which buffers such RPCs on the server.
		bool here = target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered && (target != PhotonTargets.MasterClient || PhotonNetwork.isMasterClient);
		Deliver(methodName, here, target.ToString(), parameters);
	}

	public void RPC(string methodName, PhotonPlayer targetPlayer, params object[] parameters)
	{
		Deliver(methodName, targetPlayer != null && targetPlayer.isLocal, targetPlayer == null ? "no player" : targetPlayer.ToString(), parameters);
	}

	void Deliver(string methodName, bool here, string to, object[] args)
	{
		if (PhotonNetwork.room == null) { Debug.LogWarning("RPCs can only be sent in rooms. Call of \"" + methodName + "\" dropped."); return; }
		if (!here) { Debug.Log("RPC " + methodName + " on view " + viewID + " for " + to + " goes to other devices: dropped"); return; }
		args = args ?? new object[0];
		bool found = false;
		foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>())
			foreach (MethodInfo m in PhotonNetwork.Methods(mb.GetType()))
			{
				if (m.Name != methodName || !m.IsDefined(typeof(PunRPC), true)) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] a = ps.Length == args.Length + 1 && ps[args.Length].ParameterType == typeof(PhotonMessageInfo)
					? args.Concat(new object[] { new PhotonMessageInfo(PhotonNetwork.player, this) }).ToArray() : args;
				if (ps.Length != a.Length || ps.Where((p, i) => a[i] != null && !p.ParameterType.IsInstanceOfType(a[i])).Any()) continue;
				found = true;
				try { m.Invoke(mb, a); }
				catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
				break;
			}
		if (!found) Debug.LogError("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with [PunRPC] taking " + args.Length + " arguments.");
	}
}

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		PhotonView pvCache;
		public PhotonView photonView { get { if (pvCache == null) pvCache = GetComponent<PhotonView>(); return pvCache; } }
	}
}
