using System.Collections.Generic;
using System.Xml.Serialization;

// A promotion code and the items it gives (XML/PromoCodes).
public class PromoCode
{
	[XmlAttribute]
	public string code;

	[XmlArrayItem("Item")]
	public List<PromoCodeItem> itemIDList = new List<PromoCodeItem>();
}

// One gift of a code: an equipment id, or an amount of "Coin" or "Gold".
public class PromoCodeItem
{
	[XmlAttribute]
	public string type;

	[XmlAttribute]
	public string id;
}
