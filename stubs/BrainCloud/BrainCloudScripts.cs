// Stand-in for the game's brainCloud server scripts: one handler per script name that the game's
// ServerManager runs, each working on the JSON the game sends and on what the server keeps.
// Not brainCloud's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;

namespace BrainCloud
{
    public partial class BrainCloudServer
    {
        /// <summary>Defense score a player gets when an attacker fails on her maze.</summary>
        public const int DefenseWinPoints = 10;

        /// <summary>Matchmaking rating moved by one attack, up for the winner and down for the loser.</summary>
        public const int RatingStep = 10;

        /// <summary>Campaign levels in each world, as the game's level list counts them.</summary>
        private const int LevelsInWorld = 15;

        private static readonly string[] StatisticNames =
        {
            "AttackScore", "DefenseScore", "MM_AttackScore", "MM_DefenseScore", "DEFENSE_LOSS", "DEFENSE_ATTEMPTS",
            "DEFENSE_WIN", "ATTACK_LOSS", "DEFENSE_LOSS_COINS", "ATTACK_SKIPPED", "ATTACK_WIN", "PRINCESS_COUNT",
            "CURRENT_OFFLINE_LEVEL", "DEFENSE_SKIPPED", "DEFENSE_LOSS_PRINCESS", "ATTACK_ATTEMPTS"
        };

        private static readonly string[] BoardCategories = { "Attack", "Defense" };
        private static readonly string[] BoardRotations = { "Never", null, "Monthly", "Weekly", "Daily" };

        private const string BotPrefix = "bot-";

        private Dictionary<string, Func<JsonObject, JsonObject, JsonNode>> CreateScripts()
        {
            return new Dictionary<string, Func<JsonObject, JsonObject, JsonNode>>
            {
                { "InitializeGame", InitializeGame },
                { "GetLeaderboards", GetLeaderboards },
                { "SaveOfflineLevel", SaveOfflineLevel },
                { "LoadOfflineLevel", LoadOfflineLevel },
                { "CompleteOfflineLevel", CompleteOfflineLevel },
                { "SetCastleName", SetCastleName },
                { "SaveOnlineLevel", SaveOnlineLevel },
                { "PlayOnlineLevel", PlayOnlineLevel },
                { "SkipOnlineLevel", SkipOnlineLevel },
                { "RevengeOnlineLevel", RevengeOnlineLevel },
                { "CompleteOnlineLevel", CompleteOnlineLevel },
                { "FailOnlineLevel", FailOnlineLevel },
                { "CancelOnlineLevel", CancelOnlineLevel },
                { "CompleteFakeOnlineLevel", CompleteFakeOnlineLevel },
                { "ConfirmGooglePlayPayment", ConfirmGooglePlayPayment },
                { "ConfirmApplePayment", ConfirmApplePayment },
                { "AttachFacebook", AttachFacebook },
                { "UpdatePlayerSummary", UpdatePlayerSummary },
                { "LogException", LogException }
            };
        }

        // ---- start -----------------------------------------------------------------------------

        private JsonNode InitializeGame(JsonObject profile, JsonObject request)
        {
            var response = new JsonObject();
            if (Bool(request, "isLoadOfflineLevels")) response["levels"] = OfflineLevels();
            if (Bool(request, "isLoadLeaderboards")) response["leaderboards"] = LevelBoards(Get(request, "leaderboardIds") as JsonArray);
            if (Bool(request, "isLoadBoardObjectInventory")) response["boardObjectInventory"] = LoadData("boardObjectInventory.json");
            if (Bool(request, "isLoadPlayerCustomization")) response["playerCustomization"] = LoadData("playerCustomization.json");
            if (Bool(request, "isLoadPrincessBalance")) response["princessBalance"] = LoadData("princessBalance.json");
            if (Bool(request, "isLoadFriends")) response["friends"] = Friends(profile);
            if (Bool(request, "isLoadCastleProperties")) response["castleProperties"] = LoadData("castleProperties.json");
            if (Bool(request, "isLoadDefenseLog")) response["playbackStreams"] = DefenseLog(profile);
            if (Bool(request, "isLoadConfigs")) response["config"] = Config();
            if (Bool(request, "isLoadProducts")) response["products"] = LoadData("products.json");
            if (Bool(request, "isLoadPlayerStatistics")) response["playerStatistics"] = Copy(profile["statistics"]);
            return response;
        }

