using System.Collections.Generic;
using System.Xml.Serialization;

// One item of XML/EquipmentList (values as text, as the shops parse them).
public class EquipmentDetail
{
	[XmlAttribute]
	public string id;
	public string name;
	public string path;
	public string materialPath;
	public string price;
	public string purchaseMethod;
	public string offense;
	public string defense;
	public string accuracy;
}
