using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// The GiftMe (promo code) screen's start: the text-code button opens the code prompt, its redeem button
// checks the typed code with GiftMeManager and gives the code's items once; Back closes the prompt or
// returns to the menu. TextCodePromptTextField holds the code's InputField, TextCodePromptInput its redeem
// Button. (QR scanning is VuforiaScanner's, not wired here.)
public class GiftMeController : MonoBehaviour {

	void Start()
	{
		// The view is initialised first because the listeners below are added through its getters,
		// which stay null until Init runs.
		GiftMeView.Instance.Init();
		GiftMeManager.Instance.Init();

		GiftMeView.Instance.TextCodeButton.GetComponent<Button>().onClick.AddListener(OnTextCodeClick);
		GiftMeView.Instance.TextCodePromptInput.GetComponent<Button>().onClick.AddListener(OnRedeemClick);
		GiftMeView.Instance.TitleBannerBtnBack.GetComponent<Button>().onClick.AddListener(OnBackClick);
	}

	void OnTextCodeClick()
	{
		GiftMeView.Instance.TextCodeUi.SetActive(false);
		GiftMeView.Instance.QRCodeUi.SetActive(false);
		GiftMeView.Instance.TextCodePromptUi.SetActive(true);
	}

	void OnRedeemClick()
	{
		// Trimmed so that spaces around a pasted code do not make the match fail.
		string code = GiftMeView.Instance.TextCodePromptTextField.GetComponent<InputField>().text.Trim();

		if (!GiftMeManager.Instance.VerifyCode(code))
		{
			AlertMessageController.Instance.InstantiateMessageBox(AlertMessageController.MESSAGE_TYPE.ALERT,
				GiftMeManager.Instance.verifyCodeMessage, LanguageManager.Instance.GetText("ok"), string.Empty,
				() => AlertMessageController.Instance.DestroyMessageBox(true));
			return;
		}

		List<GiftMeItem> items = GiftMeManager.Instance.GetItems(code);
		// Items are saved before the code is stored as used, so a code only counts as used once
		// its items have been given.
		GiftMeManager.Instance.SaveItems(items);
		GiftMeManager.Instance.SaveCode(code);

		// The message from VerifyCode heads the list. Equipment shows only its name, while
		// currency shows its amount followed by its name.
		string text = GiftMeManager.Instance.verifyCodeMessage;
		foreach (GiftMeItem item in items)
		{
			text += "\n" + (item.Type == "Equipment" ? item.Name : item.ItemValue + " " + item.Name);
		}
		GiftMeView.Instance.ItemText.GetComponent<Text>().text = text;
		GiftMeView.Instance.TextCodePromptUi.SetActive(false);
		GiftMeView.Instance.RedeemItemUi.SetActive(true);
	}

	void OnBackClick()
	{
		// Back from either the prompt or the result resets the screen to its default panels
		// instead of leaving the scene.
		if (GiftMeView.Instance.TextCodePromptUi.activeSelf || GiftMeView.Instance.RedeemItemUi.activeSelf)
			GiftMeView.Instance.Init();
		else
			SceneManager.GetInstance().BackToMenu();
	}
}
