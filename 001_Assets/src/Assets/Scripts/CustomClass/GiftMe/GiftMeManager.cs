/*
 * Redeems promo codes. VerifyCode refuses a code that is already in the player's used list,
 * otherwise asks PromoCodeManager whether the code exists, and leaves a message about the result
 * in verifyCodeMessage. GetItems turns the code's entries into GiftMeItem rewards, looking
 * equipment up in the list Init loaded and mapping coin and gold ids to fixed amounts; SaveItems
 * grants them and SaveCode marks the code used. Init must run first, and callers must verify
 * before granting, as GiftMeController does, because GetItems and SaveItems check nothing
 * themselves. All state lives in the shared Instance and a static equipment list.
 */
using UnityEngine;
using System.Collections.Generic;

public class GiftMeManager
{
	public static readonly GiftMeManager Instance = new GiftMeManager();

	/// <summary>
	/// Starts empty; until Init replaces it with the full equipment list, no equipment entry can
	/// match in GetItems.
	/// </summary>
	private static List<EquipmentDetail> equipmentList = new List<EquipmentDetail>();
	public string verifyCodeMessage;

	public void Init()
	{
		equipmentList = EquipmentManager.instance.InitCompleteEquipmentList();
		PromoCodeManager.Instance.InitPromoCode();
	}

	/// <summary>
	/// Checks the code.
	/// </summary>
	/// <returns><c>true</c>, if code was checked, <c>false</c> otherwise.</returns>
	/// <param name="_code">Code.</param>
	public  bool VerifyCode(string _code)
	{
		verifyCodeMessage = string.Empty;

		//Check if the code has already been used
		for(int i=0;i<PlayerDataManager.Instance.promoCodeList.Count;i++)
		{
			// The match ignores case, so a code that was used as ABC is also refused when typed as
			// abc.
			if(string.Equals(PlayerDataManager.Instance.promoCodeList[i],_code,System.StringComparison.OrdinalIgnoreCase))
			{
				verifyCodeMessage = "You have already used the code. You can only use the code once.";
				return false;
			}
		}

		bool isFound = PromoCodeManager.Instance.CheckPromoCode(_code);
		if(isFound)
		{
			verifyCodeMessage = LanguageManager.Instance.GetText("mes_giftme_1");
		}
		else
		{
			verifyCodeMessage = LanguageManager.Instance.GetText("mes_giftme_2");
		}

		return isFound;

	}
	/// <summary>
	/// Adds the code to the in-memory list, then persists it; after this call VerifyCode refuses
	/// the code.
	/// </summary>
	public void SaveCode(string _code)
	{

		PlayerDataManager.Instance.AddUsedPromoCodes(_code);
		PlayerDataManager.Instance.SaveUsedPromoCodesData();
	}

	public List<GiftMeItem> GetItems(string _code)
	{
		List<PromoCodeItem> _tempList = new List<PromoCodeItem>();
		List<GiftMeItem> _resultList = new List<GiftMeItem>();

		_tempList = PromoCodeManager.Instance.GetPromoCodeItemsList(_code);
		
		// An unknown code comes back as null here, and the method then returns an empty list.
		if(_tempList != null && _tempList.Count > 0)
		{
			for(int i=0;i< _tempList.Count;i++)
			{
				GiftMeItem _item = new GiftMeItem();

				if(string.Equals(_tempList[i].type, "Equipment", System.StringComparison.OrdinalIgnoreCase))
				{
					//check all the equipment available
					for(int j=0;j<equipmentList.Count;j++)
					{
						if(string.Equals(equipmentList[j].id, _tempList[i].id,System.StringComparison.OrdinalIgnoreCase))
						{
							_item.ID = equipmentList[j].id;
							_item.Name = equipmentList[j].name;
							_item.Type = "Equipment";
							_item.Path = equipmentList[j].path;
							_item.ItemValue = "0";
							break;
						}
					}
				}
				else if(string.Equals(_tempList[i].type, "Coin",System.StringComparison.OrdinalIgnoreCase))
				{
					_item.ID = _tempList[i].id;
					_item.Name = "JS Coin";
					_item.Type = "Coin";
					_item.Path = "Prefabs/GiftMe/JSCoin";
					switch(_tempList[i].id)
					{
					case "1":
						_item.ItemValue = "100";
						break;
					case "2":
						break;
					case "3":
						break;
					case "4":
						break;
					}
				
				}
				else if(string.Equals(_tempList[i].type, "Gold",System.StringComparison.OrdinalIgnoreCase))
				{
					_item.ID = _tempList[i].id;
					_item.Name = "JS Gold";
					_item.Type = "Gold";
					_item.Path = "Prefabs/GiftMe/JSGold";
					switch(_tempList[i].id)
					{
					// Example: gold id 503 sets ItemValue to "100", which SaveItems parses to 100
					// and adds as JS Gold.
					case "501":
						_item.ItemValue = "20";
						break;
					case "502":
						_item.ItemValue = "50";
						break;
					case "503":
						_item.ItemValue = "100";
						break;
					case "504":
						_item.ItemValue = "500";
						break;
					}
				}

				_resultList.Add(_item);
			}
		}

		return _resultList;

	}
	public void SaveItems(List<GiftMeItem> _listOfItem)
	{
		if(_listOfItem.Count > 0)
		{
			for(int i=0;i<_listOfItem.Count;i++)
			{
				switch(_listOfItem[i].Type)
				{
				case "Equipment":
					PlayerDataManager.Instance.AddPurchasedItemData(int.Parse(_listOfItem[i].ID));
					break;
				case "Coin":
					int _coin;
					if(int.TryParse(_listOfItem[i].ItemValue, out _coin))
					{
						CurrencySystemController.Instance.CurrencySystemManager().AddJSCoin(_coin, true);
					}
					else
					{
						Debug.Log("Fail to add JS Coin");
					}
					break;
				case "Gold":
					int _gold;
					if(int.TryParse(_listOfItem[i].ItemValue, out _gold))
					{
						CurrencySystemController.Instance.CurrencySystemManager().AddJSGold(_gold, true);
					}
					else
					{
						Debug.Log("Fail to add JS Gold");
					}
					break;
				}
			}

			// Saved once after the loop, so it covers every equipment entry added above.
			PlayerDataManager.Instance.SavePurchaseItemData();
		}
		else
		{
			Debug.Log("No item found to be save");
		}
	}
}
