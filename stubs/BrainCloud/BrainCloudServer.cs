// Stand-in for the game's brainCloud server: runs in the same process as the game and answers each
// call from what it keeps per player (profiles, balances, statistics, mazes, attacks), persisted in
// Application.persistentDataPath/BrainCloudServer.json. Its catalogues (config, castle properties,
// customization, princess balance, products, inventory, shipped mazes) ship in BrainCloud/Data next
// to the program. No network. Not brainCloud's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

namespace BrainCloud
{
    public partial class BrainCloudServer
    {
        public const string StateFileName = "BrainCloudServer.json";

        private static BrainCloudServer _instance;

        private readonly string _dataFolder;
        private readonly string _stateFile;
        private readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();
        private readonly Dictionary<string, Func<JsonObject, JsonObject, JsonNode>> _scripts;
        private readonly System.Random _random = new System.Random();
        private JsonObject _state;

        private string _minimumGameVersion;
        private string _upgradeAppId;
        private bool _gameDisabled;

        /// <summary>
        /// The server of the current persistent data path; a new one is made (and loads its state
        /// file) when Application.persistentDataPath changes.
        /// </summary>
        public static BrainCloudServer Instance
        {
            get
            {
                string stateFile = Path.Combine(Application.persistentDataPath, StateFileName);
                if (_instance == null || _instance._stateFile != stateFile)
                {
                    _instance = new BrainCloudServer(stateFile, null);
                }
                return _instance;
            }
        }

        /// <summary>
        /// A server keeping its state in stateFile (null: memory only) and reading its catalogues
        /// from dataFolder (null: BrainCloud/Data next to the program).
        /// </summary>
        public BrainCloudServer(string stateFile, string dataFolder)
        {
            _stateFile = stateFile;
            _dataFolder = dataFolder ?? Path.Combine(AppContext.BaseDirectory, "BrainCloud", "Data");
            _state = _stateFile != null && File.Exists(_stateFile)
                ? JsonNode.Parse(File.ReadAllText(_stateFile)).AsObject()
                : new JsonObject();
            foreach (string key in new[] { "profiles", "offlineLevels", "streams" })
            {
                if (_state[key] == null) _state[key] = new JsonObject();
            }
            foreach (string key in new[] { "paidReceipts", "confirmedReceipts", "exceptions" })
            {
                if (_state[key] == null) _state[key] = new JsonArray();
            }
            _scripts = CreateScripts();
        }

        /// <summary>One answer: status, reason code and JSON (the envelope, or the error envelope).</summary>
        public class Reply
        {
            public int Status;
            public int ReasonCode;
            public string Json;
            public string SessionId;
            public string ProfileId;
        }

        // ---- test-only calls -------------------------------------------------------------------

        /// <summary>
        /// Test-only: sign-ins from a game version below minimumVersion are refused with 40322 and a
        /// status message {"upgradeAppId": upgradeAppId}; null lifts it.
        /// </summary>
        public void SetObsoleteGameVersion(string minimumVersion, string upgradeAppId)
        {
            _minimumGameVersion = minimumVersion;
            _upgradeAppId = upgradeAppId;
        }

        /// <summary>Test-only: while disabled, sign-ins are refused with 40330.</summary>
        public void SetGameDisabled(bool disabled)
        {
            _gameDisabled = disabled;
        }

        /// <summary>
        /// Marks a store receipt paid (a Google Play transaction id or purchase token, or an Apple
        /// receipt). The billing stand-in does it when a purchase is paid; tests may too. Only a
        /// paid receipt is confirmed, and only once.
        /// </summary>
        public void MarkReceiptPaid(string receipt)
        {
            if (!string.IsNullOrEmpty(receipt) && !Contains(_state["paidReceipts"].AsArray(), receipt))
            {
                _state["paidReceipts"].AsArray().Add(receipt);
                Save();
            }
        }

        /// <summary>Test-only: a copy of what the server keeps for the profile (null when unknown).</summary>
        public string GetProfileJson(string profileId)
        {
            JsonNode profile = Profiles[profileId ?? ""];
            return profile != null ? profile.ToJsonString() : null;
        }

