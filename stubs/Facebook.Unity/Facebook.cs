// Stand-in for the Facebook SDK for Unity (Facebook.Unity), the sign-in and Graph service of FacebookManager and Pay:
// logins grant the asked permissions to one test user; FB.API keeps the scores and photos posted and answers as the
// Graph does; FB.Canvas.Pay answers unpaid.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;

namespace Facebook.Unity;

public delegate void InitDelegate();
public delegate void HideUnityDelegate(bool isUnityShown);
public delegate void FacebookDelegate<T>(T result) where T : IResult;
public enum HttpMethod { GET, POST }

public interface IResult
{
    string Error { get; }
    string RawResult { get; }
    IDictionary<string, object> ResultDictionary { get; }
}

public interface ILoginResult : IResult
{
    AccessToken AccessToken { get; }
}

public interface IGraphResult : IResult
{
    Texture2D Texture { get; }
}

public interface IPayResult : IResult { }

class Result : ILoginResult, IGraphResult, IPayResult
{
    public string Error { get; set; }
    public string RawResult { get; set; }
    public IDictionary<string, object> ResultDictionary { get; set; }
    public AccessToken AccessToken { get; set; }
    /// <summary>
    /// Texture is always null here, whereas in the SDK it holds the picture that a Graph image
    /// request returns.
    /// </summary>
    public Texture2D Texture => null;
}

public class AccessToken
{
    public static AccessToken CurrentAccessToken { get; internal set; }
    public string UserId { get; internal set; }
    public IEnumerable<string> Permissions { get; internal set; }
}

public static class FB
{
    // Stand-in only, for tests: the one test user; RefuseLogin makes logins fail (not logged in); GraphDown makes
    // every Graph request fail; the Graph's scores by user id (others may be added); the photos posted; Reset
    // forgets them all and logs out.
    public const string TestUserId = "10000000000001", TestUserName = "Test User";
    public static bool RefuseLogin, GraphDown;
    public static readonly Dictionary<string, (string name, double score)> Scores = new Dictionary<string, (string, double)>();
    public static readonly List<(byte[] image, string message)> Photos = new List<(byte[], string)>();

    public static void Reset()
    {
        IsInitialized = RefuseLogin = GraphDown = false;
        AccessToken.CurrentAccessToken = null;
        Scores.Clear();
        Photos.Clear();
    }

    public static bool IsInitialized { get; private set; }
    public static bool IsLoggedIn => AccessToken.CurrentAccessToken != null;

    public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null)
    {
        IsInitialized = true;
        // Init completes at once and runs the callback before returning, whereas the SDK
        // initialises asynchronously and calls onInitComplete later.
        onInitComplete?.Invoke();
    }

    public static void ActivateApp() => Debug.Log("Facebook: app activated");

    public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);

    public static void LogInWithPublishPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback) => LogIn(permissions, callback);

    static void LogIn(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
    {
        AccessToken token = RefuseLogin ? null : new AccessToken { UserId = TestUserId, Permissions = (AccessToken.CurrentAccessToken?.Permissions ?? permissions).Union(permissions).ToList() };
        AccessToken.CurrentAccessToken = token;
        Debug.Log("Facebook: " + (RefuseLogin ? "login refused" : TestUserName + " logged in with " + string.Join(", ", token.Permissions)));
        Result result = Answer(new Dictionary<string, object> { ["user_id"] = token?.UserId, ["granted_permissions"] = token?.Permissions });
        result.AccessToken = token;
        callback(result);
    }

    public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback, WWWForm formData = null)
    {
        string path = query.Split('?')[0].Trim('/');
        AccessToken token = AccessToken.CurrentAccessToken;
        bool post = method == HttpMethod.POST;
        string field(string name) => formData != null && formData.Fields.TryGetValue(name, out string value) ? value : null;
        Result result;
        if (GraphDown)
        {
            result = Answer(null, "The Graph can't be reached");
        }
        else if (token == null)
        {
            result = Answer(null, "An active access token must be used");
        }
        else if (!post && path == "app/scores")
        {
            result = Answer(new Dictionary<string, object>
            {
                ["data"] = Scores.OrderByDescending(s => s.Value.score).Select(s => (object)new Dictionary<string, object>
                {
                    ["user"] = new Dictionary<string, object> { ["id"] = s.Key, ["name"] = s.Value.name },
                    ["score"] = s.Value.score
                }).ToList()
            });
        }
        else if (post && (path == "me/scores" || path == "me/photos") && !token.Permissions.Contains("publish_actions"))
        {
            result = Answer(null, "(#200) Requires publish_actions permission");
        }
        else if (post && path == "me/scores" && double.TryParse(field("score"), out double score))
        {
            Scores[token.UserId] = (TestUserName, score);
            result = Answer(new Dictionary<string, object> { ["success"] = true });
        }
        else if (post && path == "me/photos" && formData != null && formData.Files.TryGetValue("image", out byte[] image))
        {
            Photos.Add((image, field("message")));
            result = Answer(new Dictionary<string, object> { ["id"] = Photos.Count.ToString() });
        }
        else
        {
            // Any Graph request other than the scores and photos paths gets this error, whereas
            // the real Graph serves it.
            result = Answer(null, "Unsupported request: " + method + " " + query);
        }
        Debug.Log("Facebook: " + method + " " + query + ": " + result.RawResult);
        callback(result);
    }

    static Result Answer(Dictionary<string, object> data, string error = null)
    {
        data = error == null ? data : new Dictionary<string, object> { ["error"] = new Dictionary<string, object> { ["message"] = error } };
        return new Result { ResultDictionary = data, RawResult = JsonSerializer.Serialize(data), Error = error };
    }

    public static class Canvas
    {
        public static void Pay(string product, string action, int quantity, int? quantityMin, int? quantityMax,
            string requestId, string pricepointId, string testCurrency, FacebookDelegate<IPayResult> callback)
        {
            // Every order fails with an error result here, whereas the SDK opens Facebook's
            // payment dialog and reports what the payer did.
            callback(Answer(null, "unpaid: the order of " + quantity + " " + product + " was cancelled"));
        }
    }
}
