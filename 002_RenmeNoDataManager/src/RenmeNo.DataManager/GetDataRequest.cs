/*
 * Builds a data-fetch request. The constructor stores the "getdata" mode in Settings, SetData adds
 * the caller's JSON under the "columnnames" key, and Send(callback) sends to Settings.ServiceUrl.
 */
namespace RenmeNo.DataManager
{
    using RenmeNo.HttpDelegate;
    using RenmeNo.Logging;
    using RenmeNo.GenericLogics;
    using RenmeNo.SettingsManager;
    using RenmeNo.Core;
    using System;
    public class GetDataRequest: StandardRequest
    {
        private const string MODE_GETDATA = "getdata";
        public GetDataRequest()
        {
            SetMode();
        }

        public override void SetMode()
        {
            Settings.SetMode(MODE_GETDATA);
        }

        public void SetData(string jsonString)
        {
            Settings.AddString("columnnames", jsonString);
        }

		public void Send(Action<Request> callback)
		{
			Debug.Log("Settings.ServiceUrl : "+Settings.ServiceUrl);
			// Logs the target URL, then passes it and the callback to the two-argument Send
			// overload.
			Send(Settings.ServiceUrl, callback);
		}
		
		public override void Send()
        {

        }

    }
}
