// Stand-in for the Facebook SDK for Unity (Facebook.Unity): sign-in service, plain, written from what
// src/ calls. Init succeeds, login succeeds with a token and user id made here, the Graph API answers
// "/me" fields and a blank picture, and the logging calls are recorded in FB.Logged.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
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
        // What the game logged through the SDK, one line a call, e.g. "LogPurchase 4.99 USD".
        public static readonly List<string> Logged = new List<string>();

        public static bool IsInitialized { get; private set; }

        public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

        public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
        {
            IsInitialized = true;
            Debug.Log("[FB] Init");
            if (onInitComplete != null)
                onInitComplete();
        }

        public static void ActivateApp()
        {
            Record("ActivateApp");
        }

        public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
        {
            // The user id is made once and kept for the run, as one device stays signed in to one account.
            string userId = AccessToken.CurrentAccessToken != null ? AccessToken.CurrentAccessToken.UserId
                : Guid.NewGuid().ToString("N").Substring(0, 16);
            AccessToken.CurrentAccessToken = new AccessToken("EAAB" + Guid.NewGuid().ToString("N"), userId);
            string granted = permissions == null ? "" : string.Join(",", permissions);
            Debug.Log("[FB] LogInWithReadPermissions " + granted + " -> user " + userId);
            Dictionary<string, object> values = new Dictionary<string, object>
            {
                { "access_token", AccessToken.CurrentAccessToken.TokenString },
                { "user_id", userId },
                { "granted_permissions", granted },
            };
            if (callback != null)
                callback(new Result(values));
        }

        // Answers "/me?fields=a,b" with the signed-in user's fields and "/me/picture?..." with a blank texture.
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
        {
            Debug.Log("[FB] API " + method + " " + query);
            int mark = query.IndexOf('?');
            string path = mark < 0 ? query : query.Substring(0, mark);
            Dictionary<string, string> args = new Dictionary<string, string>();
            if (mark >= 0)
            {
                foreach (string pair in query.Substring(mark + 1).Split('&'))
                {
                    string[] kv = pair.Split('=');
                    args[kv[0]] = kv.Length > 1 ? kv[1] : "";
                }
            }

            Result result;
            if (!IsLoggedIn)
                result = new Result(new Dictionary<string, object>(), "An active access token must be used to query information about the current user.");
            else if (path == "/me")
            {
                string userId = AccessToken.CurrentAccessToken.UserId;
                Dictionary<string, object> values = new Dictionary<string, object>();
                string fields;
                foreach (string field in (args.TryGetValue("fields", out fields) ? fields : "id,name").Split(','))
                {
                    if (field == "id")
                        values["id"] = userId;
                    else if (field == "name")
                        values["name"] = "Player " + userId.Substring(userId.Length - 4);
                    else if (field == "email")
                        values["email"] = "player" + userId + "@example.com";
                }
                result = new Result(values);
            }
            else if (path == "/me/picture")
            {
                int width, height;
                string text;
                width = args.TryGetValue("width", out text) && int.TryParse(text, out width) ? width : 50;
                height = args.TryGetValue("height", out text) && int.TryParse(text, out height) ? height : 50;
                result = new Result(new Dictionary<string, object>());
                result.Texture = new Texture2D(width, height);
            }
            else
                result = new Result(new Dictionary<string, object>(), "Unknown path components: " + path);

            if (callback != null)
                callback(result);
        }

        public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
        {
            string line = "LogPurchase " + logPurchase.ToString(CultureInfo.InvariantCulture) + " " + (currency ?? "USD");
            if (parameters != null)
                line += " " + string.Join(",", parameters.Select(kv => kv.Key + "=" + kv.Value));
            Record(line);
        }

        private static void Record(string InLine)
        {
            Logged.Add(InLine);
            Debug.Log("[FB] " + InLine);
        }
    }

    public static class Utilities
    {
        // Leaves value at its default when the key is missing or holds another type.
        public static bool TryGetValue<T>(this IDictionary<string, object> dictionary, string key, out T value)
        {
            object found;
            if (dictionary.TryGetValue(key, out found) && found is T)
            {
                value = (T)found;
                return true;
            }
            value = default(T);
            return false;
        }
    }
}