        /// <summary>Exceptions the game logged, oldest first.</summary>
        public IList<string> LoggedExceptions
        {
            get { return _state["exceptions"].AsArray().Select(e => e.ToJsonString()).ToList(); }
        }

        // ---- client calls ----------------------------------------------------------------------

        public Reply Authenticate(string appVersion, string authenticationType, string externalId, string token)
        {
            if (_gameDisabled)
            {
                return Error(StatusCodes.FORBIDDEN, ReasonCodes.DISABLED_GAME, "The game is disabled.");
            }
            if (_minimumGameVersion != null && CompareVersions(appVersion, _minimumGameVersion) < 0)
            {
                var message = new JsonObject { ["upgradeAppId"] = _upgradeAppId };
                return Error(StatusCodes.BAD_REQUEST, ReasonCodes.GAME_VERSION_NOT_SUPPORTED, message.ToJsonString());
            }
            if (string.IsNullOrEmpty(externalId))
            {
                return Error(StatusCodes.BAD_REQUEST, ReasonCodes.MISSING_IDENTITY, "No identity given.");
            }

            long now = Now();
            JsonObject profile = FindByIdentity(authenticationType, externalId);
            bool newUser = profile == null;
            if (newUser)
            {
                profile = NewProfile(now);
                profile["identities"][authenticationType] = externalId;
                Profiles[profile["profileId"].GetValue<string>()] = profile;
            }
            profile["previousLogin"] = Long(profile, "lastLogin");
            profile["lastLogin"] = now;
            profile["loginCount"] = Int(profile, "loginCount") + 1;

            string profileId = Str(profile, "profileId");
            string sessionId = Guid.NewGuid().ToString("N");
            _sessions[sessionId] = profileId;
            Save();

            JsonObject statistics = profile["statistics"].AsObject();
            var data = new JsonObject
            {
                ["profileId"] = profileId,
                ["id"] = profileId,
                ["sessionId"] = sessionId,
                ["playerName"] = Str(profile, "playerName"),
                ["newUser"] = newUser ? "true" : "false",
                ["loginCount"] = Int(profile, "loginCount").ToString(),
                ["createdAt"] = Long(profile, "createdAt"),
                ["lastLogin"] = now,
                ["previousLogin"] = Long(profile, "previousLogin"),
                ["server_time"] = now,
                ["experiencePoints"] = Int(profile, "experiencePoints"),
                ["experienceLevel"] = Int(profile, "experienceLevel"),
                ["languageCode"] = Str(profile, "languageCode"),
                ["emailAddress"] = Str(profile, "email"),
                ["playerSessionExpiry"] = 1200,
                ["statistics"] = new JsonObject
                {
                    ["princess"] = Int(statistics, "PRINCESS_COUNT"),
                    ["castleLevel"] = Int(profile, "experienceLevel")
                },
                ["currency"] = new JsonObject
                {
                    ["coin"] = Currency(Int(profile, "coins")),
                    ["gem"] = Currency(Int(profile, "gems"))
                }
            };
            Reply reply = Ok(data);
            reply.SessionId = sessionId;
            reply.ProfileId = profileId;
            return reply;
        }

        public Reply AttachIdentity(string sessionId, string authenticationType, string externalId, string token)
        {
            JsonObject profile = SessionProfile(sessionId);
            if (profile == null) return NoSession();
            JsonObject owner = FindByIdentity(authenticationType, externalId);
            if (owner != null && owner != profile)
            {
                return Error(StatusCodes.FORBIDDEN, ReasonCodes.INVALID_REQUEST, "The identity belongs to another profile.");
            }
            profile["identities"][authenticationType] = externalId;
            Save();
            return Ok(new JsonObject());
        }

