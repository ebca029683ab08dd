// Photon view ids of the objects that register for RPCs (the in-game controller uses 1).
public static class RPCEvent
{
	public const int PRESETSTARTGAME = 2;
}
