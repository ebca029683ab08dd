/*
 * Builds the requests and responses for account calls: login, register, profile, password reset,
 * logout and announcements. Each request class derives from StandardRequest, and its constructor
 * calls SetMode, which stores a mode name in Settings. The Set methods then add named string
 * fields to Settings. Send(callback) logs Settings.ServiceUrl and hands that URL and the callback
 * to the inherited Send overload. LoginRequest also overrides the parameterless Send: it issues a
 * GET itself and decodes the JSON reply into its lresp field.
 */
using System;
using RenmeNo.Core;
using RenmeNo.HttpDelegate;
using RenmeNo.Logging;
using RenmeNo.SettingsManager;
using RenmeNo.Core.Utils;
using RenmeNo.GenericLogics;
using System.Collections;

namespace RenmeNo.UserManager
{
	public class User : Manager
	{
		public User ()
		{

		}
	}

	public class LoginRequest : StandardRequest
	{
		private const string MODE_LOGIN = "login";
		/// <summary>
		/// Only the parameterless Send fills this object, and it does so inside the request
		/// callback, so it holds reply values only after that callback has run.
		/// </summary>
		public LoginResponse lresp = new LoginResponse();

		public LoginRequest () 
		{
			// The mode is recorded during construction, so it is already in Settings before any
			// Set method adds a field.
			SetMode ();
		}

		public override void SetMode()
		{
			Settings.SetMode (MODE_LOGIN);
		}

		public void SetRewardCode (string rewardcode)
		{
			Settings.AddString ("rewardcode", rewardcode);
		}

		/// <summary>
		/// This path gives the caller the raw Request and leaves lresp untouched.
		/// </summary>
		public void Send (Action<Request> callback)
		{
			Debug.Log ("Settings.ServiceUrl : " + Settings.ServiceUrl);
			Send (Settings.ServiceUrl, callback);
		}

		public override void Send() 
		{
			Request getRequest = new Request("get", Settings.ServiceUrl);
			Debug.Log ("Settings.ServiceUrl : " + Settings.ServiceUrl);
			// A transport exception sets status to "0", sets ErrorMsg to the exception text and
			// empties the session id, the same shape the parse-failure branch gives.
			getRequest.Send((Request request) => {
				if(request.exception != null){
					Debug.Log ("LoginRequest : " + System.DateTime.Now.ToString ("hhmmssfff") + ":" + request.exception.ToString());
					lresp.status = "0";
					lresp.ErrorMsg = request.exception.ToString();
					lresp.sessionId = "";
				}
				else{
					Debug.Log ("LoginRequest : " + System.DateTime.Now.ToString ("hhmmssfff") + ":" + request.response.Text);

					try 
					{
						// A missing key reads as null and falls back to its default. For example,
						// {"status":"1","macid":"abc"} gives status "1", ErrorMsg "" and sessionId
						// "abc".
						Hashtable table = (Hashtable) JSON.JsonDecode(request.response.Text);
						string status = (string) table["status"];
						// A missing or empty status becomes "0", the same value both failure
						// branches use.
						lresp.status = string.IsNullOrEmpty(status) ? "0" : status;

						string message = (string) table["message"];
						lresp.ErrorMsg = string.IsNullOrEmpty(message) ? "" : message;

						// The session id comes from the "macid" key of the reply.
						string sessionId = (string) table["macid"];
						lresp.sessionId = string.IsNullOrEmpty(sessionId) ? "" : sessionId;
					}
					catch (Exception e)
					{
						lresp.status = "0";
						lresp.ErrorMsg = "Json parsing error";
						lresp.sessionId = "";
						Debug.Log ("ex : " + e.StackTrace.ToString ());
					}
				}
			});
		}
	}

	public class LoginResponse : StandardResponse
	{
		private string sessionid;
		/// <summary>
		/// Adds the session id to what StandardResponse already carries. LoginRequest writes status
		/// and ErrorMsg alongside it.
		/// </summary>
		public string sessionId 
		{
			get { return sessionid; }
			set { sessionid = value; }
		}
	}

