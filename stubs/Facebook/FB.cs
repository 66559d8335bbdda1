// Stand-in for the Facebook Unity SDK (FB, FBResult, Facebook.HttpMethod): signs in an account of accounts.json. Not the real SDK.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Facebook
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);
    public delegate void FacebookDelegate(FBResult result);

    public enum HttpMethod
    {
        GET,
        POST,
        DELETE
    }
}

public class FBResult
{
    public FBResult(string text, string error)
    {
        Text = text;
        Error = error;
    }

    public string Text { get; private set; }
    public string Error { get; private set; }
}

public static class FB
{
    static JArray accounts;
    static JObject account;
    static string scope = string.Empty;
    static int requestCount;

    public static bool IsLoggedIn
    {
        get { return account != null; }
    }

    public static string UserId
    {
        get { return account == null ? string.Empty : (string)account["id"]; }
    }

    // The init callback arrives on the next frame, as the real one arrives a little after Init returns.
    public static void Init(Facebook.InitDelegate onInitComplete, Facebook.HideUnityDelegate onHideUnity = null)
    {
        // In this stub, onHideUnity is never called. The real SDK calls it when its dialogs hide
        // or show the game.
        GameObject go = new GameObject("FacebookInit");
        UnityEngine.Object.DontDestroyOnLoad(go);
        go.AddComponent<FacebookInit>().callback = onInitComplete;
    }

    /// <summary>
    /// The account is chosen from a local file with no dialog, and the callback runs before Login
    /// returns. The real SDK calls back only after the user has finished its login dialog.
    /// </summary>
    public static void Login(string scope, Facebook.FacebookDelegate callback)
    {
        FB.scope = scope ?? string.Empty;
        string wanted = Environment.GetEnvironmentVariable("TEENPATTI_FB_ACCOUNT");
        string error = null;
        account = null;
        try
        {
            accounts = Load();
            foreach (JObject a in accounts)
            {
                if (string.IsNullOrEmpty(wanted) || wanted == (string)a["id"]
                    || string.Equals(wanted, (string)a["name"], StringComparison.OrdinalIgnoreCase)
                    || string.Equals(wanted, (string)a["first_name"], StringComparison.OrdinalIgnoreCase))
                {
                    account = a;
                    break;
                }
            }
            if (account == null)
                error = "No Facebook account " + wanted;
        }
        catch (Exception e)
        {
            error = "Facebook accounts not readable: " + e.Message;
        }
        string text = account == null ? string.Empty : new JObject { ["is_logged_in"] = true, ["user_id"] = UserId }.ToString(Formatting.None);
        if (callback != null)
            callback(new FBResult(text, error));
    }

    public static void Logout()
    {
        account = null;
    }

    /// <summary>
    /// This stub shows no dialog and ignores filters and data targeting. It writes the request to
    /// the console and reports every remaining id as a recipient. The real SDK lets the user pick
    /// recipients in a dialog that filters narrows.
    /// </summary>
    public static void AppRequest(string message, string[] to, string filters, string[] excludeIds, int? maxRecipients,
        string data, string title, Facebook.FacebookDelegate callback)
    {
        if (account == null)
        {
            if (callback != null)
                callback(new FBResult(string.Empty, "Not logged in"));
            return;
        }
        List<string> ids = new List<string>(to ?? account["friends"].ToObject<string[]>());
        if (excludeIds != null)
            ids.RemoveAll(id => Array.IndexOf(excludeIds, id) >= 0);
        if (maxRecipients != null && ids.Count > maxRecipients.Value)
            ids.RemoveRange(maxRecipients.Value, ids.Count - maxRecipients.Value);
        string request = string.Empty + (++requestCount);
        Console.WriteLine("FB.AppRequest " + request + " from " + UserId + " to " + string.Join(",", ids) + ": " + title + " " + message + " " + data);
        if (callback != null)
            callback(new FBResult(new JObject { ["request"] = request, ["to"] = new JArray(ids) }.ToString(Formatting.None), null));
    }