        /// <summary>config.json holds name: value pairs; the game reads each as {"name","value"}.</summary>
        private JsonObject Config()
        {
            var config = new JsonObject();
            foreach (KeyValuePair<string, JsonNode> entry in LoadData("config.json").AsObject())
            {
                config[entry.Key] = new JsonObject { ["name"] = entry.Key, ["value"] = entry.Value == null ? null : Strings(new JsonArray(Copy(entry.Value))).First() };
            }
            return config;
        }

        // ---- offline levels --------------------------------------------------------------------

        /// <summary>
        /// The campaign: the levels shipped in Resources/Levels (named by file), replaced or joined
        /// by those saved from the editor through SaveOfflineLevel.
        /// </summary>
        private JsonArray OfflineLevels()
        {
            var levels = new SortedDictionary<string, JsonNode>(StringComparer.Ordinal);
            foreach (TextAsset file in Resources.LoadAll<TextAsset>("Levels"))
            {
                levels[file.name] = JsonNode.Parse(file.text);
            }
            foreach (KeyValuePair<string, JsonNode> saved in _state["offlineLevels"].AsObject())
            {
                levels[saved.Key] = Copy(saved.Value);
            }
            return new JsonArray(levels.Values.ToArray());
        }

        /// <summary>
        /// The level's number in the campaign, read from its id as the game's level list numbers it:
        /// "World_{w}_Level_{n}" is level n (n counts across the worlds); 0 for any other id.
        /// </summary>
        private static int CampaignNumber(string levelId)
        {
            System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(levelId ?? "", @"World_(\d+)_Level_(\d+)");
            return match.Success ? int.Parse(match.Groups[2].Value) : 0;
        }

        private JsonNode SaveOfflineLevel(JsonObject profile, JsonObject request)
        {
            JsonObject level = Obj(request, "level");
            string levelId = Str(level, "levelId");
            if (string.IsNullOrEmpty(levelId))
            {
                return new JsonObject { ["isSuccess"] = false };
            }
            _state["offlineLevels"][levelId] = Copy(level);
            return new JsonObject { ["isSuccess"] = true };
        }

        private JsonNode LoadOfflineLevel(JsonObject profile, JsonObject request)
        {
            return new JsonObject { ["levels"] = OfflineLevels() };
        }

        private JsonNode CompleteOfflineLevel(JsonObject profile, JsonObject request)
        {
            ApplyPlayer(profile, Obj(request, "player"), true, Obj(request, "statistics"));
            string levelId = Str(request, "levelId");
            int score = Int(request, "score");
            JsonObject statistics = profile["statistics"].AsObject();

            if (!string.IsNullOrEmpty(levelId))
            {
                JsonObject scores = profile["levelScores"].AsObject();
                JsonObject best = Obj(scores, levelId);
                long now = Now();
                if (best == null)
                {
                    scores[levelId] = new JsonObject { ["score"] = score, ["createdAt"] = now, ["updatedAt"] = now };
                }
                else if (score > Int(best, "score"))
                {
                    best["score"] = score;
                    best["updatedAt"] = now;
                }
            }
            int nextLevel = CampaignNumber(Str(request, "nextLevelId"));
            if (nextLevel > 0)
            {
                statistics["CURRENT_OFFLINE_LEVEL"] = Math.Max(Int(statistics, "CURRENT_OFFLINE_LEVEL"), nextLevel);
            }
            if (Bool(Obj(request, "statistics"), "isPrincessCollected"))
            {
                Add(statistics, "PRINCESS_COUNT", 1);
            }

            return new JsonObject
            {
                ["leaderboards"] = LevelBoards(new JsonArray(levelId)),
                ["economySummary"] = EconomySummary(profile),
                ["playerStatistics"] = Copy(statistics),
                ["leaderboardsScores"] = LeaderboardsScores(profile)
            };
        }

        // ---- castle ----------------------------------------------------------------------------

        private JsonNode SetCastleName(JsonObject profile, JsonObject request)
        {
            string name = (Str(request, "castleName") ?? "").Trim();
            if (name.Length == 0)
            {
                throw new ScriptError(ReasonCodes.INVALID_REQUEST, "The castle name is empty.");
            }
            profile["playerName"] = name;
            return new JsonObject { ["castleName"] = name };
        }

        private JsonNode UpdatePlayerSummary(JsonObject profile, JsonObject request)
        {
            ApplyPlayer(profile, Obj(request, "player"), false);
            return new JsonObject();
        }

        // ---- online: attack, skip, revenge, results ---------------------------------------------

