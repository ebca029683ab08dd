/*
 * Keeps a list of CharacterData assets loaded from a Resources folder, plus one current
 * CharacterData that every property reads and writes through. LoadAllCharacterData fills the list,
 * and LoadCharacterByID then picks the current record from it; ClearCharacterData instead starts a
 * blank one. One of those two must run before any property or Set/Get method, since each of them
 * dereferences characterData. Each Get method flattens one group of fields into a string array, in
 * the same order as the parameters of its Set counterpart.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterDataController
{
	#region variabel
	/// <summary>
	/// Grows with each LoadAllCharacterData call and is emptied only by ClearLoadedData.
	/// </summary>
	private List<CharacterData> characterDataList;
	/// <summary>
	/// Current record, null until LoadCharacterByID finds a match or ClearCharacterData runs; every
	/// property below reads or writes this object.
	/// </summary>
	protected CharacterData characterData;

	public CharacterDataController()
	{
		characterDataList = new List<CharacterData> ();
	}
	#endregion

	#region Path
	protected string fileFullPath{ get; set;}
	protected string fileShortPath{ get; set;}
	
	/// <summary>
	/// fileShortPath is relative to a Resources folder, as Resources.LoadAll expects; fileFullPath
	/// is the same folder seen from the project root. Subclasses can override this to point at
	/// another folder.
	/// </summary>
	public virtual void SetPath()
	{		
		fileFullPath = "Assets/Resources/Data/Character/";
		fileShortPath = "Data/Character/";		
	}
	#endregion

	#region All character list
	public void LoadAllCharacterData()
	{
		// Both paths are reset to the base character folder here, so a folder chosen by an
		// overridden SetPath is not used for loading.
		fileFullPath = "Assets/Resources/Data/Character/";
		fileShortPath = "Data/Character/";
		
		// LoadAll returns every asset under Resources/Data/Character, and the cast throws if any
		// of them is not a CharacterData. Entries are appended without clearing, so a second call
		// adds each asset again unless ClearLoadedData runs in between.
		Object[] all = Resources.LoadAll(fileShortPath);			
		for(int i = 0; i < all.Length; i++)
		{ 
			characterDataList.Add( (CharacterData)all[i] ); 
		}
	}
	
	/// <summary>
	/// Linear search where the first match wins. With no match, characterData keeps its previous
	/// value, which may still be null.
	/// </summary>
	public void LoadCharacterByID(int _id)
	{
		foreach(CharacterData data in characterDataList){
			if( data.ID == _id ){
				characterData = data;
				break;
			}
		}
	}
	#endregion
	
	#region Character Identity (data)
	public int ID{
		get{ return characterData.ID; }
		set{ characterData.ID = value; }
	}
	
	public string FileName{
		get{ return characterData.FileName; }
		set{ characterData.FileName = value; }
	}
	
	public string FullName{
		get{ return characterData.FullName; }
		set{ characterData.FullName = value; }
	}
	
	public string ShortName{
		get{ return characterData.ShortName; }
		set{ characterData.ShortName = value; }
	}

	public Country Country{
		get{ return characterData.Country; }
		set{ characterData.Country = value; }
	}

	public int Level{
		get{ return characterData.Level; }
		set{ characterData.Level = value; }
	}

	public int UnlockAt{
		get{ return characterData.UnlockAt; }
		set{ characterData.UnlockAt = value; }
	}
	
	/// <summary>
	/// Writes through the properties, so characterData must already be set.
	/// </summary>
	public void SetCharacterIdentity(int _ID, string _fileName, string _fullName, string _shortName, Country _country, int _level, int _unlockAt)
	{	
		this.ID = _ID;
		this.FileName = _fileName;
		this.FullName = _fullName;
		this.ShortName = _shortName;
		this.Country = _country;
		this.Level = _level;
		this.UnlockAt = _unlockAt;
	}

	/// <summary>
	/// Element order is ID, FileName, FullName, ShortName, Country, Level, UnlockAt, the same order
	/// as the parameters of SetCharacterIdentity.
	/// </summary>
	public string[] GetCharacterIdentity()
	{
		return new string[] {
			this.ID.ToString(), 
			this.FileName, 			
			this.FullName, 
			this.ShortName, 
			this.Country.ToString(), 
			this.Level.ToString(),
			this.UnlockAt.ToString()
		};
	}

	#endregion

	#region Character Stat (data)
	public int Offense{
		get{ return characterData.Offense; }
		set{ characterData.Offense = value; }
	}
	
	public int Defense{
		get{ return characterData.Defense; }
		set{ characterData.Defense = value; }
	}
	
	public int Accuracy{
		get{ return characterData.Accuracy; }
		set{ characterData.Accuracy = value; }
	}
	
	/// <summary>
	/// The three affected values have no wrapper property here, so they are written straight onto
	/// characterData.
	/// </summary>
	public void SetCharacterStat(int _offense, int _defense, int _accuracy, int _affectedO, int _affectedD, int _affectedA)
	{		
		this.Offense = _offense;
		this.Defense = _defense;
		this.Accuracy = _accuracy;
		characterData.AffectedOffense = _affectedO;
		characterData.AffectedDefense = _affectedD;
		characterData.AffectedAccuracy = _affectedA;
	}
	
	/// <summary>
	/// The order matches SetCharacterStat: base offense, defense and accuracy first, then the three
	/// affected values.
	/// </summary>
	public string[] GetCharacterStat()
	{
		return new string[]{
			this.Offense.ToString(),
			this.Defense.ToString(),
			this.Accuracy.ToString(),
			characterData.AffectedOffense.ToString(),
			characterData.AffectedDefense.ToString(),
			characterData.AffectedAccuracy.ToString()
		};
	}

	#endregion
	
	#region Character Customization (data)
	public int BodySize{
		get{ return characterData.BodySize; }
		set{ characterData.BodySize = value; }
	}
	
	public int Hair{
		get{ return characterData.Hair; }
		set{ characterData.Hair = value; }
	}
	
	public int HairColor{
		get{ return characterData.HairColor; }
		set{ characterData.HairColor = value; }
	}
	
	public int Head{
		get{ return characterData.Head; }
		set{ characterData.Head = value; }
	}
	
	public int BodyColor{
		get{ return characterData.BodyColor; }
		set{ characterData.BodyColor = value; }
	}
	
	public void SetCharacterCustom(int _bodySize, int _hair, int _hairColor, int _head, int _bodyColor)
	{
		this.BodySize = _bodySize;
		this.Hair = _hair;
		this.HairColor = _hairColor;
		this.Head = _head;
		this.BodyColor = _bodyColor;
	}
	
	public string[] GetCharacterCustom()
	{
		return new string[]{
			this.BodySize.ToString(),
			this.Hair.ToString(),
			this.HairColor.ToString(),
			this.Head.ToString(),
			this.BodyColor.ToString()
		};
	}

	#endregion
	#region Character Equipment (data)
	public int Jersey{
		get{ return characterData.Jersey; }
		set{ characterData.Jersey = value; }
	}

	public int Pant{
		get{ return characterData.Pant; }
		set{ characterData.Pant = value; }
	}

	public int Shoe{
		get{ return characterData.Shoe; }
		set{ characterData.Shoe = value; }
	}

	public int Racquet{
		get{ return characterData.Racquet; }
		set{ characterData.Racquet = value; }
	}

	public void SetCharacterEquipment(int _jersey, int _pant, int _shoe, int _racquet)
	{
		this.Jersey = _jersey;
		this.Pant = _pant;
		this.Shoe = _shoe;
		this.Racquet = _racquet;
	}

	public string[] GetCharacterEquipment()
	{
		return new string[]{
			this.Jersey.ToString(),
			this.Pant.ToString(),
			this.Shoe.ToString(),
			this.Racquet.ToString()
		};
	}
	#endregion

	#region Multiplayer Data
	public int MultiplayerWin{
		get{ return characterData.multiplayerWin; }
		set{ characterData.multiplayerWin = value; }
	}	
	
	public int MultiplayerLose{
		get{ return characterData.multiplayerLose; }
		set{ characterData.multiplayerLose = value; }
	}		

	public void SetMultiplayerData(int _win, int _lose)
	{
		this.MultiplayerWin = _win;
		this.MultiplayerLose = _lose;
	}

	public string[] GetMultiplayerData()
	{
		return new string[]{
			this.MultiplayerWin.ToString(),
			this.MultiplayerLose.ToString()
		};
	}
	#endregion

	#region Character Availability (data)
	public bool IsAvailable{
		get{ return characterData.IsAvailable; }
		set{ characterData.IsAvailable = value; }
	}
	
	public bool IsUnlocked{
		get{ return characterData.IsUnlocked; }
		set{ characterData.IsUnlocked = value; }
	}
	
	/// <summary>
	/// bool.ToString yields "True" or "False". There is no Set counterpart; the two flags are
	/// changed through their properties.
	/// </summary>
	public string[] GetCharacterAvailability()
	{
		return new string[]{ this.IsAvailable.ToString(), this.IsUnlocked.ToString() };
	}
	
	#endregion

	#region other function

	/// <summary>
	/// Returns the same instance the properties use, so edits made through the result also show up
	/// through this controller.
	/// </summary>
	public CharacterData GetCharacterData()
	{
		return characterData;
	}

	public void ClearCharacterData()
	{
		// CreateInstance gives a new object with default field values; it is not added to
		// characterDataList.
		characterData = ScriptableObject.CreateInstance<CharacterData>();
	}
	
	public void ClearLoadedData()
	{
		characterDataList.Clear();
	}
	
	/// <summary>
	/// Returns the live list, so changes the caller makes affect later LoadCharacterByID lookups.
	/// </summary>
	public List<CharacterData> GetCharacterDataList()
	{
		return characterDataList;
	}
	
	#endregion
}
