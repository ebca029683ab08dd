/*
 * Runs a PlayerTags account panel that handles registration, login, logout and Facebook login and
 * logout, and reports every outcome through one shared popout. Instance creates the panel from a
 * Resources prefab the first time it is read. Each action calls PlayerTagsHandler with a success
 * callback and a fail callback. Those callbacks save or clear account data in PlayerDataManager,
 * log analytics events, and set the registered, login and logout flags. OK_ButtonHandler reads
 * those flags when the popout's button is pressed. After a registration it chains a login with the
 * kept credentials, and after a login or logout it destroys the canvas.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;
using PlayerTags;
using IFacebook;

public class PlayerTagsUIHandler : MonoBehaviour 
{
	/// <summary>
	/// Only the Instance getter sets this. Unity's overloaded null check treats a destroyed
	/// component as null, so after DestroyPlayerTag the next read builds a fresh canvas.
	/// </summary>
	private static PlayerTagsUIHandler instance = null;
	string errorMsg = string.Empty;
	/// <summary>
	/// These three flags are set by success callbacks and consumed, then reset, by
	/// OK_ButtonHandler.
	/// </summary>
	bool registered = false;
	bool login = false;
	bool logout = false;

	/// <summary>
	/// The register form's username and password stay here after a successful registration, so
	/// RegisterThenLogin can reuse them; login success clears them.
	/// </summary>
	string username = string.Empty;
	string password = string.Empty;
	string validatePassword = string.Empty;
	string rewardCode = string.Empty;

	PlayerTagsHandler playerTagsHandler;

	public static string playerTagsPath = "Prefabs/PlayerTag/PlayerTagCanvas";

	public UIInterface UI_Interface;

	public static PlayerTagsUIHandler Instance
    {
        get
        {
			if(instance == null)
			{
				// The prefab must carry a PlayerTagsUIHandler component, or instance stays null
				// and callers get null.
				GameObject clone = (GameObject)Instantiate(Resources.Load<GameObject>(playerTagsPath));
				clone.name = "~PlayerTagCanvas";
				instance = clone.GetComponent<PlayerTagsUIHandler>();
			}
			return instance;
		}
    }

    public void Init()
    {
		UI_Interface.PlayerTagCanvas.enabled = true;
	}

    public void DestroyPlayerTag()
	{
		// The logo is refreshed before the object goes away, so it reflects the login status just
		// saved.
		PlayerTagOnClick.instance.UpdatePlayerTagLogo();
		Destroy(gameObject);
	}

	public void Awake()
	{
		// The handler is built in Awake, so it exists before any button can start a coroutine.
		playerTagsHandler = new PlayerTagsHandler();
		playerTagsHandler.Init();
	}

	void Update () 
    {
		
	}

	public IEnumerator PlayerTagRegister()
	{
		// The popout is shown without its button, so OK cannot be pressed during the three-second
		// wait.
		Popout("Registering....", false);
		yield return new WaitForSeconds(3);

		if(playerTagsHandler.CheckOnlineStatus())
		{
			// Error texts from an earlier attempt are hidden before the form is checked again.
			DisableErrorMsg();

			username = UI_Interface.register_username.text;
			password = UI_Interface.register_password.text;
			validatePassword = UI_Interface.register_validate_password.text;
			rewardCode = "123456";

			// When both checks fail, both errors are shown. The later branches cover one failure
			// each, and ValidatePassword runs again there, refilling errorMsg from the same
			// inputs.
			if(!playerTagsHandler.ValidatePassword(password, validatePassword, out errorMsg) && !playerTagsHandler.ValidateEmail(username))
			{
				print("3333");
				ErrorMsgHandler(UI_Interface.usernameError, "Email is invalid");
				ErrorMsgHandler(UI_Interface.passwordError, errorMsg);
			}
			else if(!playerTagsHandler.ValidatePassword(password, validatePassword, out errorMsg))
			{
				ErrorMsgHandler(UI_Interface.passwordError, errorMsg);
			} 
			else if(!playerTagsHandler.ValidateEmail(username))
			{
				ErrorMsgHandler(UI_Interface.usernameError, "Email is invalid"); 
			}
			else
			{
				playerTagsHandler.Register(username, password, rewardCode, RegisterSuccessCallBack, RegisterFailCallBack);
			}
		}
		else
		{
			Popout("No Internet Connection!", true);
		}
	}

	public IEnumerator PlayerTagLogin()
	{
		Popout("Logging in....", false);
		yield return new WaitForSeconds(3);

		if(playerTagsHandler.CheckOnlineStatus())
		{
			// Stored credentials are used only when auto-login is on and the handler's local-data
			// check passes; otherwise the login form is read.
			if(PlayerDataManager.Instance.IsAutoLogin && playerTagsHandler.CheckLocalData())
			{
				print("Autologin is true!, Login based on PlayerDataManager!");
				playerTagsHandler.LoginManager(PlayerDataManager.Instance.Username, PlayerDataManager.Instance.Password, LoginSuccessCallBack, LoginFailCallBack);
			}
			else
			{
				print("Not autologin, loggin in manually");
				username = UI_Interface.login_username.text;
				password = UI_Interface.login_password.text;
				playerTagsHandler.LoginManager(username, password, LoginSuccessCallBack, LoginFailCallBack);
			}
		}
		else
		{
			Popout("No Internet Connection!", true);
		}
	}

	public void PlayerTagLogout()
	{
		if(playerTagsHandler.CheckOnlineStatus())
		{
			// The PlayerTags logout is requested first, and the Facebook session is also closed if
			// one is open.
			playerTagsHandler.LogoutManager(LogoutSuccessCallBack, LogoutFailCallBack);
			if(FB.IsLoggedIn)
			{
				playerTagsHandler.FB_Logout();
			}
		}
		else
		{
			Popout("No Internet Connection!", true);
		}
	}

	public void FB_Login_2()
	{
		if(playerTagsHandler.CheckOnlineStatus())
		{
			Popout("Logging in to PLAYERTAGS", false);
			playerTagsHandler.FB_Login_Init("123456", FB_LoginSuccessCallBack, FB_LoginFailCallBack);
		}
		else
		{
			Popout("No Internet Connection!", true);
		}
	}

	public void FB_Logout()
	{
		if(playerTagsHandler.CheckOnlineStatus())
		{
			// When no Facebook session exists, nothing happens and no popout appears.
			if(FB.IsLoggedIn)
			{
				playerTagsHandler.FB_Logout();
				playerTagsHandler.LogoutManager(FB_LogoutSuccessCallBack, FB_LogoutFailCallBack);
			}
		}
		else
		{
			Popout("No Internet Connection!", true);
		}
	}

	void SavePlayerData(string username, string password, PlayerTagsHandler.LoginStatus loginStatus)
	{
		PlayerDataManager.Instance.SetUserAccountData(username, password, true);
		playerTagsHandler.currentLoginStatus = loginStatus;
		// The enum is stored as its int value, so PlayerDataManager keeps the status as a plain
		// number.
		int defaultLoginStatus = (int) playerTagsHandler.currentLoginStatus;
		PlayerDataManager.Instance.SetLoginStatus(defaultLoginStatus);
	}

	void ClearData()
	{
		PlayerDataManager.Instance.SetUserAccountData(string.Empty, string.Empty, false);
		playerTagsHandler.currentLoginStatus = PlayerTagsHandler.LoginStatus.LOGGED_OUT;
		int defaultLoginStatus = (int) playerTagsHandler.currentLoginStatus;
		PlayerDataManager.Instance.SetLoginStatus(defaultLoginStatus);
	}

	public void GetPlayerData()
	{
		playerTagsHandler.GetData(GetDataSuccessCallBack);
	}

	void LoginSuccessCallBack(string _text)
	{
		// Only the exact reply "good" counts as success; any other text leaves the popout and
		// flags unchanged.
		if(_text == "good")
		{
			Debug.Log("Login Success");

			// During auto-login the credentials already came from PlayerDataManager, so they are
			// not written back.
			if(!PlayerDataManager.Instance.IsAutoLogin)
			{
				SavePlayerData(username, password, PlayerTagsHandler.LoginStatus.PLAYER_TAG_LOGGED_IN);
			}

			username = string.Empty;
			password = string.Empty;

			// The login flag makes the next OK press destroy the canvas.
			login = true;

			Dictionary<string,string> eventParam = new Dictionary<string,string>();
			eventParam.Add("Login", "PlayerTags");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.PlayerTags.ToString(), eventParam, false);
			// The data callback replaces the "Logging in...." popout with the final success
			// message, which has a button.
			GetPlayerData();
		}
	}

	void LoginFailCallBack(string _text)
	{
		Debug.Log("Login Fail");
		Popout(_text, true);

		Dictionary<string,string> eventParam = new Dictionary<string,string>();
		eventParam.Add("Login", "PlayerTags Failed");
		FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.PlayerTags.ToString(), eventParam, false);
	}

	void RegisterSuccessCallBack(string _text) 
	{
		if(_text == "good")
		{
			Debug.Log("Register Success");

			_text = "Registration Successful";
			Popout(_text, true);
			// The registered flag makes OK switch to the login panel and chain a login with the
			// kept username and password.
			registered = true;

			Dictionary<string,string> eventParam = new Dictionary<string,string>();
			eventParam.Add("Register", "PlayerTags");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.PlayerTags.ToString(), eventParam, false);
		}
	}

	void RegisterFailCallBack(string _text) 
	{
		Debug.Log("Register Fail");
		Popout(_text, true);

		Dictionary<string,string> eventParam = new Dictionary<string,string>();
		eventParam.Add("Register", "PlayerTags Failed");
		FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.PlayerTags.ToString(), eventParam, false);
	}

	void LogoutSuccessCallBack (string _text)
	{
		if(_text == "good")
		{
			Debug.Log("Logout Success");

			_text = "Logout Successful";
			Popout(_text, true);
			ClearData();
			logout = true;

			Dictionary<string,string> eventParam = new Dictionary<string,string>();
			eventParam.Add("Logout", "Facebook");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.PlayerTags.ToString(), eventParam, false);
		}
	}

	void LogoutFailCallBack (string _text)
	{
		Popout(_text, true);

		Dictionary<string,string> eventParam = new Dictionary<string,string>();
		eventParam.Add("Logout", "PlayerTags Failed");
		FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.PlayerTags.ToString(), eventParam, false);
	}

	void FB_LoginSuccessCallBack(string _text)
	{
		if(_text == "good")
		{
			Debug.Log("FB Login Success");
			// The email comes from the handler after the Facebook login; password is saved with
			// whatever value the field holds at that moment.
			username = playerTagsHandler.Email;
			login = true;
			if(!PlayerDataManager.Instance.IsAutoLogin)
			{
				SavePlayerData(username, password, PlayerTagsHandler.LoginStatus.FACEBOOK_LOGGED_IN);
			}

			username = string.Empty;
			password = string.Empty;

			Dictionary<string,string> eventParam = new Dictionary<string,string>();
			eventParam.Add("Login", "Facebook");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.PlayerTags.ToString(), eventParam, false);
			GetPlayerData();
		}
	}

	void FB_LoginFailCallBack(string _text)
	{
		Popout(_text, true);

		Dictionary<string,string> eventParam = new Dictionary<string,string>();
		eventParam.Add("Login", "Facebook Failed");
		FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.PlayerTags.ToString(), eventParam, false);
	}

	void FB_LogoutSuccessCallBack (string _text)
	{
		if(_text == "good")
		{
			Debug.Log("FB Logout Success");

			_text = "Facebook Logout Successful";
			Popout(_text, true);
			ClearData();
			logout = true;

			Dictionary<string,string> eventParam = new Dictionary<string,string>();
			eventParam.Add("Logout", "Facebook");
			FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.PlayerTags.ToString(), eventParam, false);
		}
	}

	void FB_LogoutFailCallBack (string _text)
	{
		Popout(_text, true);

		Dictionary<string,string> eventParam = new Dictionary<string,string>();
		eventParam.Add("Logout", "Facebook Failed");
		FlurryAnalyticsController.Instance.LogEvent(FlurryEventType.PlayerTags.ToString(), eventParam, false);
	}

	/// <summary>
	/// The success message depends on the value. For example, a value of 50 gives "...You have
	/// received 50 JS Gold", while 0 gives the plain success text.
	/// </summary>
	void GetDataSuccessCallBack(int _value = 0) 
	{
		print("Player cash is: " + _value);
		string _text = string.Empty;
		if(_value != 0)
		{
			_text = "PLAYERTAGS Login Successful! You have received " + _value + " JS Gold";
			Popout(_text, true);
		}
		else
		{
			_text = "PLAYERTAGS Login Successful!";
			Popout(_text, true);
		}
	}

	void SaveDataSuccessCallBack() { }

	void SaveDataFailureCallBack() { }

	void ErrorMsgHandler(Text obj, string errorMsg)
	{
		// The popout is hidden so the inline error under the field is visible.
		UI_Interface.PopoutText.SetActive(false);
		obj.enabled = true;
		obj.text = errorMsg;
	}

	void DisableErrorMsg()
	{
		UI_Interface.passwordError.enabled = false;
		UI_Interface.usernameError.enabled = false;
	}

	public void Popout(string _text, bool buttonBool)
	{
		UI_Interface.PopoutText.SetActive(true);
		// The children are found by the names "Button" and "PopoutText". buttonBool decides
		// whether the user can dismiss the popout.
		UI_Interface.PopoutText.transform.FindChild("Button").gameObject.SetActive(buttonBool);
		UI_Interface.PopoutText.transform.FindChild("PopoutText").GetComponent<Text>().text = _text;
	}

	public void OK_ButtonHandler()
	{
		// The checks run in order within one press. After registration, the chained login sets
		// login through its callback, so a later OK press destroys the canvas.
		if(registered == true)
		{
			UI_Interface.registerPanel.SetActive(false);
			UI_Interface.loginPanel.SetActive(true);
			registered = false; //set back to false so that the popout says login success instead of registration success
			StartCoroutine(RegisterThenLogin());
		}
		if(login == true)
		{
			DestroyPlayerTag();
			login = false;
		}
		if(logout == true)
		{
			DestroyPlayerTag();
			logout = false;
		}
	}

	IEnumerator RegisterThenLogin()
	{
		Popout("Logging in....", false);
		yield return new WaitForSeconds(3);

		// This login skips the online check and uses the credentials kept from the registration
		// form.
		playerTagsHandler.LoginManager(username, password, LoginSuccessCallBack, LoginFailCallBack);
	}

	public void LoginPlayerTag()
	{
		// These wrappers let UI buttons start the coroutines, since a button event cannot call
		// StartCoroutine itself.
		StartCoroutine(PlayerTagLogin());
	}

	public void RegisterPlayerTag()
	{
		StartCoroutine(PlayerTagRegister());
	}

}
