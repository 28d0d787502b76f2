// Stand-in for the Facebook Unity SDK (Facebook.Unity): sign-in is not rebuilt; answers as a user
// who is not logged in. Init completes at once, a login comes back cancelled, and every Graph API
// call comes back with an error. Every callback is invoked before the call returns.
// One test-only call, FB.SetNextLoginSucceeds(userId, name, email), makes the next read-permission
// login succeed as that user (with a made-up access token), and then answers "/me?fields=name,email"
// and "/me/picture?redirect=false" from what it was given. Nothing in src/ or start/ may call it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod
    {
        GET,
        POST,
    }

    public interface IResult
    {
        string Error { get; }

        bool Cancelled { get; }

        string RawResult { get; }

        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface IGraphResult : IResult
    {
    }

    public interface ILoginResult : IResult
    {
        AccessToken AccessToken { get; }
    }

    public class AccessToken
    {
        public AccessToken(string tokenString, string userId)
        {
            TokenString = tokenString;
            UserId = userId;
        }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }
    }

    /// <summary>
    /// The stand-in's answer: a result carrying an error or a cancel, or (after the test-only call)
    /// a successful login or a /me answer.
    /// </summary>
    internal class StandInResult : ILoginResult, IGraphResult
    {
        public StandInResult(string error, bool cancelled)
        {
            Error = error;
            Cancelled = cancelled;
            RawResult = string.Empty;
            ResultDictionary = new Dictionary<string, object>();
        }

        public StandInResult(IDictionary<string, object> result, string rawResult, AccessToken accessToken)
        {
            RawResult = rawResult;
            ResultDictionary = result;
            _accessToken = accessToken;
        }

        private readonly AccessToken _accessToken;

        public string Error { get; private set; }

        public bool Cancelled { get; private set; }

        public string RawResult { get; private set; }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public AccessToken AccessToken
        {
            get { return _accessToken; }
        }
    }

    public static class FB
    {
        private const string NotAvailable = "Facebook is not available in this build";

        private static readonly Queue<User> NextLogins = new Queue<User>();
        private static User _loggedIn;
        private static int _lastToken;

        private class User
        {
            public string Id;
            public string Name;
            public string Email;
            public string Token;
        }

        /// <summary>
        /// For tests only: nothing in src/ or start/ may call it. The next LogInWithReadPermissions
        /// succeeds as userId, with an access token made up here; until LogOut, "/me?fields=name,email"
        /// then answers name and email, and "/me/picture?redirect=false" a picture URL made from
        /// userId. Each call makes one login succeed.
        /// </summary>
        public static void SetNextLoginSucceeds(string userId, string name, string email)
        {
            lock (NextLogins)
            {
                NextLogins.Enqueue(new User { Id = userId, Name = name, Email = email });
            }
        }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// Answers as if the user closed the login dialog, unless a test called SetNextLoginSucceeds.
        /// </summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            User user = null;
            lock (NextLogins)
            {
                if (NextLogins.Count > 0) user = NextLogins.Dequeue();
            }
            if (user == null)
            {
                if (callback != null) callback(new StandInResult(null, true));
                return;
            }

            user.Token = "standin-token-" + (++_lastToken) + "-" + user.Id;
            _loggedIn = user;
            if (callback != null)
            {
                var result = new Dictionary<string, object> { { "user_id", user.Id }, { "access_token", user.Token } };
                callback(new StandInResult(result, Json(result), new AccessToken(user.Token, user.Id)));
            }
        }

        /// <summary>Answers as if the user closed the login dialog.</summary>
        public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null)
            {
                callback(new StandInResult(null, true));
            }
        }

        public static void LogOut()
        {
            _loggedIn = null;
        }

        /// <summary>
        /// Every Graph API call answers with an error, except the two /me lookups while a user that
        /// a test let log in is logged in.
        /// </summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
        {
            if (callback == null)
            {
                return;
            }
            User user = _loggedIn;
            Dictionary<string, object> result = null;
            if (user != null && method == HttpMethod.GET && query == "/me?fields=name,email")
            {
                result = new Dictionary<string, object> { { "id", user.Id }, { "name", user.Name }, { "email", user.Email } };
            }
            else if (user != null && method == HttpMethod.GET && query == "/me/picture?redirect=false")
            {
                var data = new Dictionary<string, object> { { "url", "https://graph.facebook.com/" + Uri.EscapeDataString(user.Id) + "/picture" }, { "is_silhouette", true } };
                result = new Dictionary<string, object> { { "data", data } };
            }
            callback(result != null ? new StandInResult(result, Json(result), null) : new StandInResult(NotAvailable, false));
        }

        private static string Json(IDictionary<string, object> result)
        {
            return System.Text.Json.JsonSerializer.Serialize(result);
        }

        public static class Mobile
        {
            /// <summary>Sends nothing.</summary>
            public static void AppInvite(Uri appLinkUrl)
            {
            }
        }
    }
}
