/*
 * Loads equipment assets from Resources into a list and exposes one EquipmentData record through
 * properties that read and write its fields. LoadAllEquipmentData fills the list,
 * GetEquipmentDataList returns that same list object, and the Item properties act on whatever
 * record equipmentData holds.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentDataController {
	
	/*  Data for equipment (Clothes etc.)	*/
	protected string fileFullPath{ get; set; }
	protected string fileShortPath{ get; set; }

	private List<EquipmentData> eqDataList;

	protected EquipmentData equipmentData;

	public float ItemOffense{ get{ return equipmentData.Item_Offense;} set{equipmentData.Item_Offense = value;}}
	public float ItemDefense{ get{ return equipmentData.Item_Defense;} set{equipmentData.Item_Defense = value;}}
	public float ItemAccuracy{ get{ return equipmentData.Item_Accuracy;} set{equipmentData.Item_Accuracy = value;}}
	public int ItemPurchaseMethod{ get{ return equipmentData.Item_Purchase_Method;} set{equipmentData.Item_Purchase_Method= value;}}
	public int ItemPrice{ get{ return equipmentData.Item_Price;} set{equipmentData.Item_Price = value;}}
	public string ItemPath{ get{ return equipmentData.Item_Path;} set{equipmentData.Item_Path = value;}}


	public EquipmentDataController(){

		eqDataList = new List<EquipmentData>();

	}
		
	public virtual void SetPath(){
		fileFullPath = "Assets/Resources/Data/Equipment/";
		fileShortPath = "Data/Equipment/";
	}

	/// <summary>
	/// Each call appends every asset found under Resources/Data/Equipment, so calling it twice
	/// duplicates entries; an asset there that is not an EquipmentData makes the cast throw.
	/// </summary>
	public void LoadAllEquipmentData(){

		fileFullPath = "Assets/Resources/Data/Equipment/";
		fileShortPath = "Data/Equipment/";

		Object[] eqData = Resources.LoadAll (fileShortPath);


		for(int i =0; i < eqData.Length; i++){

			eqDataList.Add((EquipmentData)eqData[i]);

		}

	}

	public EquipmentData GetEquipmentData(){

		return this.equipmentData;

	}

	public List<EquipmentData> GetEquipmentDataList(){

		return this.eqDataList;
	}
}
