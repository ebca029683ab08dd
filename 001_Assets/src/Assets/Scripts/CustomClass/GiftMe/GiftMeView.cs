/*
 * Finds the GiftMe screen's objects by name and sets their default visibility: the text and QR
 * entry panels and their buttons are shown, and both prompts and the redeem panel are hidden.
 * GiftMeController calls Init at start and again to back out of the prompt or result. The
 * references are static, so every use of Instance shares them, and later Init calls reuse them
 * instead of searching. The properties only return these references and read as null before the
 * first Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class GiftMeView : MonoBehaviour
{
	//Ui Objects
	public static readonly GiftMeView Instance = new GiftMeView();
	/// <summary>
	/// Static scene references survive a scene change; the destroyed objects then compare equal to
	/// null, so the next Init finds the new ones.
	/// </summary>
	private static GameObject giftMeMainUi;
	
	private static GameObject textCodeUi;
	private static GameObject qrCodeUi;
	private static GameObject textCodePromptUi;
	private static GameObject qrCodePromptUi;
	private static GameObject redeemItemUi;
	
	private static GameObject textCodeButton;
	private static GameObject qrCodeButton;
	
	private static GameObject textCodePromptTextField;
	private static GameObject textCodePromptInput;

	private static GameObject redeemItemContent;
	
	private static GameObject itemText;
	private static GameObject itemObject;
	
	private static GameObject titleBanner;
	private static GameObject titleBannerTxtBack;
	private static GameObject titleBannerBtnBack;
	private static GameObject titleBannerTxtTitle;
	
	//================
	public void Init()
	{
		#region objects
		// GameObject.Find skips inactive objects, so the first Init must run while every target is
		// active. Later calls reuse the stored references, which is how panels hidden below can be
		// shown again.
		if (giftMeMainUi == null)
			giftMeMainUi = GameObject.Find("GiftMeMainUi");
		if (textCodeUi == null)
			textCodeUi = GameObject.Find("TextCodeUi");
		if (qrCodeUi == null)
			qrCodeUi = GameObject.Find("QRCodeUi");
		if (textCodePromptUi == null)
			textCodePromptUi = GameObject.Find("TextCodePromptUi");
		if (qrCodePromptUi == null)
			qrCodePromptUi = GameObject.Find("QRCodePromptUi");
		if (redeemItemUi == null)
			redeemItemUi = GameObject.Find("RedeemItemUi");
		
		if (textCodeButton == null)
			textCodeButton = GameObject.Find("TextCodeButton");
		if (qrCodeButton == null)
			qrCodeButton = GameObject.Find("QRCodeButton");
		
		if (textCodePromptTextField == null)
			textCodePromptTextField = GameObject.Find("TextCodePromptTextField");
		
		if (textCodePromptInput == null)
			textCodePromptInput = GameObject.Find("TextCodePromptInput");
		
		if (redeemItemContent == null)
			redeemItemContent = GameObject.Find("RedeemItemContent");

		if (itemText == null)
			itemText = GameObject.Find("ItemText");
		
		if (itemObject == null)
			itemObject = GameObject.Find("ItemObject");

		if (titleBanner == null)
			titleBanner = GameObject.Find("TitleBanner");
		
		// The localized title is set inside the guard, so it is applied only when the object is
		// first found, not on every Init.
		if (titleBannerTxtTitle == null)
		{
			titleBannerTxtTitle = GameObject.Find("TitleBannerTxtTitle");
			titleBannerTxtTitle.GetComponent<Text>().text = LanguageManager.Instance.GetText("gift_me");
		}
		
		if (titleBannerTxtBack == null)
			titleBannerTxtBack = GameObject.Find("TitleBannerTxtBack");
		if (titleBannerBtnBack == null)
			titleBannerBtnBack = GameObject.Find("TitleBannerBtnBack");
		#endregion
		
		//Default
		textCodeUi.SetActive(true);
		// This default layout is also the reset state that the back button returns to from the
		// prompt or the redeem result.
		qrCodeUi.SetActive(true);
		textCodeButton.SetActive(true);
		qrCodeButton.SetActive(true);
		textCodePromptUi.SetActive(false);
		qrCodePromptUi.SetActive(false);
		redeemItemUi.SetActive(false);
	}
	
	public void Clear()
	{
	}
	
	//==============
	public GameObject GiftMeMainUi
	{
		get { return giftMeMainUi; }
	}
	
	public GameObject TextCodeUi
	{
		get { return textCodeUi; }
	}
	
	public GameObject QRCodeUi
	{
		get { return qrCodeUi; }
	}
	
	public GameObject TextCodePromptUi
	{
		get { return textCodePromptUi; }
	}
	
	public GameObject QRCodePromptUi
	{
		get { return qrCodePromptUi; }
	}
	
	public GameObject RedeemItemUi
	{
		get { return redeemItemUi; }
	}
	
	public GameObject TextCodeButton
	{
		get { return textCodeButton; }
	}
	
	public GameObject QRCodeButton
	{
		get { return qrCodeButton; }
	}
	
	public GameObject ItemText
	{
		get { return itemText; }
	}
	
	public GameObject ItemObject
	{
		get { return itemObject; }
	}
	
	public GameObject RedeemItemContent
	{
		get { return redeemItemContent; }
	}

	/// <summary>
	/// The object holding the InputField whose trimmed text the controller reads as the code;
	/// TextCodePromptInput holds the redeem Button.
	/// </summary>
	public GameObject TextCodePromptTextField
	{
		get { return textCodePromptTextField; }
	}
	
	public GameObject TextCodePromptInput
	{
		get { return textCodePromptInput; }
	}
	
	public GameObject TitleBanner
	{
		get { return titleBanner; }
	}
	
	public GameObject TitleBannerTxtTitle
	{
		get { return titleBannerTxtTitle; }
	}
	
	public GameObject TitleBannerBtnBack
	{
		get { return titleBannerBtnBack; }
	}
	
	public GameObject TitleBannerTxtBack
	{
		get { return titleBannerTxtBack; }
	}
	
}
