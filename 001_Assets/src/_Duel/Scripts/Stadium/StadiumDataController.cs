/*
 * Loads StadiumData assets from Resources under Data/Stadium, either one at a time by 1-based ID
 * through a fixed name table or all together into a list. It exposes the single loaded asset's
 * fields through pass-through properties, which dereference stadiumAsset, so a successful
 * LoadStadiumData call must come first.
 */
using System.Xml.Serialization;
using UnityEngine;
using System.Collections.Generic;

public class StadiumDataController
{
	StadiumData stadiumAsset;
	List<StadiumData> stadiumAssetList;

	public StadiumDataController()
	{
		stadiumAssetList = new List<StadiumData>();
	}

	/// <summary>
	/// Entry i names the asset for ID i+1.
	/// </summary>
	readonly string[] stadiumSequence = 
	{
		"Malaysia",
		"German",
		"Denmark",
		"China",
		"England",
		"Korea",
		"Spain",
		"Singapore",
		"India",
		"Russia",
		"Thailand",
		"Vietnam",
		"France",
		"Indonesia",
		"Japan",
		"America",
	};

	/// <summary>
	/// ID 1 loads "Malaysia" and ID 16 loads "America". IDs outside 1..stadiumSequence.Length log a
	/// message and keep the previously loaded asset.
	/// </summary>
	public void LoadStadiumData(int ID)
	{
		if(ID < 1 || ID > stadiumSequence.Length)
		{
			Debug.Log("Stadium ID not valid ...");
			return;
		}

		stadiumAsset = (StadiumData)Resources.Load("Data/Stadium/" + stadiumSequence[ID- 1]);
	}

	/// <summary>
	/// Appends without clearing, so a second call duplicates entries; any asset in the folder that
	/// is not a StadiumData throws on the cast.
	/// </summary>
	public void LoadAllStadiumData()
	{
		var collection = Resources.LoadAll ("Data/Stadium/");
		for (int i = 0; i < collection.Length; ++i) {
			stadiumAssetList.Add((StadiumData)collection[i]);
		}
	}

	public List<StadiumData> GetStadiumDataList()
	{
		return stadiumAssetList;
	}

	public string[] GetStadiumString()
	{
		return stadiumSequence;
	}

	public StadiumData GetStadiumClass()
	{
		return stadiumAsset;
	}

	/// <summary>
	/// Setters write straight into the loaded asset object.
	/// </summary>
	public int StadiumID
	{ 
		set{ stadiumAsset.StadiumID = value; } 
		get{ return stadiumAsset.StadiumID; }
	}
	public Country StadiumCountry 
	{ 
		set{ stadiumAsset.StadiumCountry = value; } 
		get{ return stadiumAsset.StadiumCountry; }
	}
	public string StadiumName 
	{
		set{ stadiumAsset.StadiumName = value; } 
		get{ return stadiumAsset.StadiumName; }
	}
	public string StadiumFileName 
	{ 
		set{ stadiumAsset.StadiumFileName = value; } 
		get{ return stadiumAsset.StadiumFileName; }
	}
	public string LightMapName 
	{ 
		set{ stadiumAsset.LightmapName = value; } 
		get{ return stadiumAsset.LightmapName;}
	}
	public string LightProbeName
	{ 
		set{ stadiumAsset.LightProbeName = value; } 
		get{ return stadiumAsset.LightProbeName; }
	}
}
