/*
 * Reads the equipment XML from Resources, picks the detail list for one equipment type and builds
 * lookups on top of it. Every public method reloads the XML and overwrites the static
 * equipmentDetailList, so that field reflects only the latest call.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipmentManager : MonoBehaviour{

	public static readonly EquipmentManager instance = new EquipmentManager();

	static EquipmentManager(){}

	static List<EquipmentDetail> equipmentDetailList;


	//For Xml saving and loading of Equipment Items
	public List<EquipmentDetail> InitEquipmentListByType(string _type){

		EquipmentContainer EqList = new EquipmentContainer();

		equipmentDetailList = new List<EquipmentDetail>();


		EqList = XMLController.LoadByResources<EquipmentContainer>("XML/EquipmentList");


		if(EqList != null){

			// If several entries share the type, the last one wins; with no match or a failed
			// load, the fresh empty list is returned.
			foreach (Equipment item in EqList.equipmentList) {
				if(item.type == _type){
					equipmentDetailList = item.equipmentIDList;
				}
			}
		}

		return equipmentDetailList;
	}

	public List<EquipmentDetail> InitCompleteEquipmentList(){

		// Types are appended in the fixed order Racquet, Clothes, Pants, Shoes.
		List<EquipmentDetail> tempCombinedList = new List<EquipmentDetail>();

		equipmentDetailList = InitEquipmentListByType("Racquet");

		StoreEquipmentList(tempCombinedList, equipmentDetailList);

		equipmentDetailList = InitEquipmentListByType("Clothes");

		StoreEquipmentList(tempCombinedList, equipmentDetailList);

		equipmentDetailList = InitEquipmentListByType("Pants");


		StoreEquipmentList(tempCombinedList, equipmentDetailList);

		equipmentDetailList = InitEquipmentListByType("Shoes");

		StoreEquipmentList(tempCombinedList, equipmentDetailList);

		return tempCombinedList;
	}

	public EquipmentDetail SearchEquipmentListByID(string _type, string _id){


		equipmentDetailList = new List<EquipmentDetail>();
		equipmentDetailList = InitEquipmentListByType(_type);

		// Returns the first detail whose id matches, or null when the type or id is absent.
		foreach (EquipmentDetail item in equipmentDetailList) {
			if(item.id == _id){
				return item;

			}
		}
		return null;
	}

	/// <summary>
	/// Adds to _eqStore in place, which is why callers can ignore the returned list.
	/// </summary>
	private List<EquipmentDetail> StoreEquipmentList(List<EquipmentDetail> _eqStore, List<EquipmentDetail> _eqRetrieve){

		foreach (EquipmentDetail item in _eqRetrieve) {

			_eqStore.Add(item);
		}
	
		return _eqStore;
	}




}
