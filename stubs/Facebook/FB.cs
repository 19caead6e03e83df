// Stand-in for the Facebook SDK: an in-memory player, friends and requests, answering each call on a later frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

public static class FB
{
    public class SentRequest
    {
        public string[] To;
        public string Message;
        public string Data;
        public string Title;
    }

    class Friend
    {
        public string id;
        public string name;
        public int score;
    }

    class Request
    {
        public string id;
        public Friend from;
        public string data;
        public string message;
    }

    const string PlayerId = "me";
    const string PlayerName = "Player";

    static readonly List<Friend> friends = new List<Friend>();
    static readonly List<Request> requests = new List<Request>();
    static readonly List<SentRequest> sentRequests = new List<SentRequest>();
    static readonly List<string> wallPosts = new List<string>();
    static int? playerScore;
    static int friendCount;
    static int requestCount;
    static bool loggedIn;

    public static bool IsLoggedIn
    {
        get { return loggedIn; }
    }

    // What the player sent with AppRequest, oldest first.
    public static IReadOnlyList<SentRequest> SentRequests
    {
        get { return sentRequests; }
    }

    // What the player posted with Feed, one line each, oldest first.
    public static IReadOnlyList<string> WallPosts
    {
        get { return wallPosts; }
    }

    public static void Init(Action onInitComplete)
    {
        Engine.NextFrame(() =>
        {
            if (onInitComplete != null)
                onInitComplete();
        });
    }

    /// <summary>
    /// Always succeeds on the next frame and ignores scope, while the SDK's Login shows a login
    /// prompt that the player can decline.
    /// </summary>
    public static void Login(string scope, FacebookDelegate callback = null)
    {
        Engine.NextFrame(() =>
        {
            loggedIn = true;
            Debug.Log("FB: logged in as " + PlayerName);
            Answer(callback, new FBResult("{\"is_logged_in\":true,\"user_id\":\"" + PlayerId + "\"}"));
        });
    }

    /// <summary>
    /// Records the request at once and ignores filters, excludeIds and maxRecipients, while the
    /// SDK's AppRequest opens a request dialog where the player picks recipients or cancels.
    /// </summary>
    public static void AppRequest(string message, string[] to, List<object> filters, string[] excludeIds, int? maxRecipients,
        string data, string title, FacebookDelegate callback)
    {
        Engine.NextFrame(() =>
        {
            if (!loggedIn || Application.internetReachability == NetworkReachability.NotReachable)
            {
                Answer(callback, loggedIn ? new FBResult(null, "no connection") : NotLoggedIn());
                return;
            }
            // With no recipients given, the request goes to every friend, as if all were picked in the dialog.
            string[] recipients = to ?? friends.Select(f => f.id).ToArray();
            sentRequests.Add(new SentRequest { To = recipients, Message = message, Data = data, Title = title });
            string request = "sent" + sentRequests.Count;
            Debug.Log("FB: app request \"" + message + "\" (" + data + ") to " + string.Join(", ", recipients.Select(NameOf)));
            Answer(callback, new FBResult("{\"request\":\"" + request + "\",\"to\":[" +
                string.Join(",", recipients.Select(Quote)) + "]}"));
        });
    }

    /// <summary>
    /// Answers on the next frame from the in-memory lists instead of sending an HTTP request to the
    /// Graph API. Only the paths matched in Graph get data, and any other query gives an error
    /// result.
    /// </summary>
    public static void API(string query, HttpMethod method, FacebookDelegate callback, Dictionary<string, string> formData = null)
    {
        Engine.NextFrame(() => Answer(callback, Graph(query, method, formData)));
    }

    /// <summary>
    /// Saves the post at once with no share dialog, while the SDK's Feed opens one that the player
    /// can close without posting.
    /// </summary>
    public static void Feed(string link, string linkName, string linkCaption, string linkDescription, FacebookDelegate callback)
    {
        Engine.NextFrame(() =>
        {
            if (!loggedIn)
            {
                Answer(callback, NotLoggedIn());
                return;
            }
            string post = linkName + " | " + linkCaption + " | " + linkDescription + " | " + link;
            wallPosts.Add(post);
            Debug.Log("FB: wall post " + post);
            Answer(callback, new FBResult("{\"id\":\"" + PlayerId + "_post" + wallPosts.Count + "\"}"));
        });
    }

