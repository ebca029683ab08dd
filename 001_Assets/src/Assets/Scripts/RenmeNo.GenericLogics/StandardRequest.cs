using System;
using RenmeNo.HttpDelegate;
using RenmeNo.SettingsManager;

namespace RenmeNo.GenericLogics
{
    /// <summary>
    /// Base of the SDK's requests: each one sets its mode in Settings, adds its
    /// parameters there, then sends the service URL with that query string.
    /// </summary>
    public abstract class StandardRequest
    {
        public virtual void SetMode()
        {
        }

        public virtual void SetSessionId(string sessionId)
        {
            Settings.SetSessionid(sessionId);
        }

        public virtual void Send()
        {
            Send(Settings.ServiceUrl, null);
        }

        public void Send(string url, Action<Request> callback)
        {
            new Request("get", url).Send(callback);
        }
    }
}