    // Answers "me", "me/permissions", "me/friends" and "<id>", with "?fields=a,b,friends.fields(c,d)".
    public static void API(string query, Facebook.HttpMethod method, Facebook.FacebookDelegate callback)
    {
        // The method argument is ignored, so POST and DELETE are answered as reads. The real SDK
        // sends the request with the given HTTP method.
        JObject answer = null;
        string error = null;
        string[] parts = query.Split(new char[] { '?' }, 2);
        string[] path = parts[0].Trim('/').Split('/');
        string fields = "id,name";
        if (parts.Length > 1)
        {
            foreach (string arg in parts[1].Split('&'))
            {
                if (arg.StartsWith("fields="))
                    fields = Uri.UnescapeDataString(arg.Substring(7));
            }
        }
        JObject who = account == null ? null : path[0] == "me" ? account : Find(path[0]);
        if (account == null)
            error = "Not logged in";
        else if (who == null)
            error = "Unknown object " + path[0];
        else if (path.Length == 1)
            answer = View(who, fields);
        else if (path[1] == "permissions")
            answer = Permissions();
        else if (path[1] == "friends")
            answer = Friends(who, fields);
        else
            error = "Unsupported request " + query;
        if (callback != null)
            callback(new FBResult(answer == null ? string.Empty : answer.ToString(Formatting.None), error));
    }

    static JArray Load()
    {
        string path = Environment.GetEnvironmentVariable("TEENPATTI_FB_ACCOUNTS");
        if (string.IsNullOrEmpty(path))
            path = Path.Combine(AppContext.BaseDirectory, "accounts.json");
        return JArray.Parse(File.ReadAllText(path));
    }

    static JObject Find(string id)
    {
        foreach (JObject a in accounts)
        {
            if ((string)a["id"] == id)
                return a;
        }
        return null;
    }

    static JObject View(JObject who, string fields)
    {
        JObject view = new JObject();
        foreach (string field in SplitFields(fields))
        {
            int sub = field.IndexOf(".fields(");
            string name = sub < 0 ? field : field.Substring(0, sub);
            switch (name)
            {
                case "picture":
                    view["picture"] = new JObject { ["data"] = new JObject { ["url"] = who["picture"], ["is_silhouette"] = false } };
                    break;
                case "installed":
                    view["installed"] = (bool)who["installed"];
                    break;
                case "friends":
                    view["friends"] = Friends(who, sub < 0 ? "id,name" : field.Substring(sub + 8, field.Length - sub - 9));
                    break;
                default:
                    if (who[name] != null)
                        view[name] = who[name];
                    break;
            }
        }
        return view;
    }

    static JObject Friends(JObject who, string fields)
    {
        JArray list = new JArray();
        foreach (JToken id in who["friends"])
        {
            JObject friend = Find((string)id);
            if (friend != null)
                list.Add(View(friend, fields));
        }
        return new JObject { ["data"] = list };
    }

    static JObject Permissions()
    {
        // Every permission named in the login scope counts as granted here. In the real SDK, the
        // user decides what is granted.
        JObject granted = new JObject { ["installed"] = 1, ["basic_info"] = 1, ["user_friends"] = 1 };
        foreach (string permission in scope.Split(','))
        {
            if (permission.Trim().Length > 0)
                granted[permission.Trim()] = 1;
        }
        return new JObject { ["data"] = new JArray(granted) };
    }

    static List<string> SplitFields(string fields)
    {
        List<string> list = new List<string>();
        int depth = 0, start = 0;
        for (int i = 0; i <= fields.Length; i++)
        {
            if (i == fields.Length || (fields[i] == ',' && depth == 0))
            {
                if (i > start)
                    list.Add(fields.Substring(start, i - start).Trim());
                start = i + 1;
            }
            else if (fields[i] == '(')
                depth++;
            else if (fields[i] == ')')
                depth--;
        }
        return list;
    }
}

// The hidden object that hands FB.Init's callback on in the frame after Init.
public class FacebookInit : MonoBehaviour
{
    internal Facebook.InitDelegate callback;

    void Update()
    {
        Destroy(gameObject);
        if (callback != null)
            callback();
    }
}
