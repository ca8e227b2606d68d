// Stand-in for the game's server: an HttpListener on 127.0.0.1 answering the API paths the game calls.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Web;

namespace ShootUpServer
{
    /// <summary>
    /// Keeps users by display id in users.json in the folder it is given and binds each to the
    /// device whose encrypted UUID comes in the X-Uuid header. Requests are answered one at a time
    /// on a background thread.
    /// </summary>
    public sealed class GameServer : IDisposable
    {
        private const string DeviceHeader = "X-Uuid";

        // One version for every master; the game downloads a master again when this rises.
        private const long MasterVersion = 1;

        // The values /update/index/ stores and /user/index/ answers, grouped as the answer nests them.
        private static readonly string[] UserKeys = { "level", "exp", "gold", "airframe", "weapon" };
        private static readonly string[] HitPointKeys = { "hit_point", "hit_point_max", "last_recover_time" };
        private static readonly string[] RecordKeys = { "gold_record", "gold_total", "mile_record", "mile_total" };
        private static readonly string[] TreasureBoxKeys = { "treasurebox1", "treasurebox2", "treasurebox3", "treasurebox4" };
        private static readonly string[] DeckKeys = { "card_type_id1", "card_type_id2", "card_type_id3", "last_use_time" };

        // A new user's values as the game's own defaults have them; every other value starts at 0.
        private static readonly Dictionary<string, long> Defaults = new Dictionary<string, long>
        {
            { "level", 1 }, { "airframe", 1 }, { "hit_point", 3 }, { "hit_point_max", 3 },
        };

        private static readonly Dictionary<string, string> MasterFiles = new Dictionary<string, string>
        {
            { "/master/card/", "card.json" },
            { "/master/weapon/", "weapon.json" },
            { "/master/userlevel/", "userlevel.json" },
            { "/master/airframe/", "airframe.json" },
        };

        private readonly string usersPath;
        private readonly Dictionary<string, User> users;
        private readonly HashSet<string> issuedIds = new HashSet<string>();
        private readonly Random random = new Random();
        private HttpListener listener;
        private Thread thread;

        public GameServer(string dataDir, bool maintenance = false)
        {
            Directory.CreateDirectory(dataDir);
            usersPath = Path.Combine(dataDir, "users.json");
            users = File.Exists(usersPath)
                ? JsonSerializer.Deserialize<Dictionary<string, User>>(File.ReadAllText(usersPath))
                : new Dictionary<string, User>();
            Maintenance = maintenance;
        }

        /// <summary>True: every request gets 503 Service Unavailable.</summary>
        public bool Maintenance { get; set; }

        /// <summary>Starts listening; port 0 takes a free one. Returns e.g. "http://127.0.0.1:5123".</summary>
        public string Start(int port = 0)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            string baseUrl = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(baseUrl + "/");
            listener.Start();
            thread = new Thread(Serve) { IsBackground = true, Name = "GameServer" };
            thread.Start();
            return baseUrl;
        }

        public void Dispose()
        {
            if (listener != null)
            {
                listener.Close();
                thread.Join();
                listener = null;
            }
        }

