// Stand-in for Unity's legacy networking (Network, MasterServer, HostData), which only the old
// NetworkManager script uses. Plain: no master server runs here, the host list stays empty and
// nothing connects anywhere.
namespace UnityEngine
{
	public class HostData
	{
		public string gameName = "";
		public int connectedPlayers, playerLimit;
	}

	public enum MasterServerEvent { HostListReceived }

	public class NetworkPlayer { }

	public static class Network
	{
		public static string natFacilitatorIP = "";
		public static int natFacilitatorPort;
		public static NetworkPlayer[] connections { get { return new NetworkPlayer[0]; } }
		public static bool isClient { get { return false; } }
		public static void InitializeServer(int connections, int listenPort, bool useNat) { Debug.Log("Network: no server is started here"); }
		public static void Connect(HostData host) { Debug.LogError("Network: nothing to connect to"); }
		public static void Connect(HostData host, string password) { Connect(host); }
		public static void Disconnect() { }
		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group) { return Object.Instantiate(prefab, position, rotation); }
	}

	public static class MasterServer
	{
		public static string ipAddress = "";
		public static int port;
		public static void RegisterHost(string gameTypeName, string gameName) { }
		public static void UnregisterHost() { }
		public static void RequestHostList(string gameTypeName) { }
		public static HostData[] PollHostList() { return new HostData[0]; }
	}
}

namespace UnityEngine.Networking
{
	// The namespace that NeverSleep imports; none of its members are used.
	public static class NetworkServer { }
}
