/*
 * Mutable record for one reward built by GiftMeManager.GetItems: an ID, display name, type,
 * resource path and amount, all stored as strings with no checks; each starts null until set.
 */
using UnityEngine;

public class GiftMeItem  {

	private string id;
	private string name;
	private string type;
	private string path;
	private string itemValue;
	
	
	/// <summary>
	///Accessors and Mutators
	/// </summary>
	public string ID {
		get { return id; }
		set { id = value; }
	}
	
	public string Name {
		get { return name; }
		set { name = value; }
	}
	
	public string Type {
		get { return type; }
		set { type = value; }
	}
	
	public string Path {
		get { return path; }
		set { path = value; }
	}

	public string ItemValue {
		get { return itemValue; }
		set { itemValue = value; }
	}
}
