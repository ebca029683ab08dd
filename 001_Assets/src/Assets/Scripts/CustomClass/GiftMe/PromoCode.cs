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

// One gift of a code: type "Equipment" with an equipment id, or "Coin" / "Gold" with the id of
// an amount (GiftMeManager.GetItems: coin 1 = 100; gold 501 = 20, 502 = 50, 503 = 100, 504 = 500).
public class PromoCodeItem
{
	[XmlAttribute]
	public string type;

	[XmlAttribute]
	public string id;
}

// The root of XML/PromoCodes.
public class PromoCodesContainer
{
	[XmlArrayItem("PromoCode")]
	public List<PromoCode> promoCodeList = new List<PromoCode>();
}
