/*
 * Builds an update request. The constructor stores the "update" mode in Settings, SetData adds the
 * caller's JSON under the "columnsandvalue" key, and Send(callback) sends to Settings.ServiceUrl.
 */
namespace RenmeNo.DataManager
{
    using RenmeNo.HttpDelegate;
    using RenmeNo.Logging;
    using RenmeNo.GenericLogics;
    using RenmeNo.SettingsManager;
    using RenmeNo.Core;
    using System;
    public class SaveDataRequest : StandardRequest
    {
        private const string MODE_SAVEDATA = "update";

        public SaveDataRequest()
        {
            SetMode();
        }

        public override void SetMode()
        {
            Settings.SetMode(MODE_SAVEDATA);
        }

        public void SetData(string jsonString)
        {
            Settings.AddString("columnsandvalue", jsonString);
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
