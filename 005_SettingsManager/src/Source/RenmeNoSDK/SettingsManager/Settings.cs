using System;
using System.Collections.Generic;
using RenmeNo.Core;
using RenmeNo.Core.Utils;
using RenmeNo.Logging;

namespace RenmeNo.SettingsManager
{
    /// <summary>
    /// SettingsManager Overview:
    /// Here we are using the Singleton Design pattern for this class.
    /// This is because, in Unity, for some methods, it requires the 
    /// instatiation of the object remains open between
    /// method requests.
    /// Therefore, we keep garbage collection away from this class,
    /// and prevent multiple instances by using the Singleton design pattern.
    /// </summary>
    public class Settings : Base
    {
        #region Fields

        private const int SDK_VERSION = 1;
        private static object _objToLock = new Object();
        private string apiKey = "";
        private string sdkVersion;
        private bool stagingBuild = true;

        /// <summary>
        /// volatile makes a thread that skips the lock at the first null check see a fully built
        /// instance rather than a half-initialised one.
        /// </summary>
        private static volatile Settings instance;

        //query string holds the parameters to capture in web requests.
        private IDictionary<string, object> queryStringList;
        private static string produtionUrl = "https://www.backend.example/api/GenericAPI.ashx?apikey={0}";

        //holds the web service url
        private static string stagingUrl = "http://staging.backend.example/Web.API.Staging/GenericAPI.ashx?apikey={0}";

        #endregion Fields

        #region Constructors
        