        public Reply DetachIdentity(string sessionId, string authenticationType, string externalId)
        {
            JsonObject profile = SessionProfile(sessionId);
            if (profile == null) return NoSession();
            JsonObject identities = profile["identities"].AsObject();
            if (Str(identities, authenticationType) != externalId)
            {
                return Error(StatusCodes.BAD_REQUEST, ReasonCodes.MISSING_IDENTITY, "The profile has no such identity.");
            }
            identities.Remove(authenticationType);
            Save();
            return Ok(new JsonObject());
        }

        public Reply RunScript(string sessionId, string scriptName, string json)
        {
            JsonObject profile = SessionProfile(sessionId);
            if (profile == null) return NoSession();
            Func<JsonObject, JsonObject, JsonNode> script;
            if (scriptName == null || !_scripts.TryGetValue(scriptName, out script))
            {
                return Error(StatusCodes.NOT_FOUND, ReasonCodes.SCRIPT_NOT_FOUND, "No script " + scriptName + ".");
            }
            JsonObject request = string.IsNullOrEmpty(json) ? new JsonObject() : (JsonNode.Parse(json) as JsonObject ?? new JsonObject());
            JsonNode response;
            try
            {
                response = script(profile, request);
            }
            catch (ScriptError e)
            {
                return Error(StatusCodes.BAD_REQUEST, e.ReasonCode, e.Message);
            }
            Save();
            return Ok(new JsonObject { ["response"] = response, ["success"] = true });
        }

        public Reply Heartbeat(string sessionId)
        {
            return SessionProfile(sessionId) == null ? NoSession() : Ok(new JsonObject { ["server_time"] = Now() });
        }

        public Reply RegisterPushNotificationDeviceToken(string sessionId, string platform, string token)
        {
            JsonObject profile = SessionProfile(sessionId);
            if (profile == null) return NoSession();
            JsonArray tokens = profile["pushTokens"].AsArray();
            if (!tokens.Any(t => Str(t.AsObject(), "token") == token))
            {
                tokens.Add(new JsonObject { ["platform"] = platform, ["token"] = token });
                Save();
            }
            return Ok(new JsonObject());
        }

        public void Logout(string sessionId)
        {
            if (sessionId != null) _sessions.Remove(sessionId);
        }

        // ---- state -----------------------------------------------------------------------------

        private JsonObject Profiles
        {
            get { return _state["profiles"].AsObject(); }
        }

        private JsonObject SessionProfile(string sessionId)
        {
            string profileId;
            if (sessionId == null || !_sessions.TryGetValue(sessionId, out profileId)) return null;
            JsonNode profile = Profiles[profileId];
            return profile != null ? profile.AsObject() : null;
        }

        private JsonObject FindByIdentity(string authenticationType, string externalId)
        {
            foreach (KeyValuePair<string, JsonNode> entry in Profiles)
            {
                if (Str(entry.Value["identities"].AsObject(), authenticationType) == externalId)
                {
                    return entry.Value.AsObject();
                }
            }
            return null;
        }

        private JsonObject NewProfile(long now)
        {
            JsonObject start = LoadData("newPlayer.json").AsObject();
            var statistics = new JsonObject();
            foreach (string name in StatisticNames) statistics[name] = 0;
            string profileId = Guid.NewGuid().ToString();
            return new JsonObject
            {
                ["profileId"] = profileId,
                ["playerName"] = Str(start, "playerName"),
                ["languageCode"] = Str(start, "languageCode"),
                ["createdAt"] = now,
                ["lastLogin"] = 0L,
                ["previousLogin"] = 0L,
                ["loginCount"] = 0,
                ["coins"] = Int(start, "coins"),
                ["gems"] = Int(start, "gems"),
                ["experiencePoints"] = 0,
                ["experienceLevel"] = Int(start, "experienceLevel"),
                ["identities"] = new JsonObject(),
                ["statistics"] = statistics,
                ["summary"] = null,
                ["onlineLevel"] = null,
                ["levelScores"] = new JsonObject(),
                ["scoreEvents"] = new JsonArray(),
                ["pushTokens"] = new JsonArray()
            };
        }