        private JsonNode SaveOnlineLevel(JsonObject profile, JsonObject request)
        {
            JsonObject level = Obj(request, "level");
            if (level == null)
            {
                return new JsonObject { ["isSuccess"] = false };
            }
            profile["onlineLevel"] = Copy(level);
            // Attacks on the former maze leave the defense log with it.
            string profileId = Str(profile, "profileId");
            JsonObject streams = _state["streams"].AsObject();
            foreach (string id in streams.Where(s => Str(s.Value.AsObject(), "targetPlayerId") == profileId).Select(s => s.Key).ToList())
            {
                streams.Remove(id);
            }
            return new JsonObject { ["isSuccess"] = true };
        }

        private JsonNode PlayOnlineLevel(JsonObject profile, JsonObject request)
        {
            ApplyPlayer(profile, Obj(request, "player"), false);
            var excluded = new HashSet<string>(Strings(Get(request, "excludePlayerIds") as JsonArray));
            return StartAttack(profile, excluded, Bool(request, "isTutorial"));
        }

        /// <summary>The skipped attack is closed, and the answer is the next opponent, not the skipped one.</summary>
        private JsonNode SkipOnlineLevel(JsonObject profile, JsonObject request)
        {
            ApplyPlayer(profile, Obj(request, "player"), false);
            var excluded = new HashSet<string>(Strings(Get(request, "excludePlayerIds") as JsonArray));
            JsonObject stream = OwnOpenStream(profile, Str(request, "playbackStreamId"));
            stream["state"] = "Skipped";
            stream["finishedAt"] = Now();
            Add(profile["statistics"].AsObject(), "ATTACK_SKIPPED", 1);
            JsonObject target = TargetProfile(stream);
            if (target != null)
            {
                Add(target["statistics"].AsObject(), "DEFENSE_SKIPPED", 1);
            }
            excluded.Add(Str(stream, "targetPlayerId"));
            return StartAttack(profile, excluded, false);
        }

        private JsonNode RevengeOnlineLevel(JsonObject profile, JsonObject request)
        {
            string playerId = Str(request, "playerId");
            JsonNode target = Profiles[playerId ?? ""];
            if (target == null || target["onlineLevel"] == null || playerId == Str(profile, "profileId"))
            {
                throw new ScriptError(ReasonCodes.INVALID_REQUEST, "The player has no maze to attack.");
            }
            return Attack(profile, target.AsObject());
        }

        private JsonNode CompleteOnlineLevel(JsonObject profile, JsonObject request)
        {
            ApplyPlayer(profile, Obj(request, "player"), true, Obj(request, "statistics"));
            JsonObject stream = OwnOpenStream(profile, Str(request, "playbackStreamId"));
            JsonObject summary = Summary(profile, Obj(request, "statistics"), stream);
            stream["state"] = "Won";
            stream["finishedAt"] = Now();
            stream["summary"] = summary;

            int score = Int(summary, "score");
            bool princess = Bool(summary, "isPrincessCollected");
            JsonObject statistics = profile["statistics"].AsObject();
            Add(statistics, "ATTACK_ATTEMPTS", Math.Max(1, Int(request, "numberOfAttempts")));
            Add(statistics, "ATTACK_WIN", 1);
            Add(statistics, "AttackScore", score);
            Add(statistics, "MM_AttackScore", RatingStep);
            if (princess) Add(statistics, "PRINCESS_COUNT", 1);
            AddScoreEvent(profile, "Attack", score);

            JsonObject target = TargetProfile(stream);
            if (target != null)
            {
                JsonObject targetStatistics = target["statistics"].AsObject();
                // Every try of the attacker counts; the game takes tries beyond the results as lives lost.
                Add(targetStatistics, "DEFENSE_ATTEMPTS", Math.Max(1, Int(request, "numberOfAttempts")));
                Add(targetStatistics, "DEFENSE_LOSS", 1);
                Add(targetStatistics, "DEFENSE_LOSS_COINS", Int(summary, "collectedCoinsValue"));
                if (princess) Add(targetStatistics, "DEFENSE_LOSS_PRINCESS", 1);
                targetStatistics["MM_DefenseScore"] = Math.Max(0, Int(targetStatistics, "MM_DefenseScore") - RatingStep);
            }

            return new JsonObject
            {
                ["economySummary"] = EconomySummary(profile),
                ["playerStatistics"] = Copy(statistics),
                ["leaderboardsScores"] = LeaderboardsScores(profile)
            };
        }