        public Settings()
        {
            queryStringList = new Dictionary<string, object>();
            // With SDK_VERSION at 1 this holds "1", which ServiceUrl sends as the version
            // parameter.
            sdkVersion = Convert.ToString(Settings.SDK_VERSION);
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Returns the Singleton instance of this class.
        /// 
        /// Types of singleton - there are various methods of writing singleton and
        /// in here, we are using the thread-safe lock approach
        /// http://csharpindepth.com/articles/general/singleton.aspx
        /// </summary>
        public static Settings Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (_objToLock)
                    {
                        // This second check stops two threads that both saw null from creating two
                        // instances one after the other.
                        if (instance == null)
                        {
                            instance = new Settings();
                        }
                    }
                }
                return instance;
            }
        }
        /// <summary>
        /// Returns is a production/staging environment
        /// </summary>
        public static bool StagingBuild 
        { 
            get 
            { 
                return Settings.Instance.stagingBuild; 
            }
            set 
            { 
                Settings.Instance.stagingBuild = value; 
            }
        }

        /// <summary>
        /// Returns the version of the SDK.
        /// </summary>
        public static string SdkVersion
        {
            get
            {
                return Settings.Instance.sdkVersion;
            }
        }

        /// <summary>
        /// Settings API Key
        /// </summary>
        public static string ApiKey
        {
            get
            {
                return Settings.Instance.apiKey;
            }
            set
            {
                Settings.Instance.apiKey = value;
            }
        }

        public static bool IsDebug
        {
            get
            {
                return Debug.IsDebug;
            }
            set
            {
                Debug.IsDebug = value;
            }
        }

        /// <summary>
        /// This URL can be used by POST methods, where the post parameters are included automatically.
        /// </summary>
        public static string ServiceUrl
        {
            get
            {
                string key = Settings.Instance.apiKey;

                // The first read appends "&version=1". Later reads find the key already present
                // and replace it with the same value, so the parameter never appears twice.
                AddString("version", Settings.Instance.sdkVersion);

                if (Settings.Instance.stagingBuild)
                {
                    // Replace rewrites the static template itself, so "{0}" is filled only on the
                    // first read. Later reads find no placeholder, and the URL keeps the key that
                    // was set then.
                    stagingUrl = stagingUrl.Replace("{0}", key);
                    // Only the part before '?' is logged, so the api key and the query parameters
                    // stay out of the log.
                    Debug.Log("stagingUrl : " + stagingUrl.Split('?')[0]);
                    return stagingUrl;    
                }
                else
                {
                    produtionUrl = produtionUrl.Replace("{0}", key);
                    Debug.Log("produtionUrl : " + produtionUrl.Split('?')[0]);
                    return produtionUrl;
                }
                
            }
        }

        /// <summary>
        /// This is the list of query strings to send in the next request.
        /// It should be cleared as soon as a response is received with
        /// the known querystrings -> sessionid, username and password
        /// </summary>
        public static IDictionary<string, object> QueryStringList 
        {
            get 
            {
                return Settings.Instance.queryStringList; 
            }
            set 
            {
                Settings.Instance.queryStringList = value; 
            } 
        }

        #endregion Properties

        #region Private Static Methods

        /// <summary>
        /// Checks if the paramter has already been added, if so, it updates the value
        /// and returns the old one, otherwise it adds it.
        /// </summary>
        /// <param name="paramName"></param>
        /// <param name="newValue"></param>
        public static bool canAdd(string paramName, string newValue, ref string oldValue)
        {
            // Checking first keeps Dictionary.Add from throwing on a duplicate name. A null name
            // still throws ArgumentNullException.
            if (QueryStringList.ContainsKey(paramName))
            {
                //save the old value          
                oldValue = (string)QueryStringList[paramName];

                //update it in the list
                QueryStringList[paramName] = newValue;
                // false means the value was replaced, and oldValue now holds the previous value.
                // On true, oldValue is left as the caller passed it.
                return false;
            }
            else
            {
                //hasnt been found yet, so add it
                QueryStringList.Add(paramName, newValue);
                return true;
            }
        }

        #endregion Private Static Methods

        #region Methods

        //Note: these methods below modify the query string.
        //we use the : 
        //   - "String" for string variables
        //   - "Int" for int
        //   - "Boolean" for booleans
        //   - "Decimal" for decimals
        //   - "Double" for double
        //these are to make it simple and visual when using this SDK.


        /// <summary>
        /// Adds a custom string with the name and value to our request as is.
        /// </summary>
        /// <param name="paramName">Variable Name</param>
        /// <param name="value">Variable Value</param>
        public static void AddString(string paramName, string value)
        {
            // The dictionary and the URL string must change together, because later replacements
            // search the URL for the exact old "&name=value" text.
            string oldVal = String.Empty;
            if (Settings.Instance.stagingBuild)
            {
                // A new name is appended after whatever the URL already holds, so parameters
                // appear in the order they were first added.
                if (canAdd(paramName, value, ref oldVal))
                {
                    stagingUrl += "&" + paramName + "=" + value;
                }
                else
                {
                   
                    // Nothing changes in the URL unless "&name=oldVal" appears in it verbatim. If
                    // the same old text also appears as the start of a longer value, that is
                    // rewritten too.
                    stagingUrl = stagingUrl.Replace("&" + paramName + "=" + oldVal, "&" + paramName + "=" + value);
                }
                  
            }
            else
            {
                if (canAdd(paramName, value, ref oldVal))
                {
                    produtionUrl +=  "&" + paramName + "=" + value;   
                }
                else
                {
                    produtionUrl =  produtionUrl.Replace("&" + paramName + "=" + oldVal, "&" + paramName + "=" + value);
                }
            }
        }

        /// <summary>
        /// Sets the Username 
        /// </summary>
        /// <param name="username">Username</param>
        public static void SetUsername(string username)
        {
            AddString("username", username);
        }

        /// <summary>
        /// Sets the password
        /// </summary>
        /// <param name="password">Password</param>
        public static void SetPassword(string password)
        {
            //encrypt into md5 the password before its added to the query string
            string encryptedpassword = Encryption.Md5Sum(password);

            AddString("password", encryptedpassword);
        }

        /// <summary>
        /// Sets the mode
        /// </summary>
        /// <param name="mode">Mode</param>
        public static void SetMode(string mode)
        {
            AddString("mode", mode);
        }

        /// <summary>
        /// This method sets the session id once we have registered/logged in.
        /// </summary>
        /// <param name="sessionid">Session id</param>
        public static void SetSessionid(string sessionid)
        {
            AddString("sessionid", sessionid);
        }

        #endregion Methods
    }

}
