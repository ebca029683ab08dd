/*
 * Shared singleton holding a score, stadium ID and room ID for the waiting room.
 */
using UnityEngine;
using Galretix.Framework.Util;

public class MultiplayerWaitingData : Singleton<MultiplayerWaitingData> {

	public int Score;
	public int StadiunID;
	public string RoomID;

}