        private JsonNode FailOnlineLevel(JsonObject profile, JsonObject request)
        {
            JsonObject stream = OwnOpenStream(profile, Str(request, "playbackStreamId"));
            stream["state"] = "Lost";
            stream["finishedAt"] = Now();
            stream["summary"] = Summary(profile, null, stream);

            JsonObject statistics = profile["statistics"].AsObject();
            Add(statistics, "ATTACK_ATTEMPTS", Math.Max(1, Int(request, "numberOfAttempts")));
            Add(statistics, "ATTACK_LOSS", 1);
            statistics["MM_AttackScore"] = Math.Max(0, Int(statistics, "MM_AttackScore") - RatingStep);

            JsonObject target = TargetProfile(stream);
            if (target != null)
            {
                JsonObject targetStatistics = target["statistics"].AsObject();
                Add(targetStatistics, "DEFENSE_ATTEMPTS", Math.Max(1, Int(request, "numberOfAttempts")));
                Add(targetStatistics, "DEFENSE_WIN", 1);
                Add(targetStatistics, "DefenseScore", DefenseWinPoints);
                Add(targetStatistics, "MM_DefenseScore", RatingStep);
                AddScoreEvent(target, "Defense", DefenseWinPoints);
            }
            return new JsonObject();
        }

        /// <summary>A cancelled attack is closed without a result and stays out of the defense log.</summary>
        private JsonNode CancelOnlineLevel(JsonObject profile, JsonObject request)
        {
            JsonObject stream = OwnOpenStream(profile, Str(request, "playbackStreamId"));
            stream["state"] = "Cancelled";
            stream["finishedAt"] = Now();
            return new JsonObject();
        }

        /// <summary>
        /// The tutorial's attack on a made-up maze: it counts for the player's attack results but
        /// has no defender. Balances are not applied here (the game syncs them on the other results).
        /// </summary>
        private JsonNode CompleteFakeOnlineLevel(JsonObject profile, JsonObject request)
        {
            ApplyPlayer(profile, Obj(request, "player"), false, Obj(request, "statistics"));
            int score = Int(Obj(request, "statistics"), "score");
            JsonObject statistics = profile["statistics"].AsObject();
            Add(statistics, "ATTACK_ATTEMPTS", Math.Max(1, Int(request, "numberOfAttempts")));
            Add(statistics, "ATTACK_WIN", 1);
            Add(statistics, "AttackScore", score);
            AddScoreEvent(profile, "Attack", score);
            return new JsonObject
            {
                ["economySummary"] = EconomySummary(profile),
                ["playerStatistics"] = Copy(statistics),
                ["leaderboardsScores"] = LeaderboardsScores(profile)
            };
        }

        /// <summary>
        /// Picks a maze another player saved (not the player's own, nor an excluded one), at random;
        /// with none, a shipped level (Resources/Levels) defended by one of the made-up opponents.
        /// </summary>
        private JsonNode StartAttack(JsonObject profile, HashSet<string> excluded, bool isTutorial)
        {
            string profileId = Str(profile, "profileId");
            if (!isTutorial)
            {
                List<JsonObject> candidates = Profiles
                    .Select(p => p.Value.AsObject())
                    .Where(p => p["onlineLevel"] != null && Str(p, "profileId") != profileId && !excluded.Contains(Str(p, "profileId")))
                    .ToList();
                if (candidates.Count > 0)
                {
                    return Attack(profile, candidates[_random.Next(candidates.Count)]);
                }
            }

            // No saved maze: a made-up opponent (opponents.json) defends one of the shipped campaign levels.
            JsonArray bots = LoadData("opponents.json").AsArray();
            TextAsset[] levels = Resources.LoadAll<TextAsset>("Levels").Where(l => l.name.StartsWith("World_", StringComparison.Ordinal))
                .OrderBy(l => l.name, StringComparer.Ordinal).ToArray();
            List<int> indexes = Enumerable.Range(0, bots.Count).Where(i => !excluded.Contains(BotPrefix + i)).ToList();
            if (indexes.Count == 0)
            {
                indexes = Enumerable.Range(0, bots.Count).ToList();
            }
            if (indexes.Count == 0 || levels.Length == 0)
            {
                throw new ScriptError(ReasonCodes.INVALID_REQUEST, "No maze to attack.");
            }
            int index = isTutorial ? indexes[0] : indexes[_random.Next(indexes.Count)];
            JsonObject bot = bots[index].AsObject();
            string levelName = Str(bot, "level");
            TextAsset levelFile = levels.FirstOrDefault(l => l.name == levelName) ?? levels[index % levels.Length];
            string botId = BotPrefix + index;
            JsonObject stream = OpenStream(profileId, botId);
            return new JsonObject
            {
                ["playbackStreamId"] = Str(stream, "playbackStreamId"),
                ["level"] = JsonNode.Parse(levelFile.text),
                ["player"] = new JsonObject
                {
                    ["playerName"] = Str(bot, "playerName"),
                    ["playerId"] = botId,
                    ["pictureUrl"] = Str(bot, "pictureUrl"),
                    ["playerRating"] = Int(bot, "playerRating"),
                    ["summaryFriendData"] = Copy(Get(bot, "summaryFriendData"))
                }
            };
        }

