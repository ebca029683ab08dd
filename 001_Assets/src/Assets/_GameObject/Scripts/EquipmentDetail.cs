using System.Collections.Generic;
using System.Xml.Serialization;

// One item of XML/EquipmentList (values as text, as the shops parse them). name is the item's
// language key; path its icon prefab, materialPath the material worn on the character.
// purchaseMethod: 1 = coins, 2 = gold, 10 - 29 = gifts (shown once owned), 30 and up = premium (store).
public class EquipmentDetail
{
	[XmlAttribute]
	public string id;
	[XmlAttribute]
	public string name;
	[XmlAttribute]
	public string path;
	[XmlAttribute]
	public string materialPath;
	[XmlAttribute]
	public string price;
	[XmlAttribute]
	public string purchaseMethod;
	[XmlAttribute]
	public string offense;
	[XmlAttribute]
	public string defense;
	[XmlAttribute]
	public string accuracy;
}

// The items of one type (Racquet, Clothes, Pants, Shoes).
public class Equipment
{
	[XmlAttribute]
	public string type;

	[XmlArrayItem("Item")]
	public List<EquipmentDetail> equipmentIDList = new List<EquipmentDetail>();
}

// The root of XML/EquipmentList.
public class EquipmentContainer
{
	[XmlArrayItem("Equipment")]
	public List<Equipment> equipmentList = new List<Equipment>();
}
