using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;
using IFacebook;
using RenmeNo.Core.Utils;
using RenmeNo.DataManager;
using RenmeNo.HttpDelegate;
using RenmeNo.SettingsManager;
using RenmeNo.SocialAuthManager;
using RenmeNo.UserManager;

namespace PlayerTags
{
	// The PlayerTags account glue between the popup (PlayerTagsUIHandler) and the SDK's requests:
	// register, log in and out (PlayerTags or Facebook) and fetch the player's pending JS Gold.
	// Success callbacks get "good", failure callbacks the service's message.
	public class PlayerTagsHandler
	{
		// Saved as PlayerDataManager's login status: 1 logs in with PlayerTags, 2 with Facebook.
		public enum LoginStatus
		{
			LOGGED_OUT = 0,
			PLAYER_TAG_LOGGED_IN = 1,
			FACEBOOK_LOGGED_IN = 2
		}

		// The account data column that holds JS Gold waiting to be claimed by the game.
		public const string GOLD_COLUMN = "cash";
		const int MIN_PASSWORD_LENGTH = 6;
		const string SUCCESS = "good";

		// The session of the current login (kept across popups: each popup makes its own handler).
		static string sessionId = string.Empty;

		public LoginStatus currentLoginStatus;

		public string Email { get; private set; }

		public void Init()
		{
			// The stored number is cast as it is, so only 0, 1 and 2 match a named status.
			currentLoginStatus = (LoginStatus)PlayerDataManager.Instance.LoginStatus;
			Email = PlayerDataManager.Instance.Username;

			if (!FB.IsInitialized)
				FB.Init(null);
		}

		public bool CheckOnlineStatus()
		{
			return Application.internetReachability != NetworkReachability.NotReachable;
		}

		// True when an account is saved for the auto-login.
		public bool CheckLocalData()
		{
			return !string.IsNullOrEmpty(PlayerDataManager.Instance.Username) && !string.IsNullOrEmpty(PlayerDataManager.Instance.Password);
		}

		public bool ValidatePassword(string _password, string _validatePassword, out string _errorMsg)
		{
			_errorMsg = string.Empty;

			// A null password counts as too short. Length is checked before the match, so only one
			// message is given.
			if (string.IsNullOrEmpty(_password) || _password.Length < MIN_PASSWORD_LENGTH)
				_errorMsg = "Password must have at least " + MIN_PASSWORD_LENGTH + " characters";
			else if (_password != _validatePassword)
				_errorMsg = "Passwords do not match";

			return _errorMsg.Length == 0;
		}

		public bool ValidateEmail(string _email)
		{
			return !string.IsNullOrEmpty(_email) && Regex.IsMatch(_email, @"^[^@\s]+@[^@\s]+\.[^@\s]+$");
		}

		public void Register(string _username, string _password, string _rewardCode, Action<string> _success, Action<string> _fail)
		{
			RegisterRequest request = new RegisterRequest();
			SetAccount(_username, _password);
			request.SetRewardCode(_rewardCode);
			// Passing _success to Answer hands it "good" directly. No session is started, so
			// registering does not log in.
			request.Send((Request _request) => Answer(_request, _success, _fail));
		}

		public void LoginManager(string _username, string _password, Action<string> _success, Action<string> _fail)
		{
			LoginRequest request = new LoginRequest();
			SetAccount(_username, _password);
			request.Send((Request _request) =>
			{
				Hashtable answer = Answer(_request, null, _fail);
				if (answer != null)
				{
					// The session is stored before _success runs, so the callback already sees the
					// logged-in status.
					StartSession(answer, LoginStatus.PLAYER_TAG_LOGGED_IN);
					Email = _username;
					_success(SUCCESS);
				}
			});
		}

		public void LogoutManager(Action<string> _success, Action<string> _fail)
		{
			// Without a session there is nothing to end on the service.
			if (string.IsNullOrEmpty(sessionId))
			{
				EndSession();
				_success(SUCCESS);
				return;
			}

			LogoutRequest request = new LogoutRequest();
			request.SetSessionId(sessionId);
			request.Send((Request _request) =>
			{
				// When the service refuses, the session and status are kept and only _fail runs.
				if (Answer(_request, null, _fail) != null)
				{
					EndSession();
					_success(SUCCESS);
				}
			});
		}