        private JsonNode Attack(JsonObject profile, JsonObject target)
        {
            JsonObject stream = OpenStream(Str(profile, "profileId"), Str(target, "profileId"));
            return new JsonObject
            {
                ["playbackStreamId"] = Str(stream, "playbackStreamId"),
                ["level"] = Copy(target["onlineLevel"]),
                ["player"] = OnlinePlayer(target)
            };
        }

        private JsonObject OpenStream(string attackerId, string targetId)
        {
            string id = Guid.NewGuid().ToString();
            var stream = new JsonObject
            {
                ["playbackStreamId"] = id,
                ["initiatingPlayerId"] = attackerId,
                ["targetPlayerId"] = targetId,
                ["state"] = "Playing",
                ["startedAt"] = Now()
            };
            _state["streams"][id] = stream;
            return stream;
        }

        private JsonObject OwnOpenStream(JsonObject profile, string playbackStreamId)
        {
            JsonObject stream = _state["streams"][playbackStreamId ?? ""] as JsonObject;
            if (stream == null || Str(stream, "initiatingPlayerId") != Str(profile, "profileId") || Str(stream, "state") != "Playing")
            {
                throw new ScriptError(ReasonCodes.INVALID_REQUEST, "No such attack in progress.");
            }
            return stream;
        }

        private JsonObject TargetProfile(JsonObject stream)
        {
            return Profiles[Str(stream, "targetPlayerId") ?? ""] as JsonObject;
        }

        /// <summary>
        /// The attack's summary as the defender's log shows it: the attacker's own statistics when
        /// she sent them, else what the server knows (time taken, her name, look and level).
        /// </summary>
        private JsonObject Summary(JsonObject attacker, JsonObject statistics, JsonObject stream)
        {
            JsonObject summary = Copy(statistics) as JsonObject ?? new JsonObject();
            JsonObject playerSummary = attacker["summary"] as JsonObject;
            if (Double(summary, "time") <= 0)
            {
                summary["time"] = Math.Max(1, (Now() - Long(stream, "startedAt")) / 1000.0);
            }
            if (Str(summary, "playerName") == null) summary["playerName"] = Str(attacker, "playerName");
            if (Get(summary, "experienceLevel") == null) summary["experienceLevel"] = Int(attacker, "experienceLevel");
            if (Get(summary, "customization") == null) summary["customization"] = Copy(Get(playerSummary, "customization"));
            return summary;
        }

        /// <summary>Finished attacks on the player's present maze, newest first.</summary>
        private JsonArray DefenseLog(JsonObject profile)
        {
            string profileId = Str(profile, "profileId");
            IEnumerable<JsonNode> streams = _state["streams"].AsObject()
                .Select(s => s.Value.AsObject())
                .Where(s => Str(s, "targetPlayerId") == profileId && (Str(s, "state") == "Won" || Str(s, "state") == "Lost"))
                .OrderByDescending(s => Long(s, "finishedAt"))
                .Select(s => (JsonNode)new JsonObject
                {
                    ["playbackStreamId"] = Str(s, "playbackStreamId"),
                    ["initiatingPlayerId"] = Str(s, "initiatingPlayerId"),
                    ["targetPlayerId"] = profileId,
                    ["summary"] = Copy(s["summary"])
                });
            return new JsonArray(streams.ToArray());
        }

        private JsonObject OnlinePlayer(JsonObject target)
        {
            return new JsonObject
            {
                ["playerName"] = Str(target, "playerName"),
                ["playerId"] = Str(target, "profileId"),
                ["pictureUrl"] = Str(target, "pictureUrl"),
                ["playerRating"] = Int(target["statistics"].AsObject(), "MM_DefenseScore"),
                ["summaryFriendData"] = PlayerSummary(target)
            };
        }

