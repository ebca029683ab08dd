// The Photon regions the online lobby offers; PhotonServerList names their master servers.
public enum PhotonServer
{
	ASIA,
	EU,
	JAPAN,
	US
}
