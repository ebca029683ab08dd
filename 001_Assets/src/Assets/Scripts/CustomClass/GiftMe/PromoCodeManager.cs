/*
 * Loads the promo code definitions from the XML/PromoCodes resource into a static list and answers
 * lookups against it. Both lookups load the list on first use if it is still null, and they match
 * codes regardless of case. If loading fails, the list stays null, so no code is found.
 */
using UnityEngine;
using System.Collections.Generic;

public class PromoCodeManager : MonoBehaviour
{
	public static readonly PromoCodeManager Instance = new PromoCodeManager();

	public static	List<PromoCode> promoCodeList;
	public void InitPromoCode()
	{

		PromoCodesContainer _XMLData = new PromoCodesContainer();
		_XMLData = XMLController.LoadByResources<PromoCodesContainer>("XML/PromoCodes");

		if(_XMLData != null)
		{
			promoCodeList = _XMLData.promoCodeList;
		}
	}
	
	public bool CheckPromoCode(string _code)
	{
		if(promoCodeList == null)
		{
			InitPromoCode();
		}
		
		if(promoCodeList != null)
		{
			for(int i =0; i< promoCodeList.Count;i++)
			{
				if(string.Equals(promoCodeList[i].code, _code, System.StringComparison.OrdinalIgnoreCase))
				{
					return true;
				}
			}
		}


		return false;
	}
	
	/// <summary>
	/// Returns the item list of the first code that matches, or null when no code matches or none
	/// could be loaded.
	/// </summary>
	public List<PromoCodeItem> GetPromoCodeItemsList(string _code)
	{
		if(promoCodeList == null)
		{
			InitPromoCode();
		}
		
		if(promoCodeList != null)
		{
			for(int i =0; i< promoCodeList.Count;i++)
			{
				if(string.Equals(promoCodeList[i].code, _code,System.StringComparison.OrdinalIgnoreCase))
				{
					return promoCodeList[i].itemIDList;
				}
			}
		}

		
		return null;
	}
	
	public  List<PromoCode> GetPromoCodeList()
	{
		return promoCodeList;
	}
}