		// Signs in to Facebook, then to PlayerTags with that Facebook account.
		public void FB_Login_Init(string _rewardCode, Action<string> _success, Action<string> _fail)
		{
			if (!FB.IsInitialized)
				FB.Init(null);

			FB.Login("email", (FBResult _result) =>
			{
				// A cancelled login carries no error but leaves FB.IsLoggedIn false.
				if (!string.IsNullOrEmpty(_result.Error) || !FB.IsLoggedIn)
				{
					_fail(string.IsNullOrEmpty(_result.Error) ? "Facebook login cancelled" : _result.Error);
					return;
				}

				// This profile fetch is not awaited, so Email can change after _success has run.
				// On any error it becomes empty.
				FB.API("/me?fields=email", HttpMethod.GET, (FBResult _me) =>
				{
					Hashtable profile = string.IsNullOrEmpty(_me.Error) ? JSON.JsonDecode(_me.Text) as Hashtable : null;
					Email = profile != null ? profile["email"] as string : string.Empty;
				});

				FacebookRequest request = new FacebookRequest();
				request.SetFBToken(FB.AccessToken);
				request.SetFBAppId(FB.AppId);
				request.SetFBUserId(FB.UserId);
				request.SetRewardCode(_rewardCode);
				request.Send((Request _request) =>
				{
					Hashtable answer = Answer(_request, null, _fail);
					if (answer != null)
					{
						StartSession(answer, LoginStatus.FACEBOOK_LOGGED_IN);
						_success(SUCCESS);
					}
				});
			});
		}

		public void FB_Logout()
		{
			FB.Logout();
		}

		// Fetches the JS Gold waiting on the account, marks it claimed on the service, adds it to the
		// player's gold and answers the amount (0 when there is none or the fetch or claim fails).
		public void GetData(Action<int> _callback)
		{
			GetDataRequest request = new GetDataRequest();
			Settings.SetSessionid(sessionId);
			request.SetData("[\"" + GOLD_COLUMN + "\"]");
			request.Send((Request _request) =>
			{
				int gold = 0;
				Hashtable answer = Answer(_request, null, null);
				Hashtable data = answer != null ? answer["data"] as Hashtable : null;

				// The amount arrives as a string. Missing, non-numeric, zero or negative values
				// give 0, and nothing is claimed.
				if (data != null && int.TryParse(data[GOLD_COLUMN] as string, out gold) && gold > 0)
				{
					SaveDataRequest claim = new SaveDataRequest();
					// Gold is added only after the column is reset to "0". If the reset fails, the
					// answer is 0 and the gold stays on the account for a later fetch.
					claim.SetData("{\"" + GOLD_COLUMN + "\":\"0\"}");
					claim.Send((Request _claim) =>
					{
						int claimed = Answer(_claim, null, null) != null ? gold : 0;
						if (claimed > 0)
							CurrencySystemController.Instance.CurrencySystemManager().AddJSGold(claimed, true);

						if (_callback != null)
							_callback(claimed);
					});
					return;
				}
				else
				{
					gold = 0;
				}

				if (_callback != null)
					_callback(gold);
			});
		}

		void SetAccount(string _username, string _password)
		{
			Settings.SetUsername(Uri.EscapeDataString(_username ?? string.Empty));
			Settings.SetPassword(_password ?? string.Empty);
		}

		void StartSession(Hashtable _answer, LoginStatus _status)
		{
			// A missing "macid" leaves an empty session, so a later logout skips the service.
			sessionId = _answer["macid"] as string ?? string.Empty;
			Settings.SetSessionid(sessionId);
			currentLoginStatus = _status;
		}

		void EndSession()
		{
			sessionId = string.Empty;
			Settings.SetSessionid(sessionId);
			currentLoginStatus = LoginStatus.LOGGED_OUT;
		}

		// The decoded answer when the service says "1"; otherwise null, after giving _fail the reason.
		// _success, when given, gets "good".
		static Hashtable Answer(Request _request, Action<string> _success, Action<string> _fail)
		{
			string error = null;
			Hashtable answer = null;

			if (_request.exception != null || _request.response == null)
			{
				error = "Unable to reach PLAYERTAGS";
			}
			else
			{
				// Success needs "status" to be the string "1". Any other value, or a non-string,
				// counts as a failure.
				answer = JSON.JsonDecode(_request.response.Text) as Hashtable;
				if (answer == null)
					error = "Json parsing error";
				else if ((answer["status"] as string) != "1")
					error = answer["message"] as string ?? "PLAYERTAGS request failed";
			}

			if (error != null)
			{
				Debug.Log("PlayerTagsHandler : " + error);
				if (_fail != null)
					_fail(error);
				return null;
			}

			if (_success != null)
				_success(SUCCESS);
			return answer;
		}
	}
}
