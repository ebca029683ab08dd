/*
 * ScriptableObject asset describing one character: identity and names, country, level and unlock
 * threshold, base and affected stats, appearance part indices, availability flags, avatar and
 * dialog sprites with pre-match, win and lose lines, and a two-player win/loss tally. Public
 * fields are serialized into the asset.
 */
using UnityEngine;

public class CharacterData : ScriptableObject {

	public int ID;
	public string FileName = "default";
	public string FullName = "default";
	public string ShortName = "default";
	public Country Country;
	public int Level;
	public int UnlockAt;
	public int Offense;
	public int Defense;
	public int Accuracy;
	/// <summary>
	/// The affected stats are stored apart from Offense, Defense and Accuracy; nothing in this
	/// class derives one set from the other.
	/// </summary>
	public int AffectedOffense;
	public int AffectedDefense;
	public int AffectedAccuracy;
	
	public int BodySize;
	public int Hair;
	public int HairColor;
	public int Head;
	public int BodyColor;
	public int Jersey;
	public int Pant;
	public int Shoe;
	public int Racquet;
	
	public bool IsAvailable;
	public bool IsUnlocked;
	
	public Sprite avatar;
	public Sprite squareAvatar;
	public Sprite doubleAvatar;
	public Sprite doubleSquareAvatar;
	public Sprite dialogSprite;
	public string dialogPreMatch;
	public string dialogWin;
	public string dialogLose;
	public Sprite rewardSprite;
	public Sprite rewardDoubleSprite;

	//===========================
	//current usage for 2 player
	public int multiplayerWin;
	public int multiplayerLose;
	//============================
}
