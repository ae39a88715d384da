using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using GradBackend.Data;
using Microsoft.Owin.Hosting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GradBackend.Tests
{
    /// <summary>
    /// The program's own Startup on a loopback port, over the test database and a Facebook graph file written here:
    /// the tokens "ada" and "bob" sign in the users "1" and "2", "cyd" the user "3" who is no graduate.
    /// </summary>
    public static class Backend
    {
        private static readonly HttpClient Client = Start();

        private static HttpClient Start()
        {
            var graph = Path.GetTempFileName();
            File.WriteAllText(graph, JsonConvert.SerializeObject(new
            {
                tokens = new { ada = "1", bob = "2", cyd = "3" },
                objects = new JObject
                {
                    ["1"] = new JObject { ["id"] = "1" },
                    ["2"] = new JObject { ["id"] = "2" },
                    ["3"] = new JObject { ["id"] = "3" },
                    ["liked"] = new JObject { ["message"] = "Done!", ["likes"] = new JObject { ["data"] = new JArray(new int[10]) } },
                    ["unliked"] = new JObject { ["message"] = "Done?", ["likes"] = new JObject { ["data"] = new JArray(new int[9]) } }
                }
            }));
            Environment.SetEnvironmentVariable("FACEBOOK_GRAPH", graph);

            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var address = "http://localhost:" + ((IPEndPoint) listener.LocalEndpoint).Port + "/";
            listener.Stop();

            WebApp.Start<Startup>(address);
            return new HttpClient { BaseAddress = new Uri(address) };
        }

        /// <summary>
        /// Empties the test database and gives a context on it.
        /// </summary>
        public static RenmeRaEntities Reset()
        {
            var db = new RenmeRaEntities();
            foreach (var table in new[] { "GraduateBadges", "ChallengeResults", "ChallengeBadges", "Challenges", "Graduates" })
            {
                db.Database.ExecuteSqlCommand("DELETE FROM " + table);
            }

            return db;
        }

        public static HttpResponseMessage Get(string path)
        {
            return Client.GetAsync(path).Result;
        }

        public static HttpResponseMessage Post(string path, object body)
        {
            return Client.PostAsync(path, new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json")).Result;
        }

        /// <summary>
        /// Checks that the response is a 200 and reads its JSON.
        /// </summary>
        public static JObject Read(HttpResponseMessage response)
        {
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JObject.Parse(response.Content.ReadAsStringAsync().Result);
        }
    }
}