        private void Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return; // closed by Dispose
                }
                int status;
                string body = null;
                try
                {
                    status = Maintenance ? 503 : Answer(context.Request, out body);
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine("GameServer: " + e);
                    status = 500;
                }
                if (status != 200)
                {
                    body = "{\"error\":" + status + "}";
                }
                byte[] bytes = Encoding.UTF8.GetBytes(body);
                try
                {
                    context.Response.StatusCode = status;
                    context.Response.ContentType = "application/json; charset=utf-8";
                    context.Response.ContentLength64 = bytes.Length;
                    context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    context.Response.Close();
                }
                catch (Exception)
                {
                    // the client went away
                }
            }
        }

        /// <summary>Returns the status code and, for 200, the JSON body.</summary>
        private int Answer(HttpListenerRequest request, out string body)
        {
            body = null;
            string path = request.Url.AbsolutePath;
            string device = request.Headers[DeviceHeader];
            NameValueCollection form = new NameValueCollection();
            if (request.HttpMethod == "POST")
            {
                using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                {
                    form = HttpUtility.ParseQueryString(reader.ReadToEnd());
                }
            }

            if (request.HttpMethod == "GET" && MasterFiles.ContainsKey(path))
            {
                body = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "data", MasterFiles[path]));
                return 200;
            }
            switch (request.HttpMethod + " " + path)
            {
                case "GET /auth/getId/":
                    body = Json(new Dictionary<string, object> { { "display_id", NewDisplayId() } });
                    return 200;

                case "POST /auth/first/":
                {
                    string nickname = form["nickname"];
                    string displayId = form["display_id"];
                    if (!IsNicknameAllowed(nickname))
                    {
                        return 412;
                    }
                    if (string.IsNullOrEmpty(displayId))
                    {
                        return 400;
                    }
                    User user = new User { DisplayId = displayId, Nickname = nickname };
                    foreach (string key in UserKeys.Concat(HitPointKeys).Concat(RecordKeys).Concat(TreasureBoxKeys))
                    {
                        user.Values[key] = Defaults.GetValueOrDefault(key);
                    }
                    users[displayId] = user;
                    Bind(user, device);
                    body = Json(new Dictionary<string, object>
                    {
                        { "nickname", nickname }, { "display_id", displayId }, { "master_version", MasterVersions() },
                    });
                    return 200;
                }

                case "POST /auth/login/":
                {
                    // Without the hand-over flag the id is the device's own; with it the nickname
                    // must match too, and the device then belongs to that user.
                    User user;
                    string displayId = form["display_id"] ?? string.Empty;
                    if (!users.TryGetValue(displayId, out user))
                    {
                        return 404;
                    }
                    if (form["handover"] == "1" && user.Nickname != form["nickname"])
                    {
                        return 403;
                    }
                    Bind(user, device);
                    body = Json(new Dictionary<string, object>
                    {
                        { "login", true }, { "display_id", displayId }, { "master_version", MasterVersions() },
                    });
                    return 200;
                }

                case "GET /user/index/":
                {
                    User user = UserOfDevice(device);
                    if (user == null)
                    {
                        return 401;
                    }
                    Dictionary<string, object> userPart = Group(user, UserKeys);
                    userPart["nickname"] = user.Nickname;
                    userPart["display_id"] = user.DisplayId;
                    List<object> decks = new List<object>();
                    foreach (KeyValuePair<int, Dictionary<string, long>> deck in user.Decks.OrderBy(d => d.Key))
                    {
                        Dictionary<string, object> deckPart = new Dictionary<string, object> { { "card_deck_id", (long)deck.Key } };
                        foreach (string key in DeckKeys)
                        {
                            deckPart[key] = deck.Value.GetValueOrDefault(key);
                        }
                        decks.Add(deckPart);
                    }
                    body = Json(new Dictionary<string, object>
                    {
                        { "user", userPart },
                        { "hitpoint", Group(user, HitPointKeys) },
                        { "record", Group(user, RecordKeys) },
                        { "card", user.Cards },
                        { "card_deck", decks },
                        { "airframe", user.Airframes },
                        { "treasurebox", Group(user, TreasureBoxKeys) },
                    });
                    return 200;
                }

                case "POST /update/index/":
                {
                    User user = UserOfDevice(device);
                    if (user == null)
                    {
                        return 401;
                    }
                    foreach (string key in UserKeys.Concat(HitPointKeys).Concat(RecordKeys).Concat(TreasureBoxKeys))
                    {
                        if (form[key] != null)
                        {
                            user.Values[key] = long.Parse(form[key]);
                        }
                    }
                    if (form["cards"] != null)
                    {
                        user.Cards = JsonSerializer.Deserialize<List<long>>(form["cards"]);
                    }
                    if (form["airframes"] != null)
                    {
                        user.Airframes = JsonSerializer.Deserialize<List<long>>(form["airframes"]);
                    }
                    // Only the three deck slots, 0 to 2, are kept; a run without a deck sends -1.
                    int deckId;
                    if (int.TryParse(form["card_deck_id"], out deckId) && deckId >= 0 && deckId <= 2)
                    {
                        Dictionary<string, long> deck = new Dictionary<string, long>();
                        foreach (string key in DeckKeys)
                        {
                            deck[key] = long.Parse(form[key] ?? "0");
                        }
                        user.Decks[deckId] = deck;
                    }
                    Save();
                    body = Json(new Dictionary<string, object> { { "update", true } });
                    return 200;
                }
            }
            return 404;
        }

        /// <summary>
        /// 1 to 8 characters, none of them a control character, one of &lt; &gt; &amp; " ' \ /, or
        /// half of a surrogate pair (emoji and other characters outside the BMP).
        /// </summary>
        private static bool IsNicknameAllowed(string nickname)
        {
            if (string.IsNullOrEmpty(nickname) || nickname.Length > 8)
            {
                return false;
            }
            foreach (char c in nickname)
            {
                if (char.IsControl(c) || char.IsSurrogate(c) || "<>&\"'\\/".IndexOf(c) >= 0)
                {
                    return false;
                }
            }
            return true;
        }

        private string NewDisplayId()
        {
            string id;
            do
            {
                id = random.Next(100000000, 1000000000).ToString();
            }
            while (users.ContainsKey(id) || issuedIds.Contains(id));
            issuedIds.Add(id);
            return id;
        }

        /// <summary>A device belongs to one user at a time.</summary>
        private void Bind(User user, string device)
        {
            foreach (User other in users.Values)
            {
                if (other.Device == device)
                {
                    other.Device = null;
                }
            }
            user.Device = device;
            Save();
        }

        private User UserOfDevice(string device)
        {
            return device == null ? null : users.Values.FirstOrDefault(u => u.Device == device);
        }

        private static Dictionary<string, object> Group(User user, string[] keys)
        {
            Dictionary<string, object> group = new Dictionary<string, object>();
            foreach (string key in keys)
            {
                group[key] = user.Values.GetValueOrDefault(key);
            }
            return group;
        }

        private static Dictionary<string, object> MasterVersions()
        {
            return new Dictionary<string, object>
            {
                { "weapon", MasterVersion }, { "card", MasterVersion }, { "airframe", MasterVersion }, { "userlevel", MasterVersion },
            };
        }

        private void Save()
        {
            File.WriteAllText(usersPath, JsonSerializer.Serialize(users, new JsonSerializerOptions { WriteIndented = true }));
        }

        private static string Json(object value)
        {
            return JsonSerializer.Serialize(value);
        }

        private sealed class User
        {
            public string DisplayId { get; set; }
            public string Nickname { get; set; }
            public string Device { get; set; }
            public Dictionary<string, long> Values { get; set; } = new Dictionary<string, long>();
            public List<long> Cards { get; set; } = new List<long>();
            public List<long> Airframes { get; set; } = new List<long>();
            public Dictionary<int, Dictionary<string, long>> Decks { get; set; } = new Dictionary<int, Dictionary<string, long>>();
        }
    }
}