        /// <summary>
        /// The player's last sent summary, with her server balances, experience level and campaign
        /// level filled in; a player who never sent one has the first-level vault and doors of the
        /// castle catalogue.
        /// </summary>
        private JsonObject PlayerSummary(JsonObject profile)
        {
            JsonObject summary = Copy(profile["summary"]) as JsonObject ?? new JsonObject();
            if (Get(summary, "platform") == null) summary["platform"] = "mobile";
            if (Get(summary, "customization") == null) summary["customization"] = new JsonArray();
            if (Get(summary, "vaultCapacity") == null) summary["vaultCapacity"] = FirstCastleValue("VaultCapacity");
            if (Get(summary, "doorsCount") == null) summary["doorsCount"] = FirstCastleValue("Doors");
            summary["experienceLevel"] = Int(profile, "experienceLevel");
            summary["experiencePoints"] = Long(profile, "experiencePoints");
            summary["coins"] = Int(profile, "coins");
            summary["gems"] = Int(profile, "gems");
            int currentLevel = Int(profile["statistics"].AsObject(), "CURRENT_OFFLINE_LEVEL");
            if (currentLevel > 0)
            {
                summary["currentOfflineLevel"] = string.Format("World_{0}_Level_{1}", (currentLevel - 1) / LevelsInWorld + 1, currentLevel);
            }
            return summary;
        }

        /// <summary>The value of the property's first upgrade level in castleProperties.json (0 if none).</summary>
        private int FirstCastleValue(string propertyType)
        {
            JsonObject property = LoadData("castleProperties.json").AsArray().Select(p => p.AsObject())
                .FirstOrDefault(p => Str(p, "propertyType") == propertyType);
            JsonObject first = property == null ? null : (Get(property, "upgrades") as JsonArray ?? new JsonArray())
                .Select(u => u.AsObject()).OrderBy(u => Int(u, "level")).FirstOrDefault();
            return first == null ? 0 : Int(first, "value");
        }

        // ---- payments --------------------------------------------------------------------------

        private JsonNode ConfirmGooglePlayPayment(JsonObject profile, JsonObject request)
        {
            return new JsonObject { ["isSuccess"] = ConfirmReceipt(Str(request, "transactionId"), Str(request, "purchaseToken")) };
        }

        private JsonNode ConfirmApplePayment(JsonObject profile, JsonObject request)
        {
            return new JsonObject { ["isSuccess"] = ConfirmReceipt(Str(request, "receipt")) };
        }

        /// <summary>True once for a receipt marked paid (any of the given keys); false otherwise.</summary>
        private bool ConfirmReceipt(params string[] keys)
        {
            JsonArray paid = _state["paidReceipts"].AsArray();
            JsonArray confirmed = _state["confirmedReceipts"].AsArray();
            string key = keys.FirstOrDefault(k => !string.IsNullOrEmpty(k) && Contains(paid, k));
            if (key == null || Contains(confirmed, key))
            {
                return false;
            }
            confirmed.Add(key);
            return true;
        }

        // ---- social ----------------------------------------------------------------------------

        private JsonNode AttachFacebook(JsonObject profile, JsonObject request)
        {
            string externalId = Str(request, "externalId");
            if (string.IsNullOrEmpty(externalId))
            {
                throw new ScriptError(ReasonCodes.MISSING_IDENTITY, "No Facebook id.");
            }
            JsonObject owner = FindByIdentity(AuthenticationType.Facebook, externalId);
            if (owner != null && owner != profile)
            {
                throw new ScriptError(ReasonCodes.INVALID_REQUEST, "The Facebook id belongs to another profile.");
            }
            profile["identities"][AuthenticationType.Facebook] = externalId;
            profile["facebookName"] = Str(request, "playerName");
            profile["pictureUrl"] = Str(request, "playerPictureUrl");
            profile["email"] = Str(request, "playerEmail");

            JsonArray ids = Get(request, "leaderboardIds") as JsonArray
                ?? new JsonArray(profile["levelScores"].AsObject().Select(s => (JsonNode)s.Key).ToArray());
            return new JsonObject
            {
                ["leaderboards"] = LevelBoards(ids),
                ["friends"] = Friends(profile)
            };
        }

        /// <summary>
        /// The stand-in has no Facebook friend lists: every other player who attached Facebook
        /// counts as a friend of a player who did.
        /// </summary>
        private JsonArray Friends(JsonObject profile)
        {
            var friends = new JsonArray();
            if (Str(profile["identities"].AsObject(), AuthenticationType.Facebook) == null)
            {
                return friends;
            }
            foreach (JsonObject other in Profiles.Select(p => p.Value.AsObject()))
            {
                string facebookId = Str(other["identities"].AsObject(), AuthenticationType.Facebook);
                if (other == profile || facebookId == null) continue;
                friends.Add(new JsonObject
                {
                    ["playerId"] = Str(other, "profileId"),
                    ["name"] = Str(other, "playerName"),
                    ["externalData"] = new JsonObject
                    {
                        ["Facebook"] = new JsonObject
                        {
                            ["pictureUrl"] = Str(other, "pictureUrl"),
                            ["name"] = Str(other, "facebookName"),
                            ["externalId"] = facebookId
                        }
                    },
                    ["summaryFriendData"] = PlayerSummary(other)
                });
            }
            return friends;
        }

