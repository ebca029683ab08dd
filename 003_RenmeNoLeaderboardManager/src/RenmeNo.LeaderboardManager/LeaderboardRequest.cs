/*
 * Builds a score-ranking request: the constructor puts the ranking mode into Settings, SetPage and
 * SetLength add optional string parameters, and Send sends the request to the service URL held in
 * Settings, passing the caller's callback along.
 */
using System;
using RenmeNo.SettingsManager;
using RenmeNo.HttpDelegate;
using RenmeNo.Logging;
using RenmeNo.Core;
using RenmeNo.GenericLogics;

namespace RenmeNo.LeaderboardManager
{
	public class LeaderboardRequest : StandardRequest
	{
		private const string MODE_RANK = "getscoreranking";
		
		public LeaderboardRequest ()
		{
			SetMode ();
		}
		
		public override void SetMode()
		{
			Settings.SetMode (MODE_RANK);
		}

		//ページ数を指定する
		public void SetPage (string page)
		{
			Settings.AddString ("page", page);
		}

		//長さ　（１ページ　に表示するよう）
		public void SetLength (string length)
		{
			Settings.AddString ("length", length);
		}

		//Send handle to another one so we automatically add the URL
		public void Send (Action<Request> callback)
		{
			Debug.Log("Settings.ServiceUrl : " + Settings.ServiceUrl);
			// Hands off to the two-argument Send overload, so callers never supply the URL
			// themselves.
			Send (Settings.ServiceUrl, callback);
		}
	}
}