        private void Save()
        {
            if (_stateFile == null) return;
            Directory.CreateDirectory(Path.GetDirectoryName(_stateFile));
            File.WriteAllText(_stateFile, _state.ToJsonString());
        }

        /// <summary>A copy of a shipped catalogue file of BrainCloud/Data.</summary>
        private JsonNode LoadData(string fileName)
        {
            return JsonNode.Parse(File.ReadAllText(Path.Combine(_dataFolder, fileName)),
                null, new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true });
        }

        // ---- answers ---------------------------------------------------------------------------

        private class ScriptError : Exception
        {
            public ScriptError(int reasonCode, string message) : base(message)
            {
                ReasonCode = reasonCode;
            }

            public int ReasonCode { get; private set; }
        }

        private static Reply Ok(JsonNode data)
        {
            var envelope = new JsonObject { ["status"] = StatusCodes.OK, ["data"] = data };
            return new Reply { Status = StatusCodes.OK, Json = envelope.ToJsonString() };
        }

        private static Reply Error(int status, int reasonCode, string message)
        {
            var envelope = new JsonObject
            {
                ["status"] = status,
                ["reason_code"] = reasonCode,
                ["status_message"] = message
            };
            return new Reply { Status = status, ReasonCode = reasonCode, Json = envelope.ToJsonString() };
        }

        private static Reply NoSession()
        {
            return Error(StatusCodes.FORBIDDEN, ReasonCodes.NO_SESSION, "No session.");
        }

        private static JsonObject Currency(int balance)
        {
            return new JsonObject { ["purchased"] = 0, ["balance"] = balance, ["consumed"] = 0, ["awarded"] = 0 };
        }

        // ---- helpers ---------------------------------------------------------------------------

        private static long Now()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
        }

        /// <summary>Compares dotted versions number by number ("1.10" is above "1.9").</summary>
        private static int CompareVersions(string a, string b)
        {
            string[] x = (a ?? "0").Split('.');
            string[] y = (b ?? "0").Split('.');
            for (int i = 0; i < Math.Max(x.Length, y.Length); i++)
            {
                int p, q;
                int.TryParse(i < x.Length ? x[i] : "0", out p);
                int.TryParse(i < y.Length ? y[i] : "0", out q);
                if (p != q) return p.CompareTo(q);
            }
            return 0;
        }

        private static bool Contains(JsonArray array, string value)
        {
            return array.Any(n => n != null && n.GetValue<string>() == value);
        }

        private static JsonNode Get(JsonObject o, string key)
        {
            if (o == null) return null;
            JsonNode node;
            if (o.TryGetPropertyValue(key, out node) && node != null) return node;
            // The game's serializer reads names case-insensitively; so does the server.
            foreach (KeyValuePair<string, JsonNode> entry in o)
            {
                if (string.Equals(entry.Key, key, StringComparison.OrdinalIgnoreCase)) return entry.Value;
            }
            return null;
        }

        private static JsonObject Obj(JsonObject o, string key)
        {
            return Get(o, key) as JsonObject;
        }

        private static string Str(JsonObject o, string key)
        {
            JsonValue v = Get(o, key) as JsonValue;
            if (v == null) return null;
            return v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
        }

        private static long Long(JsonObject o, string key)
        {
            return (long)Double(o, key);
        }

        private static int Int(JsonObject o, string key)
        {
            return (int)Long(o, key);
        }

        /// <summary>A number, or a string holding one; 0 otherwise.</summary>
        private static double Double(JsonObject o, string key)
        {
            JsonValue v = Get(o, key) as JsonValue;
            if (v == null) return 0;
            string text = v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>() : v.ToJsonString();
            double d;
            return double.TryParse(text, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        private static bool Bool(JsonObject o, string key)
        {
            JsonValue v = Get(o, key) as JsonValue;
            return v != null && v.GetValueKind() == JsonValueKind.True;
        }

        private static JsonNode Copy(JsonNode node)
        {
            return node == null ? null : JsonNode.Parse(node.ToJsonString());
        }
    }
}
