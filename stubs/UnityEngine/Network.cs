// Stand-in for Unity's old Network class over plain TCP: a host listens and counts its peers, a
// client counts its host. Leaves out RPCs, state synchronisation, NAT punchthrough, the master
// server and passwords; nothing is sent over the connections.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
	public enum NetworkConnectionError { NoError, CreateSocketOrThreadFailure, ConnectionFailed }

	public struct NetworkPlayer { }

	public static class Network
	{
		static TcpListener listener;
		static int maxConnections;
		static readonly List<Socket> peers = new List<Socket>();

		/// <summary>On a host the peers connected now; on a client the host, while connected.</summary>
		public static NetworkPlayer[] connections { get { return new NetworkPlayer[peers.Count]; } }

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			try
			{
				listener = new TcpListener(IPAddress.Any, listenPort);
				listener.Start();
			}
			catch (SocketException)
			{
				listener = null;
				return NetworkConnectionError.CreateSocketOrThreadFailure;
			}
			maxConnections = connections;
			Host.SendToAll("OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			var socket = new Socket(SocketType.Stream, ProtocolType.Tcp);
			try
			{
				socket.Connect(IP, remotePort);
			}
			catch (SocketException)
			{
				socket.Dispose();
				return NetworkConnectionError.ConnectionFailed;
			}
			peers.Add(socket);
			Host.SendToAll("OnConnectedToServer");
			return NetworkConnectionError.NoError;
		}

		public static void Disconnect()
		{
			listener?.Stop();
			listener = null;
			peers.ForEach(p => p.Close());
			peers.Clear();
		}

		/// <summary>Each frame: accepts new peers, past the limit closes them, and drops closed ones.</summary>
		internal static void Check()
		{
			while (listener != null && listener.Pending())
			{
				Socket peer = listener.AcceptSocket();
				if (peers.Count < maxConnections)
					peers.Add(peer);
				else
					peer.Close();
			}
			foreach (Socket peer in peers.Where(p => p.Poll(0, SelectMode.SelectRead) && p.Available == 0).ToList())
			{
				peer.Close();
				peers.Remove(peer);
				if (listener == null)
					Host.SendToAll("OnDisconnectedFromServer");
			}
		}
	}
}

namespace UnityEngine.Networking
{
	public class NetworkBehaviour : MonoBehaviour
	{
		/// <summary>Set by the host when it spawns the player.</summary>
		public bool isLocalPlayer;
	}
}
