/*
 * ScriptableObject asset for one equipment item: file and display names, a type code, float stat
 * bonuses, purchase method, price and path.
 */
using UnityEngine;

public class EquipmentData : ScriptableObject {

	public string File_Name = "default";
	public string Item_Name = "default";
	public int Item_Type;
	public float Item_Offense;
	public float Item_Defense;
	public float Item_Accuracy;
	public int Item_Purchase_Method;
	public int Item_Price;
	public string Item_Path = "none";

}