        private JsonNode LogException(JsonObject profile, JsonObject request)
        {
            JsonObject entry = Copy(request).AsObject();
            entry["profileId"] = Str(profile, "profileId");
            _state["exceptions"].AsArray().Add(entry);
            return new JsonObject();
        }

        // ---- leaderboards ----------------------------------------------------------------------

        /// <summary>One board per level id: every player's best score on that level, best first.</summary>
        private JsonArray LevelBoards(JsonArray levelIds)
        {
            var boards = new JsonArray();
            foreach (string levelId in Strings(levelIds))
            {
                var rows = Profiles.Select(p => p.Value.AsObject())
                    .Select(p => new { Profile = p, Entry = Obj(p["levelScores"].AsObject(), levelId) })
                    .Where(x => x.Entry != null)
                    .OrderByDescending(x => Int(x.Entry, "score"))
                    .ToList();
                var board = new JsonArray();
                for (int i = 0; i < rows.Count; i++)
                {
                    JsonObject row = Row(rows[i].Profile, Int(rows[i].Entry, "score"), i);
                    row["createdAt"] = Long(rows[i].Entry, "createdAt");
                    row["updatedAt"] = Long(rows[i].Entry, "updatedAt");
                    board.Add(row);
                }
                boards.Add(new JsonObject { ["leaderboardId"] = levelId, ["leaderboardSize"] = rows.Count, ["leaderboard"] = board });
            }
            return boards;
        }

        private JsonNode GetLeaderboards(JsonObject profile, JsonObject request)
        {
            JsonArray loadInfo = Get(request, "loadInfo") as JsonArray;
            string platform = Str(request, "platform") ?? "mobile";
            int pageStart = Math.Max(0, Int(request, "pageStartIndex"));
            int pageEnd = Int(request, "pageEndIndex");
            int viewBefore = Math.Max(0, Int(request, "viewBeforeCount"));
            int viewAfter = Math.Max(0, Int(request, "viewAfterCount"));
            string profileId = Str(profile, "profileId");

            var leaderboards = new JsonArray();
            for (int category = 0; category < BoardCategories.Length; category++)
            {
                var line = new JsonArray();
                JsonArray wanted = loadInfo != null && category < loadInfo.Count ? loadInfo[category] as JsonArray : null;
                for (int rotation = 0; rotation < BoardRotations.Length; rotation++)
                {
                    bool load = wanted != null && rotation < wanted.Count && wanted[rotation] is JsonValue flag && flag.GetValueKind() == System.Text.Json.JsonValueKind.True;
                    if (!load || BoardRotations[rotation] == null)
                    {
                        line.Add(null);
                        continue;
                    }
                    List<JsonObject> rows = GlobalBoard(BoardCategories[category], BoardRotations[rotation]);
                    string id = BoardCategories[category] + "_" + BoardRotations[rotation] + "_" + platform;
                    int mine = rows.FindIndex(r => Str(r, "playerId") == profileId);
                    var page = rows.Skip(pageStart).Take(Math.Max(0, pageEnd - pageStart + 1));
                    var view = mine < 0 ? Enumerable.Empty<JsonObject>() : rows.Skip(Math.Max(0, mine - viewBefore)).Take(Math.Min(mine, viewBefore) + 1 + viewAfter);
                    line.Add(new JsonObject
                    {
                        ["page"] = Board(id, rows.Count, page),
                        ["view"] = Board(id, rows.Count, view)
                    });
                }
                leaderboards.Add(line);
            }
            return new JsonObject { ["leaderboards"] = leaderboards };
        }

        private static JsonObject Board(string id, int size, IEnumerable<JsonObject> rows)
        {
            return new JsonObject
            {
                ["leaderboardId"] = id,
                ["leaderboardSize"] = size,
                ["leaderboard"] = new JsonArray(rows.Select(r => Copy(r)).ToArray())
            };
        }

        /// <summary>Every player's points of the kind ("Attack"/"Defense") won in the rotation's present period, best first.</summary>
        private List<JsonObject> GlobalBoard(string kind, string rotation)
        {
            long since = PeriodStart(rotation);
            var scored = Profiles.Select(p => p.Value.AsObject())
                .Select(p => new
                {
                    Profile = p,
                    Score = p["scoreEvents"].AsArray().Select(e => e.AsObject())
                        .Where(e => Str(e, "kind") == kind && Long(e, "t") >= since)
                        .Sum(e => Int(e, "points"))
                })
                .OrderByDescending(x => x.Score)
                .ToList();
            return scored.Select((x, i) => Row(x.Profile, x.Score, i)).ToList();
        }

