using UnityEngine;
using UnityEngine.UI;

// The main menu's PlayerTags button: opens the account popup and shows whether the player is signed in
// (logo and name), refreshed when the popup closes.
public class PlayerTagOnClick : MonoBehaviour
{
	public static PlayerTagOnClick instance;

	public Image logo;
	public Sprite loggedInLogo;
	public Sprite loggedOutLogo;
	public Text txtAccount;

	void Awake()
	{
		instance = this;

		Button button = GetComponent<Button>();
		if (button != null)
			button.onClick.AddListener(OnClick);
	}

	void Start()
	{
		UpdatePlayerTagLogo();
	}

	void OnDestroy()
	{
		if (instance == this)
			instance = null;
	}

	public void OnClick()
	{
		PlayerTagsUIHandler.Instance.Init();
		DataManager.Instance.IsShowPlayerTag = true;
	}

	public void UpdatePlayerTagLogo()
	{
		bool isLoggedIn = PlayerDataManager.Instance.LoginStatus != (int)PlayerTags.PlayerTagsHandler.LoginStatus.LOGGED_OUT;

		logo.sprite = isLoggedIn ? loggedInLogo : loggedOutLogo;
		txtAccount.text = isLoggedIn ? PlayerDataManager.Instance.Username : LanguageManager.Instance.GetText("playertags_login");
	}
}
