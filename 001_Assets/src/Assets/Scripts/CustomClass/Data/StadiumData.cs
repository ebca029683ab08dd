/*
 * ScriptableObject asset for one stadium: ID, names, lightmap and light-probe names, country,
 * picture and availability flags; the strings start empty.
 */
using UnityEngine;

public class StadiumData : ScriptableObject {

	public int StadiumID;
	public string StadiumName = string.Empty;
	public string StadiumFileName = string.Empty;
	
	public string LightmapName = string.Empty;
	public string LightProbeName = string.Empty;
	public Country StadiumCountry;
	public Sprite StadiumPicture;
	
	public bool IsAvailable;
	public bool IsUnlocked;
}