    // The friends' side, typed by the host.
    public static void AddFriend(string name, int score)
    {
        Friend friend = FindOrAddFriend(name);
        friend.score = score;
        Debug.Log("FB: friend " + name + " (" + friend.id + ") scores " + score);
    }

    public static void ReceiveGift(string friendName)
    {
        Friend friend = FindOrAddFriend(friendName);
        AddRequest(friend, "sends", friend.name + " sent you some food cans");
    }

    public static void ReceiveAsk(string friendName)
    {
        Friend friend = FindOrAddFriend(friendName);
        AddRequest(friend, "requests", friend.name + " asks you for some food cans");
    }

    public static void Reset()
    {
        friends.Clear();
        requests.Clear();
        sentRequests.Clear();
        wallPosts.Clear();
        playerScore = null;
        friendCount = 0;
        requestCount = 0;
        loggedIn = false;
    }

    static Friend FindOrAddFriend(string name)
    {
        Friend friend = friends.Find(f => f.name == name);
        if (friend == null)
        {
            friendCount++;
            friend = new Friend { id = "friend" + friendCount, name = name };
            friends.Add(friend);
        }
        return friend;
    }

    static void AddRequest(Friend from, string data, string message)
    {
        requestCount++;
        Request request = new Request { id = "request" + requestCount, from = from, data = data, message = message };
        requests.Add(request);
        Debug.Log("FB: request " + request.id + " from " + from.name + " (" + data + ")");
    }

    static FBResult Graph(string query, HttpMethod method, Dictionary<string, string> formData)
    {
        if (!loggedIn)
            return NotLoggedIn();
        string path = query.Split('?')[0].Trim('/');

        // Any picture path gets a blank 50 by 50 texture, not the profile image that the Graph API
        // serves.
        if (method == HttpMethod.GET && path.EndsWith("/picture"))
            return new FBResult("", null, new Texture2D(50, 50));

        if (method == HttpMethod.GET && path == "me/apprequests")
        {
            return new FBResult("{\"data\":[" + string.Join(",", requests.Select(r =>
                "{\"id\":" + Quote(r.id) + ",\"from\":" + User(r.from.id, r.from.name) + ",\"data\":" + Quote(r.data) +
                ",\"message\":" + Quote(r.message) + "}")) + "]}");
        }

        if (method == HttpMethod.DELETE)
        {
            Request request = requests.Find(r => r.id == path);
            if (request == null)
                return new FBResult(null, "unknown request: " + path);
            requests.Remove(request);
            Debug.Log("FB: deleted request " + path);
            return new FBResult("true");
        }

        if (method == HttpMethod.POST && path == "me/scores")
        {
            string text;
            int score;
            if (formData == null || !formData.TryGetValue("score", out text) ||
                !int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out score))
                return new FBResult(null, "missing score");
            playerScore = score;
            Debug.Log("FB: player score " + score);
            return new FBResult("true");
        }

        if (method == HttpMethod.GET && path == "app/scores")
        {
            var scores = friends.Select(f => new { id = f.id, name = f.name, score = f.score }).ToList();
            if (playerScore.HasValue)
                scores.Add(new { id = PlayerId, name = PlayerName, score = playerScore.Value });
            return new FBResult("{\"data\":[" + string.Join(",", scores.OrderByDescending(s => s.score).Select(s =>
                "{\"user\":" + User(s.id, s.name) + ",\"score\":" + s.score.ToString(CultureInfo.InvariantCulture) + "}")) + "]}");
        }

        return new FBResult(null, "unknown query: " + method + " " + query);
    }

    static FBResult NotLoggedIn()
    {
        return new FBResult(null, "not logged in");
    }

    static void Answer(FacebookDelegate callback, FBResult result)
    {
        if (callback != null)
            callback(result);
    }

    static string NameOf(string id)
    {
        Friend friend = friends.Find(f => f.id == id);
        return friend != null ? friend.name : id;
    }

    static string User(string id, string name)
    {
        return "{\"id\":" + Quote(id) + ",\"name\":" + Quote(name) + "}";
    }

    static string Quote(string value)
    {
        if (value == null)
            return "null";
        StringBuilder sb = new StringBuilder("\"");
        foreach (char c in value)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ')
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    else
                        sb.Append(c);
                    break;
            }
        }
        return sb.Append('"').ToString();
    }
}
