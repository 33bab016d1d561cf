// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in service, plain, written from what
// src/ calls. Init succeeds, login succeeds with a token and user id made here, the Graph API answers
// "/me" fields and a blank picture, and the logging calls are logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void HideUnityDelegate(bool isUnityShown);

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public enum HttpMethod { GET }

    public interface IResult
    {
        string Error { get; }
        string RawResult { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }

    public interface ILoginResult : IResult
    {
    }

    public interface IGraphResult : IResult
    {
        Texture2D Texture { get; }
    }

    public class AccessToken
    {
        public static AccessToken CurrentAccessToken { get; internal set; }

        public string TokenString { get; private set; }

        public string UserId { get; private set; }

        internal AccessToken(string InTokenString, string InUserId)
        {
            TokenString = InTokenString;
            UserId = InUserId;
        }
    }

    internal class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public string RawResult { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
        public Texture2D Texture { get; set; }

        internal Result(IDictionary<string, object> InValues, string InError = null)
        {
            ResultDictionary = InValues;
            Error = InError;
            RawResult = JsonSerializer.Serialize(InError == null ? InValues : new Dictionary<string, object> { { "error", InError } });
        }
    }

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity, string authResponse)
        {
            IsInitialized = true;
            Debug.Log("[FB] Init");
            // The callback runs at once, inside Init, and must not be null. The Facebook SDK
            // accepts a null callback and calls it only when initialization finishes.
            onInitComplete();
        }

        public static void ActivateApp()
        {
            Debug.Log("[FB] ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            // The user id is made once and kept for the run, as one device stays signed in to one account.
            string userId = IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : Guid.NewGuid().ToString("N").Substring(0, 16);
            AccessToken.CurrentAccessToken = new AccessToken("EAAB" + Guid.NewGuid().ToString("N"), userId);
            string granted = string.Join(",", permissions);
            Debug.Log("[FB] LogInWithReadPermissions " + granted + " -> user " + userId);
            // Login always succeeds here, with no dialog, and the callback runs before
            // LogInWithReadPermissions returns. The SDK shows a login dialog, which the user may
            // cancel.
            callback(new Result(new Dictionary<string, object>
            {
                { "access_token", AccessToken.CurrentAccessToken.TokenString },
                { "user_id", userId },
                { "granted_permissions", granted },
            }));
        }

        // Answers "/me/picture?...&width=w&height=h" with a blank texture and "/me?fields=id,name,email"
        // (the one other query src/ makes) with the signed-in user's fields.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, IDictionary<string, string> formData)
        {
            Debug.Log("[FB] API " + method + " " + query);
            Result result;
            if (!IsLoggedIn)
                result = new Result(new Dictionary<string, object>(), "An active access token must be used to query information about the current user.");
            else if (query.StartsWith("/me/picture"))
            {
                result = new Result(new Dictionary<string, object>());
                // Both width and height must be in the query, or int.Parse throws; the Graph API
                // does not require them.
                result.Texture = new Texture2D(int.Parse(Arg(query, "width")), int.Parse(Arg(query, "height")));
            }
            else
            {
                string userId = AccessToken.CurrentAccessToken.UserId;
                result = new Result(new Dictionary<string, object>
                {
                    { "id", userId },
                    { "name", "Player " + userId.Substring(userId.Length - 4) },
                    { "email", "player" + userId + "@example.com" },
                });
            }
            callback(result);
        }

        public static void LogPurchase(float logPurchase, string currency, Dictionary<string, object> parameters)
        {
            // The parameters argument is ignored, and nothing is sent anywhere.
            Debug.Log("[FB] LogPurchase " + logPurchase.ToString(CultureInfo.InvariantCulture) + " " + currency);
        }

        private static string Arg(string InQuery, string InName)
        {
            return Regex.Match(InQuery, "[?&]" + InName + "=([^&]*)").Groups[1].Value;
        }
    }

    public static class Utilities
    {
        // Leaves value at its default when the key is missing or holds another type.
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            object found;
            bool ok = dictionary.TryGetValue(key, out found) && found is T;
            value = ok ? (T)found : default(T);
            return ok;
        }
    }
}
