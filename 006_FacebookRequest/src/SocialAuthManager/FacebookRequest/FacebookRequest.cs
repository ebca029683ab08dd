/*
 * Builds and sends a Facebook login call. The constructor switches the shared Settings to the
 * loginwithfacebook mode, and the Set methods add the token, app id, user id and reward code as
 * string entries. The parameterless Send makes a GET call to Settings.ServiceUrl. Its callback
 * then fills fbresp with a status, an error message and an access token.
 */
using System;
using System.Collections;
using RenmeNo.Core;
using RenmeNo.Core.Utils;
using RenmeNo.HttpDelegate;
using RenmeNo.GenericLogics;
using RenmeNo.SettingsManager;
using RenmeNo.Logging;
namespace RenmeNo.SocialAuthManager
{
	public class FacebookRequest : StandardRequest
	{

		/// <summary>
		/// This is filled only inside the Send callback, so read it after that callback has run.
		/// </summary>
		public FacebookResponse fbresp = new FacebookResponse(); 

		private const  string MODE_FBLOGIN = "loginwithfacebook"  ;

		public FacebookRequest () {

			SetMode ();
		}



		override public void SetMode () {
			Settings.SetMode (MODE_FBLOGIN);
		}

		public void SetFBToken (string accessToken) {
			Settings.AddString("facebooktoken", accessToken);
		}

		public void SetFBAppId (string fbappid) {
			Settings.AddString("fbappid", fbappid);
		}

		public void SetFBUserId (string fbID) {
			Settings.AddString("facebookid", fbID);

			// Setting the user id also sets the password entry, which is the MD5 sum of that id.
			string facebookidmd5 =  Encryption.Md5Sum(fbID);
			Settings.AddString("password", facebookidmd5);
		}


		public void SetRewardCode (string rewardcode) {
			Settings.AddString("rewardcode", rewardcode);
		}

		public void Send (Action <Request> callback) {
			Debug.Log ("Settings.ServiceUrl : " + Settings.ServiceUrl);

			Send (Settings.ServiceUrl, callback);
		}

		public override void Send () {

			Request requestx = new Request("get", Settings.ServiceUrl);

			Debug.Log ("Settings.ServiceUrl : " + Settings.ServiceUrl);

			requestx.Send(request => {

				// A transport exception sets status "0", keeps the exception text as the error and
				// leaves the token empty.
				if(request.exception!=null) {
					
					
					Debug.Log ("FacebookRequest : " + DateTime.Now.ToString("hhmmssfff") + ":" + request.exception.ToString()) ; 
					

					fbresp.status = "0";
					fbresp.ErrorMsg = request.exception.ToString();
					fbresp.accessToken = "";


				}
				else {


					Debug.Log ("FacebookRequest : " + DateTime.Now.ToString("hhmmssfff") + ": response received") ; 
					try {
							Hashtable jsonHash = (Hashtable)JSON.JsonDecode(request.response.Text);

							String s = "1";
							fbresp.status = (string.IsNullOrEmpty(s))? "0": s;

							String errormsg = "";
							fbresp.ErrorMsg = (string.IsNullOrEmpty(errormsg))? "": errormsg;

							// A missing access_token gives null, which is stored as "". A
							// non-string value throws and is reported as a parsing error.
							String atoken = (String) jsonHash["access_token"];
							fbresp.accessToken = (string.IsNullOrEmpty(atoken))? "": atoken;

							}
							catch(Exception ex) {
								fbresp.status = "0";
							fbresp.ErrorMsg = "Json parsing error";

							fbresp.accessToken = "";

							Debug.Log ("ex : " + ex.StackTrace.ToString()) ; 


							}
                            finally {
							
							}



				}




			});


		}
	}
}
