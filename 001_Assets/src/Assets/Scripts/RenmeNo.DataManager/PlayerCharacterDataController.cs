/*
 * Converts a character's data to and from one text record and keeps it in PlayerPrefs. GetAllData
 * joins five field groups (identity, stats, customization, equipment, multiplayer), with commas
 * inside a group and '|' between groups. SetAllData splits that text back and feeds each group to
 * the base-class setters. SavePlayerData wraps the record with BinaryFormatter and base64 before
 * storing it, and LoadPlayerData reverses those steps before calling SetAllData.
 */
using UnityEngine;
using System.IO;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;

public class PlayerCharacterDataController : CharacterDataController
{
	public override void SetPath()
	{
		fileFullPath = "Assets/Resources/Data/Player/";
		
		fileShortPath = "Data/Player/";
	}
	
	public void LoadPlayerCharacterData()
	{
		// Resources.Load takes a path relative to a Resources folder without extension; the cast
		// throws if the asset found is not a CharacterData.
		characterData = (CharacterData)Resources.Load(fileShortPath+ "PlayerData");
	}
	
	public string GetAllData(CharacterData _data)
	{
		characterData = _data;
		return GetAllData();
	}
	
	public string GetAllData()
	{
		// This only logs; the method still reads every group afterwards.
		if(characterData == null)
		{
			Debug.Log("No data loaded in this instance...");
		}
		
		string[] identityArray = GetCharacterIdentity();
		string identityString = string.Join(",", identityArray);
		
		// Copies the stat strings element by element into a new array before they are joined.
		identityArray = System.Array.ConvertAll<string, string>(GetCharacterStat(), delegate(string element) 
		{
		    return element.ToString();
		});
		string statString = string.Join(",", identityArray);
		
		identityArray = GetCharacterCustom();
		string customString = string.Join(",", identityArray);
		
		identityArray = GetCharacterEquipment();
		string equipmentString = string.Join(",", identityArray);
		
		identityArray = GetMultiplayerData();
		string multiplayerString = string.Join(",", identityArray);
		
		// SetAllData reads at least seven, six, five, four and two values from these groups, in
		// this order, so no value may contain a comma or '|', or fields would shift on the split.
		return identityString + "|" + statString + "|" + customString + "|" + equipmentString + "|" + multiplayerString;
	}
	
	public void SetAllData(string _allData, CharacterData _data)
	{
		characterData = _data;
		
		SetAllData(_allData);
	}
	
	public void SetAllData(string allData)
	{
		string[] allDataArray = allData.Split('|');
		// Sized for five groups of up to seven values, the identity group being the largest. Cells
		// not filled stay null, and int.Parse of null throws, so a group shorter than its setter
		// expects fails below.
		string[,] tempDataArray = new string[5,7];
		
		for(int i = 0; i < allDataArray.Length; i++)
		{
			string[] curDataGroupArray = allDataArray[i].Split(',');
			
			for(int j = 0; j < curDataGroupArray.Length; j++)
			{
				tempDataArray[i, j] = curDataGroupArray[j];
			}
		}
		
		// Country is parsed from the enum member name or its numeric text.
		SetCharacterIdentity(int.Parse(tempDataArray[0, 0]), tempDataArray[0, 1], tempDataArray[0, 2], 
			tempDataArray[0, 3], (Country)System.Enum.Parse(typeof(Country), tempDataArray[0, 4]),
			int.Parse(tempDataArray[0, 5]), int.Parse(tempDataArray[0, 6]));
		
		SetCharacterStat(int.Parse(tempDataArray[1, 0]), int.Parse(tempDataArray[1, 1]), int.Parse(tempDataArray[1, 2]), 
			int.Parse(tempDataArray[1, 3]), int.Parse(tempDataArray[1, 4]), int.Parse(tempDataArray[1, 5]));
		
		SetCharacterCustom(int.Parse(tempDataArray[2, 0]), int.Parse(tempDataArray[2, 1]), 
			int.Parse(tempDataArray[2, 2]), int.Parse(tempDataArray[2, 3]), int.Parse(tempDataArray[2, 4]));
		
		SetCharacterEquipment(int.Parse(tempDataArray[3, 0]), int.Parse(tempDataArray[3, 1]), 
			int.Parse(tempDataArray[3, 2]), int.Parse(tempDataArray[3, 3]));
		
		SetMultiplayerData(int.Parse(tempDataArray[4, 0]), int.Parse(tempDataArray[4, 1]));
	}
	
	public string SerializeString(System.Object graphObj )
	{
		// Null yields an empty string, which DeserializeString maps back to null.
		if( null == graphObj )
			return string.Empty;
		
		MemoryStream oSerializedObject = new MemoryStream();
		BinaryFormatter oBinaryFormatter = new BinaryFormatter();
		oBinaryFormatter.Serialize( oSerializedObject, graphObj );
		
		return System.Convert.ToBase64String( oSerializedObject.GetBuffer() );
	}
	
	public System.Object DeserializeString( string serializedStr )
	{
		if (serializedStr == string.Empty)
			return null;
		
		byte[] aSerializedObject = System.Convert.FromBase64String( serializedStr );
		
		if (aSerializedObject.Length == 0)
			return null;
		
		BinaryFormatter oBinaryFormatter = new BinaryFormatter();
		// The binder lets only System.String through by type name; any other type in the payload
		// makes Deserialize throw SerializationException.
		oBinaryFormatter.Binder = new StringOnlyBinder();
		MemoryStream oSerializedObject = new MemoryStream( aSerializedObject ); // load the serialized data
		return oBinaryFormatter.Deserialize( oSerializedObject );    
		
	}
	
	private sealed class StringOnlyBinder : SerializationBinder
	{
		public override Type BindToType(string assemblyName, string typeName)
		{
			if(typeName == typeof(string).FullName)
				return typeof(string);
			
			throw new SerializationException("Unexpected type in player data: " + typeName);
		}
	}
	
	private void SavePlayerData()
	{
		string filedata = SerializeString( GetAllData());
		
		PlayerPrefs.SetString("PlayerData", filedata);
	}
	
	private void LoadPlayerData()
	{
		// GetString returns an empty string when the key is missing, so a first run stops at the
		// null check below and leaves the data as it is.
		string filedata = PlayerPrefs.GetString("PlayerData");
		
		string playerData = (string)DeserializeString(filedata);
		
		if (playerData == null)
			return;
		
		SetAllData(playerData);
	}
	
	
	public int AffectedOffense
	{
		// Effective stat is the base value plus the bonus stored beside it; the setter ignores
		// anything assigned.
		get { return characterData.Offense + characterData.AffectedOffense;}
		private set { }
	}
	
	public int AffectedDefense
	{
		get { return characterData.Defense + characterData.AffectedDefense;}
		private set { }
	}
	
	public int AffectedAccuracy
	{
		get { return characterData.Accuracy + characterData.AffectedAccuracy;}
		private set { }
	}
}
