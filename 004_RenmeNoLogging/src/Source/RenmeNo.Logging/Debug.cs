using System;

namespace RenmeNo.Logging
{
    /// <summary>
    /// Debug.
    /// </summary>
    public class Debug
    {
        #region Singleton
        private static volatile Debug instance;
        private static object _objToLock = new object();

        public static Debug Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_objToLock)
                    {
                        // Rechecked under the lock so racing threads create only one instance; the
                        // volatile field makes the constructed object visible to other threads.
                        if (instance == null)
                        {
                            instance = new Debug();
                        }
                    }
                }
                return instance;
            }
        }
        #endregion

        /// <summary>
        /// Gets or sets if the Mod should be in debug mode.
        /// </summary>
        public static bool IsDebug;

        /// <summary>
        /// Log the specified message.
        /// </summary>
        /// <param name="dbgmsg">Debug message.</param>
        public static void Log(string dbgmsg)
        {
            Log(dbgmsg, null);
        }

        /// <summary>
        /// Log the specified message and exception.
        /// </summary>
        /// <param name="dbgmsg">Debug message.</param>
        /// <param name="ex">Ex.</param>
        public static void Log(string dbgmsg, Exception ex)
        {
            // When IsDebug is false nothing is formatted or logged.
            if (Debug.IsDebug)
            {
                // Only the exception's Message is appended, not its stack trace.
                string msg = ex == null ? string.Format("{0}", dbgmsg) :
                    string.Format("{0}: {1}", dbgmsg, ex.Message);
                // Fully qualified because this class, also named Debug, would otherwise shadow
                // Unity's logger.
                UnityEngine.Debug.Log(msg);
            }
        }
    }
}
