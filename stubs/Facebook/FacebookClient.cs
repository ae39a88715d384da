// A plain stand-in for Facebook's SDK and the Graph API behind it, a sign-in service that is not rebuilt.
// It answers from the JSON file named by the environment variable FACEBOOK_GRAPH:
// { "tokens": { "<access token>": "<user id>" }, "objects": { "<id>": { ...the Graph object... } } }
using System;
using System.IO;
using System.Web;
using Newtonsoft.Json.Linq;

namespace Facebook
{
    /// <summary>
    /// Reads the Graph API on behalf of an access token.
    /// </summary>
    public class FacebookClient
    {
        private readonly string _accessToken;

        /// <summary>
        /// A client with no access token, for the calls that carry the app's id and secret.
        /// </summary>
        public FacebookClient()
        {
        }

        /// <summary>
        /// A client on behalf of the given access token.
        /// </summary>
        /// <param name="accessToken">The access token.</param>
        public FacebookClient(string accessToken)
        {
            _accessToken = accessToken;
        }

        /// <summary>
        /// The id of the app.
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// The secret of the app.
        /// </summary>
        public string AppSecret { get; set; }

        /// <summary>
        /// Gets a Graph object: "me", "oauth/access_token?...", or an object's id.
        /// </summary>
        /// <param name="path">The path of the object.</param>
        /// <returns>The object, to be read through dynamic; null where there is no object with that id.</returns>
        /// <exception cref="InvalidOperationException">Thrown for an access token that Facebook does not know.</exception>
        public object Get(string path)
        {
            var graph = JObject.Parse(File.ReadAllText(Environment.GetEnvironmentVariable("FACEBOOK_GRAPH")));
            var tokens = (JObject) graph["tokens"];

            if (path == "me")
            {
                return graph["objects"][UserId(tokens, _accessToken)];
            }

            if (path.StartsWith("oauth/access_token?"))
            {
                var token = HttpUtility.ParseQueryString(path.Substring(path.IndexOf('?'))).Get("fb_exchange_token");
                UserId(tokens, token);
                return new JObject { ["access_token"] = token };
            }

            return graph["objects"][path];
        }

        private static string UserId(JObject tokens, string accessToken)
        {
            var userId = accessToken == null ? null : tokens[accessToken];
            if (userId == null)
            {
                throw new InvalidOperationException("Invalid OAuth access token.");
            }

            return (string) userId;
        }
    }
}