	public class RegisterRequest : StandardRequest
	{
		private const string MODE_REGISTER = "register";
		private string resp = string.Empty;

		public RegisterRequest () 
		{
			SetMode ();
		}

		public override void SetMode()
		{
			Settings.SetMode (MODE_REGISTER);
		}

		public void SetCountry (string country)
		{
			Settings.AddString ("country", country);
		}

		public void SetRewardCode (string rewardcode)
		{
			Settings.AddString ("rewardcode", rewardcode);
		}

		public string myResp
		{
			get{return resp;}
		}

		public void Send (Action<Request> callback)
		{
			Debug.Log ("Settings.ServiceUrl : " + Settings.ServiceUrl);
			Send (Settings.ServiceUrl, callback);
		}

		public override void Send ()
		{
		}
	}

	public class RegisterResponse : StandardResponse
	{

	}

	public class GetProfileRequest : StandardRequest
	{
		private const string MODE_GETPROFILE = "getuserprofile";

		public GetProfileRequest () 
		{
			SetMode ();
		}

		public override void SetMode()
		{
			Settings.SetMode (MODE_GETPROFILE);
		}

		public void Send (Action<Request> callback)
		{
			Debug.Log ("Settings.ServiceUrl : " + Settings.ServiceUrl);
			Send (Settings.ServiceUrl, callback);
		}

		public override void Send ()
		{
			

		}
	}

	public class ResetPasswordRequest : StandardRequest
	{
		private const string MODE_RESETPSW = "resetpassword";

		public ResetPasswordRequest () 
		{
			SetMode ();
		}

		public override void SetMode()
		{
			Settings.SetMode (MODE_RESETPSW);
		}

		public void SetNewPassword (string newpassword)
		{
			// The value stored under "newpassword" is the Encryption.Md5Sum result, not the text
			// passed in.
			string hashedNewPassword = Encryption.Md5Sum (newpassword);
			Settings.AddString ("newpassword", hashedNewPassword);
		}

		public void Send (Action<Request> callback)
		{
			Debug.Log ("Settings.ServiceUrl : " + Settings.ServiceUrl);
			Send (Settings.ServiceUrl, callback);
		}

		public override void Send ()
		{


		}
	}

	public class ResetPasswordResponse : StandardResponse
	{

	}

	public class GetProfileResponse : StandardResponse
	{

	}

	public class LogoutRequest : StandardRequest
	{
		private const string MODE_LOGOUT = "logout";

		public LogoutRequest () 
		{
			SetMode ();
		}

		/// <summary>
		/// Stores the id under the key "sessionId" in this request's Settings.
		/// </summary>
		public override void SetSessionId (string sessionId)
		{
			Settings.AddString ("sessionId", sessionId);
		}

		public override void SetMode()
		{
			Settings.SetMode (MODE_LOGOUT);
		}

		public void Send (Action<Request> callback)
		{
			Debug.Log ("Settings.ServiceUrl : " + Settings.ServiceUrl);
			Send (Settings.ServiceUrl, callback);
		}
	}

	public class LogoutResponse : StandardResponse
	{

	}

	public class AnnouncementRequest : StandardRequest
	{
		private const string MODE_ANNOUNCEMENT = "getannouncement";

		public AnnouncementRequest() 
		{
			SetMode ();
		}

		public override void SetMode ()
		{			
			Settings.SetMode (MODE_ANNOUNCEMENT);
		}

		/// <summary>
		/// Page and length are taken as strings and stored unchanged, with no range check.
		/// </summary>
		public void SetPage(string page) 
		{
			Settings.AddString ("page", page);
		}

		public void SetLength(string length) 
		{
			Settings.AddString ("length", length);
		}

		public void Send (Action<Request> callback)
		{
			Debug.Log ("Settings.ServiceUrl : " + Settings.ServiceUrl);
			Send (Settings.ServiceUrl, callback);
		}
	}

	public class AnnouncementResponse : StandardResponse
	{

	}
}
