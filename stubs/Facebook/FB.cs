// Stand-in for the Facebook Unity SDK (Facebook.Unity): sign-in is not rebuilt; answers as a user
// who is not logged in. Init completes at once, a login comes back cancelled, and every Graph API
// call comes back with an error. Every callback is invoked before the call returns.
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

    /// <summary>The one answer this stand-in gives: a result carrying an error or a cancel.</summary>
    internal class StandInResult : ILoginResult, IGraphResult
    {
        public StandInResult(string error, bool cancelled)
        {
            Error = error;
            Cancelled = cancelled;
            RawResult = string.Empty;
            ResultDictionary = new Dictionary<string, object>();
        }

        public string Error { get; private set; }

        public bool Cancelled { get; private set; }

        public string RawResult { get; private set; }

        public IDictionary<string, object> ResultDictionary { get; private set; }

        public AccessToken AccessToken
        {
            get { return null; }
        }
    }

    public static class FB
    {
        private const string NotAvailable = "Facebook is not available in this build";

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>Answers as if the user closed the login dialog.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            if (callback != null)
            {
                callback(new StandInResult(null, true));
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
        }

        /// <summary>Every Graph API call answers with an error.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
        {
            if (callback != null)
            {
                callback(new StandInResult(NotAvailable, false));
            }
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
