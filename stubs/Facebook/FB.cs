// Stand-in for the Facebook Unity SDK's FB (sign-in only): a login succeeds only for the test user that the host or a test sets with FB.SetTestUser; without one it fails. Nothing leaves the machine.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.Json;

namespace IFacebook
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }

    /// <summary>The answer of a login or Graph API call: its JSON text, or its error.</summary>
    public class FBResult
    {
        public string Text { get; private set; }
        public string Error { get; private set; }

        public FBResult(string text, string error)
        {
            Text = text ?? string.Empty;
            Error = error;
        }
    }

    public static class FB
    {
        private static string testUserId;
        private static string testEmail;

        public static string AppId { get; set; } = "jumpsmash";
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn { get; private set; }
        public static string UserId { get; private set; } = string.Empty;
        public static string AccessToken { get; private set; } = string.Empty;

        /// <summary>The one account a login succeeds for; a null id removes it (and logs out).</summary>
        public static void SetTestUser(string userId, string email)
        {
            testUserId = string.IsNullOrEmpty(userId) ? null : userId;
            testEmail = email ?? string.Empty;
            if (testUserId == null) Logout();
        }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null) onInitComplete();
        }

        public static void Login(string scope, FacebookDelegate callback)
        {
            FBResult result;
            if (!IsInitialized)
                result = new FBResult(null, "FB.Init has not been called");
            else if (testUserId == null)
                result = new FBResult(null, "Facebook login failed");
            else
            {
                IsLoggedIn = true;
                UserId = testUserId;
                AccessToken = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
                result = new FBResult(JsonSerializer.Serialize(new Dictionary<string, string> {
                    { "user_id", UserId }, { "access_token", AccessToken } }), null);
            }
            if (callback != null) callback(result);
        }

        public static void Logout()
        {
            IsLoggedIn = false;
            UserId = string.Empty;
            AccessToken = string.Empty;
        }

        /// <summary>Graph API: only "/me" (id, name, email) of the logged-in user.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate callback)
        {
            FBResult result;
            if (!IsLoggedIn)
                result = new FBResult(null, "not logged in");
            else if (method != HttpMethod.GET || !query.StartsWith("/me"))
                result = new FBResult(null, "unsupported query " + query);
            else
                result = new FBResult(JsonSerializer.Serialize(new Dictionary<string, string> {
                    { "id", UserId }, { "email", testEmail } }), null);
            if (callback != null) callback(result);
        }
    }
}
