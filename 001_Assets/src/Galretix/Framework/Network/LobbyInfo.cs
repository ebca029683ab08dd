using System.Collections;

namespace Galretix.Framework.Network {
	/// <summary>A LAN room as its host announces it.</summary>
	public class LobbyInfo {
		public string RoomId;
		public string RoomName;
		public int MaxPlayer;
		public int ConnectedPlayer;
		public Hashtable CustomProperties = new Hashtable();

		/// <summary>Where the host's game server and join port are.</summary>
		public string IPAddress;
		public int Port;
		public string GameSetting;
	}
}