        private static long PeriodStart(string rotation)
        {
            DateTime now = DateTime.UtcNow;
            DateTime start;
            switch (rotation)
            {
                case "Daily":
                    start = now.Date;
                    break;
                case "Weekly":
                    start = now.Date.AddDays(-(((int)now.DayOfWeek + 6) % 7));
                    break;
                case "Monthly":
                    start = new DateTime(now.Year, now.Month, 1, 0, 0, 0, DateTimeKind.Utc);
                    break;
                default:
                    return 0;
            }
            return new DateTimeOffset(DateTime.SpecifyKind(start, DateTimeKind.Utc)).ToUnixTimeMilliseconds();
        }

        private JsonObject Row(JsonObject profile, int score, int index)
        {
            return new JsonObject
            {
                ["rank"] = index + 1,
                ["index"] = index,
                ["score"] = score,
                ["playerId"] = Str(profile, "profileId"),
                ["name"] = Str(profile, "playerName"),
                ["pictureUrl"] = Str(profile, "pictureUrl"),
                ["externalId"] = Str(profile["identities"].AsObject(), AuthenticationType.Facebook),
                ["summaryFriendData"] = PlayerSummary(profile)
            };
        }

        /// <summary>The player's score on each global board, [attack, defense][never, -, monthly, weekly, daily].</summary>
        private JsonArray LeaderboardsScores(JsonObject profile)
        {
            var scores = new JsonArray();
            foreach (string kind in BoardCategories)
            {
                var line = new JsonArray();
                foreach (string rotation in BoardRotations)
                {
                    long since = rotation == null ? long.MaxValue : PeriodStart(rotation);
                    line.Add(profile["scoreEvents"].AsArray().Select(e => e.AsObject())
                        .Where(e => Str(e, "kind") == kind && Long(e, "t") >= since)
                        .Sum(e => Int(e, "points")));
                }
                scores.Add(line);
            }
            return scores;
        }

        private static void AddScoreEvent(JsonObject profile, string kind, int points)
        {
            if (points != 0)
            {
                profile["scoreEvents"].AsArray().Add(new JsonObject { ["t"] = Now(), ["kind"] = kind, ["points"] = points });
            }
        }

        // ---- player data -----------------------------------------------------------------------

        /// <summary>
        /// Keeps the player's summary. With applyEconomy, adds the balance differences the game
        /// counted since its last sync (the game takes the answer's economy summary as the new sync point).
        /// </summary>
        /// <summary>
        /// Keeps the player's summary as sent; a level's result sends the outfit in the level
        /// statistics instead of the summary, and the summary keeps it from there.
        /// </summary>
        private static void ApplyPlayer(JsonObject profile, JsonObject player, bool applyEconomy, JsonObject levelStatistics = null)
        {
            if (player == null) return;
            JsonObject summary = Obj(player, "playerSummary");
            if (summary != null)
            {
                profile["summary"] = Copy(summary);
                if (Get(summary, "customization") == null && Get(levelStatistics, "customization") != null)
                {
                    profile["summary"]["customization"] = Copy(Get(levelStatistics, "customization"));
                }
                profile["experienceLevel"] = Int(summary, "experienceLevel");
            }
            JsonObject economy = Obj(player, "economy");
            if (applyEconomy && economy != null)
            {
                Add(profile, "coins", Int(economy, "coinsDifference"));
                Add(profile, "gems", Int(economy, "gemsDifference"));
                Add(profile, "experiencePoints", Int(economy, "experiencePointsDifference"));
                Add(profile["statistics"].AsObject(), "PRINCESS_COUNT", Int(economy, "princessDifference"));
            }
        }

        private static JsonObject EconomySummary(JsonObject profile)
        {
            return new JsonObject
            {
                ["coins"] = Int(profile, "coins"),
                ["gems"] = Int(profile, "gems"),
                ["experience"] = Int(profile, "experiencePoints")
            };
        }

        private static void Add(JsonObject o, string key, int amount)
        {
            o[key] = Long(o, key) + amount;
        }

        private static IEnumerable<string> Strings(JsonArray array)
        {
            if (array == null) return Enumerable.Empty<string>();
            return array.Where(n => n != null).Select(n => n.GetValueKind() == System.Text.Json.JsonValueKind.String ? n.GetValue<string>() : n.ToJsonString());
        }
    }
}
