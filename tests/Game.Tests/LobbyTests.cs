/*
 * Tests the lobby in two halves. The job tests run the whole game through GameRun with the saved
 * login, using either a script file or a script built in code by Lobby and Push. They then read
 * the "[server] web" and "[server] socket" request lines and the widget dumps. The rule tests
 * build a bare SmartfoxServerClient and reach its private queues and handlers through reflection
 * (Field, Call). Reply feeds it fake server replies, and invoking LateUpdate steps one frame. Some
 * rule tests change static singletons on BCConfig.Api, BCBattleController.Api and BCModel.Api, and
 * restore them in finally blocks.
 */
using System.Collections;
using System.Reflection;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Studio.BC;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The lobby: log in with the saved login, the Central screen, session pushes, disconnect and logout, run
    // with the stand-in server's scripts; then the rules underneath (SmartfoxServerClient, secret keys, resources).
    public class LobbyTests
    {
        /// <summary>
        /// Dump lines as the widget tree prints them: a parent, a newline, then the child indented
        /// under it.
        /// </summary>
        const string Central = "Main\n    Central";
        /// <summary>
        /// Same layout for the login screen.
        /// </summary>
        const string LoginScreen = "Main\n    Login";

        // A run with the sample's saved login ("login" pref).
        static GameRun LoggedIn(string script = null) => new GameRun
        {
            Prefs = GameRun.SamplePrefs,
            ScriptText = script,
        };

        // A script whose lobby pushes GET_USER_INFO for "Tester" (1000 gold, 5 gem), then the given pushes and actions.
        static string Lobby(string afterJoin) => @"{
            ""web"": { ""LOGIN"": { ""ec"": 0, ""token"": ""tk"", ""uid"": 7, ""servers"": [ { ""serverId"": 3, ""serverIP"": ""127.0.0.1"", ""serverPort"": ${SOCKET_PORT}, ""serverZone"": ""Z"" } ] } },
            ""socket"": {
                ""after_login"": [ { ""join"": ""Lobby"" } ],
                ""after_join"": [ { ""push"": ""GET_USER_INFO"", ""params"": { ""playerBase"": { ""Nickname"": ""Tester"", ""Gold"": 1000, ""gem"": 5, ""key1"": ""a"", ""key2"": ""b"", ""key3"": ""c"" } } }, " + afterJoin + @" ]
            }
        }";

        /// <summary>
        /// parameters is spliced in as raw JSON; the doubled braces produce literal braces, and
        /// delay is written through unchanged.
        /// </summary>
        static string Push(string cmd, string parameters, int delay = 0) => $@"{{ ""delay"": {delay}, ""push"": ""{cmd}"", ""params"": {parameters} }}";

        #region Jobs

        [Fact]
        public void SavedLoginReachesCentralWithTheScriptsPlayerAndItsPushes()
        {
            // With no script text, the default lobby.json script is used.
            var run = LoggedIn();
            // Central a second after it shows, then the broadcast, 6 s after the join (the gold 2 s before it).
            var output = run.Run("wait Central", "wait 1", "dump", "wait BroadcastPrefab(Clone)", "dump");
            // Everything before the last "> dump", so only the Central dump is searched for the
            // first values.
            var first = output.Substring(0, output.LastIndexOf("> dump", StringComparison.Ordinal));

            // The web login carries the credentials from the seeded prefs.
            Assert.Contains(@"[server] web LOGIN {""gameOS"":""android"",""gameVersion"":""999"",""language"":""EN"",""emulator"":0,""username"":""captain"",""password"":""123456"",""login_type"":0}", output);
            // The socket login then uses the token and server id returned by the web login.
            Assert.Contains(@"[server] socket $login {""user"":""captain"",""pass"":""standin-token"",""zone"":""BanCa"",""params"":{""language"":""en"",""version"":""999"",""token"":""standin-token"",""serverId"":1}}", output);
            Assert.Contains(Central, first);
            Assert.Contains("NickText \"Captain\"", first);
            // Gold is printed with dot thousands separators.
            Assert.Contains("GoldText \"125.000\"", first);
            Assert.Contains("GemText \"350\"", first);
            Assert.Contains("LevelText \"12\"", first);
            Assert.Contains("VipText \"2\"", first);
            Assert.Contains("Avatar [image avatar_1]", first);
            // Once the player info has arrived, every socket command carries these three pairs
            // after its own parameters (see the secret-key test below).
            const string keys = @"""key1"":""standin-key-1"",""key2"":""standin-key-2"",""key3"":""standin-key-3""";
            // Changing the language is sent only once during the whole session.
            Assert.Equal(1, GameRun.Count(output, @"[server] socket CHANGE_LANGUAGE {""language"":""EN""," + keys + "}"));
            Assert.Contains("[server] socket GET_TIME_SERVER {" + keys + "}", output);
            Assert.Contains("[server] socket BROADCAST_READY {" + keys + "}", output);
            Assert.Contains("[server] socket PING {" + keys + "}", output);
            Assert.Contains(@"""playerId"":""standin-onesignal-player"",""pushToken"":""standin-onesignal-token""", output);
            Assert.Contains(@"[server] web LOGIN_WEB_GAME {""gameOS"":""android"",""gameVersion"":""999"",""language"":""EN"",""emulator"":0,""uid"":1001,""token"":""standin-token"",""serverId"":1}", output);
            // The "login" pref holds a JSON string, and it still has the same credentials after
            // the session.
            Assert.Contains(@"""login_name"":""captain"",""login_pass"":""123456""", (string)run.PrefsAfter["login"]);

            var last = GameRun.LastDump(output);
            // A later gold push has updated the count by the time of the second dump.
            Assert.Contains("GoldText \"180.000\"", last);
            Assert.Contains("BroadcastPrefab(Clone) \"Captain just won 55,000 gold!\"", last);
        }

        [Fact]
        public void WithoutASavedLoginTheLoginScreenShows()
        {
            // No Prefs, so the data folder starts empty.
            var output = new GameRun().Run("wait Login", "dump");

            Assert.Contains(LoginScreen, GameRun.LastDump(output));
            // The trailing space keeps LOGIN_WEB_GAME from matching.
            Assert.DoesNotContain("[server] web LOGIN ", output);
        }

        [Fact]
        public void FailedWebLoginShowsItsMessageAndClearsTheSavedLogin()
        {
            var run = LoggedIn();
            // Replaces the default script file; ScriptText stays null, so this file is used.
            run.Script = "stubs/Server/scripts/lobby_login_failed.json";
            // "quit" ends the run at the message box.
            var output = run.Run("wait MessageBox", "dump", "quit");

            var dump = GameRun.LastDump(output);
            Assert.Contains("MessageBox\n    Text \"Wrong user name or password.\"", dump);
            Assert.Contains(LoginScreen, dump);
            // No socket login follows a failed web login.
            Assert.DoesNotContain("$login", output);
            // The saved login is removed from the prefs.
            Assert.Null(run.PrefsAfter["login"]);
        }

        [Fact]
        public void SessionPushesUpdateTheLobby()
        {
            // The pushes arrive in this order after GET_USER_INFO, and only FORCE_APP is given a
            // delay of 3. The three CloseButton clicks close the message boxes as they appear, and
            // the wait after the second one lets the delayed push arrive.
            var output = LoggedIn(Lobby(string.Join(", ",
                Push("UPDATE_USER_RESOURCE", @"{ ""gem"": 77, ""Level"": 4 }"),
                Push("UPDATE_INVENTORY", @"{ ""inventory"": [ { ""id"": 9, ""shop_id"": 5, ""itemGroupType"": 1, ""quantity"": 3 } ] }"),
                Push("UPDATE_NEW_MAIL", @"{ ""mails"": [ { ""id"": 1 } ] }"),
                Push("GET_ALL_NOTIFY_DATA", @"{ ""notifies"": [ { ""type"": 1, ""id"": 4 } ] }"),
                Push("UPDATE_ITEM_EXP_VALUE", @"{ ""wings"": [ { ""id"": 3, ""exp_value"": 60 } ] }"),
                Push("PK_EVENT_START", @"{ ""id"": 1 }"),
                Push("CREATE_CHARACTER", "{}"),
                Push("TOURNAMENT_NOTIFY_START", @"{ ""id"": 3, ""type"": 1 }"),
                Push("GEM_NOTIFY", @"{ ""loc_id"": ""ID_GEM_NOTIFY_RECEIVED"", ""param"": [""50""] }"),
                Push("MAIL_GET_ALL", @"{ ""ec"": 7, ""es"": ""ID_SERVICE_GET_INFO_ERROR"" }"),
                Push("FORCE_APP", @"{ ""type"": 1, ""message"": ""You were kicked."" }", 3)))).Run("wait Central", "wait 1", "dump", "click CloseButton", "wait 0.5", "click CloseButton", "wait 5", "click CloseButton", "wait 1", "dump");

            var lobby = output.Substring(0, output.LastIndexOf("> dump", StringComparison.Ordinal));
            // The gold of 1000 from GET_USER_INFO is kept, since the resource push sets only gem
            // and level.
            Assert.Contains("GoldText \"1.000\"", lobby);
            Assert.Contains("GemText \"77\"", lobby);
            Assert.Contains("LevelText \"4\"", lobby);
            // The PK event start leaves the PK button not interactable.
            Assert.Contains("PKButton [button, not interactable]", lobby);
            Assert.Contains("ChallengeNotifyView", lobby);
            // The CREATE_CHARACTER push makes the client send CREATE_PLAYER.
            Assert.Contains("[server] socket CREATE_PLAYER", lobby);
            Assert.Contains("Text \"You received 50 gems.\"", lobby);
            // A reply with a nonzero ec shows the message for its error id.
            Assert.Contains("Text \"Could not load the information. Please try again.\"", lobby);
            Assert.DoesNotContain("Exception", output);
            var last = GameRun.LastDump(output);
            // FORCE_APP type 1 ends at the login screen once its message is closed.
            Assert.Contains(LoginScreen, last);
            Assert.DoesNotContain("MessageBox", last);
        }

        [Fact]
        public void ALobbyThatJoinsNoRoomSendsItsCommands()
        {
            // Deletes the room join and renames after_join to after_login, so GET_USER_INFO and
            // the notice arrive without any room joined.
            var script = Lobby(Push("GEM_NOTIFY", @"{ ""loc_id"": ""ID_GEM_NOTIFY_RECEIVED"", ""param"": [""50""] }"))
                .Replace(@"""after_login"": [ { ""join"": ""Lobby"" } ],", "").Replace("after_join", "after_login");
            var output = LoggedIn(script).Run("wait MessageBox", "wait 1", "dump");

            Assert.Contains("[server] socket BROADCAST_READY", output);
            Assert.Contains("Text \"You received 50 gems.\"", output);
            Assert.DoesNotContain("Exception", output);
        }

        [Fact]
        public void GoldAboveAFloatsPrecisionCountsToItsExactValue()
        {
            // A float can't hold this value: the nearest float to 123456789 is 123456792, so exact
            // text proves the count isn't rounded through one.
            var output = LoggedIn(Lobby(Push("UPDATE_USER_RESOURCE", @"{ ""Gold"": 123456789 }"))).Run("wait Central", "wait 1", "dump");

            Assert.Contains("GoldText \"123.456.789\"", GameRun.LastDump(output));
        }

        [Fact]
        public void ForcedKillQuitsAfterItsMessageIsClosed()
        {
            // FORCE_APP type 2 closes the app once its message box is closed.
            var output = LoggedIn(Lobby(Push("FORCE_APP", @"{ ""type"": 2, ""message"": ""Bye."" }"))).Run("wait MessageBox", "dump", "click CloseButton", "wait 6", "dump");

            Assert.Contains("Text \"Bye.\"", output);
            Assert.Contains("Allowing Quitting", output);
            // The second dump never prints, because the app has quit during the wait.
            Assert.Equal(1, GameRun.Count(output, "> dump"));
        }

        [Fact]
        public void DroppedSocketShowsTheReasonAndClosingItLogsOut()
        {
            var run = LoggedIn();
            // The disconnect script drops the socket once the session is in the lobby.
            run.Script = "stubs/Server/scripts/lobby_disconnect.json";
            var output = run.Run("wait MessageBox", "dump", "click CloseButton", "wait 1", "dump", "quit");

            var disconnected = output.Substring(0, output.LastIndexOf("> dump", StringComparison.Ordinal));
            Assert.Contains("Text \"You were kicked from the server.\"", disconnected);
            var last = GameRun.LastDump(output);
            Assert.Contains(LoginScreen, last);
            Assert.DoesNotContain("Central", last);
            // Logging out also clears the saved login.
            Assert.Null(run.PrefsAfter["login"]);
        }

        #endregion

        #region Rules

        /// <summary>
        /// Private members are looked up by name; if the name doesn't exist, GetField returns null
        /// and the call throws.
        /// </summary>
        static T Field<T>(SmartfoxServerClient client, string name) => (T)typeof(SmartfoxServerClient).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(client);

        /// <summary>
        /// Same lookup for private methods; Invoke passes args in order.
        /// </summary>
        static object Call(SmartfoxServerClient client, string name, params object[] args) => typeof(SmartfoxServerClient).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(client, args);

        // A client whose socket never connects (nothing listens on port 1), after a room join.
        static SmartfoxServerClient Client()
        {
            // ??= assigns only when the URL is null, so a value set elsewhere is kept.
            BCConfig.Api.ServiceConfigURL ??= "";
            var client = new GameObject("client").AddComponent<SmartfoxServerClient>();
            client.Init("127.0.0.1", 1, "u", 1, "t", "Z", "", "en", "1");
            // The private join handler is invoked directly, as a connected socket would call it,
            // so the client acts as if it had joined a room.
            Call(client, "OnJoinRoomSuccess", "Lobby");
            return client;
        }

        /// <summary>
        /// Builds an extension-response event the way the socket delivers it: a command plus an
        /// SFSObject holding ec and, if key is given, one long value.
        /// </summary>
        static void Reply(SmartfoxServerClient client, string cmd, int ec = 0, string key = null, long value = 0)
        {
            var data = new SFSObject();
            data.PutInt("ec", ec);
            if (key != null) data.PutLong(key, value);
            Call(client, "onExtensionResponse", new SFSEvent(SFSEvent.EXTENSION_RESPONSE, new Hashtable { ["cmd"] = cmd, ["params"] = data }));
        }

        /// <summary>
        /// Commands of replies received and waiting for LateUpdate to hand them out, oldest first.
        /// </summary>
        static List<string> Queued(SmartfoxServerClient client) => Field<Queue<ResponseData>>(client, "_dataResponseQueue").Select(r => r.Cmd).ToList();

        /// <summary>
        /// Number of requests waiting to leave.
        /// </summary>
        static int Requests(SmartfoxServerClient client) => Field<Queue<RequestData>>(client, "_queue").Count;

        // The requests leave, as on a connected socket (this client's LateUpdate would drop them with their callbacks).
        static void Sent(SmartfoxServerClient client) => Field<Queue<RequestData>>(client, "_queue").Clear();

        [Fact]
        public void OneRequestWaitsPerCommandAndLeavesOnePerFrame()
        {
            var client = Client();
            client.Send(d => { }, "MAIL_GET_ALL");
            client.Send(d => { }, "MAIL_GET_ALL");
            client.Send("PING");
            // The second MAIL_GET_ALL is refused while the first still waits; PING is queued
            // beside it, so the count is 2.
            Assert.Equal(2, Requests(client));

            // Not connected: the head request is dropped, one per frame, and frees its command.
            Call(client, "LateUpdate");
            Assert.Equal(1, Requests(client));
            client.Send(d => { }, () => { }, "MAIL_GET_ALL");
            Assert.Equal(2, Requests(client));

            // The reply, or one with an error message, frees the command for the next request.
            Reply(client, "MAIL_GET_ALL");
            Call(client, "LateUpdate");
            client.Send(d => { }, "MAIL_GET_ALL");
            Assert.Equal(2, Requests(client));
            // A reply carrying errorMessage frees the command too, so the next Send makes 3.
            Reply(client, "MAIL_GET_ALL", key: "errorMessage");
            client.Send(d => { }, "MAIL_GET_ALL");
            Assert.Equal(3, Requests(client));
        }

        [Fact]
        public void RepliesGoOnePerFrameToTheCommandHandlerAndTheCallbackByEc()
        {
            var client = Client();
            var seen = new List<string>();
            client.RegisterDispatchEvent((cmd, data, callback) => seen.Add(cmd + ":" + data["ec"]));
            int ok = 0, failed = 0, fine = 0;
            client.Send(d => ok++, () => failed++, "BUY_SHOP_ITEM");
            client.Send(d => fine++, "GET_VIP_INFO");
            Sent(client);
            // ec 5 on BUY_SHOP_ITEM, ec 0 on GET_VIP_INFO.
            Reply(client, "BUY_SHOP_ITEM", 5);
            Reply(client, "GET_VIP_INFO");
            Reply(client, "GEM_NOTIFY", key: "errorMessage");
            // The errorMessage reply to GEM_NOTIFY was not queued; the other two keep their
            // arrival order.
            Assert.Equal(new[] { "BUY_SHOP_ITEM", "GET_VIP_INFO" }, Queued(client));

            // One reply per frame: BUY_SHOP_ITEM with ec 5 runs only the failure callback.
            Call(client, "LateUpdate");
            Assert.Equal((0, 1, 0), (ok, failed, fine));
            Call(client, "LateUpdate");
            Assert.Equal((0, 1, 1), (ok, failed, fine));
            // The command handler sees every dispatched reply with its ec, whatever the callbacks
            // did.
            Assert.Equal(new[] { "BUY_SHOP_ITEM:5", "GET_VIP_INFO:0" }, seen);

            // Both callbacks were dropped with the reply: a second one reaches only the command handler.
            Reply(client, "BUY_SHOP_ITEM");
            Call(client, "LateUpdate");
            Assert.Equal((0, 1), (ok, failed));
        }

        [Fact]
        public void ResponseQueueDropsIgnoredCommandsAboveItsSoftCapAndTheOldestAboveItsHardCap()
        {
            var (soft, total, list) = (BCConfig.Api.MaxSmartFoxResponseCommandWithoutIgnoreCommands, BCConfig.Api.MaxSmartFoxResponseCommandTotal, BCConfig.Api.SmartfoxResponseIgnoreCommandList);
            try
            {
                (BCConfig.Api.MaxSmartFoxResponseCommandWithoutIgnoreCommands, BCConfig.Api.MaxSmartFoxResponseCommandTotal, BCConfig.Api.SmartfoxResponseIgnoreCommandList) = (1, 2, null);
                var client = Client();
                // A, USER_FIRE and B fill the queue to three entries, more than the soft cap of
                // one, so the second USER_FIRE is dropped. C then pushes out A, and D pushes out
                // the first USER_FIRE.
                foreach (var cmd in new[] { "A", "USER_FIRE", "B", "USER_FIRE", "C", "D" })
                {
                    Reply(client, cmd);
                }
                // The second USER_FIRE came above the soft cap; C and D each pushed out the oldest.
                Assert.Equal(new[] { "B", "C", "D" }, Queued(client));
            }
            finally
            {
                (BCConfig.Api.MaxSmartFoxResponseCommandWithoutIgnoreCommands, BCConfig.Api.MaxSmartFoxResponseCommandTotal, BCConfig.Api.SmartfoxResponseIgnoreCommandList) = (soft, total, list);
            }
        }

        [Fact]
        public void IgnoreListsComeFromTheConfigElseTheDefaultsAndLetABattleRepeatFastCommands()
        {
            var list = BCConfig.Api.SmartfoxSendIgnoreCommandList;
            var battle = BCBattleController.Api;
            try
            {
                BCConfig.Api.SmartfoxSendIgnoreCommandList = new List<string> { "X" };
                // A list set in the config is used as the client's send ignore list.
                Assert.Equal(new[] { "X" }, Field<List<string>>(Client(), "_ignoreSendCommandList"));
                BCConfig.Api.SmartfoxSendIgnoreCommandList = null;
                var client = Client();
                // Without a config list, the client falls back to its default list of eight
                // commands.
                Assert.Equal(8, Field<List<string>>(client, "_ignoreSendCommandList").Count);

                int first = 0, second = 0;
                client.Send(d => first++, "USER_FIRE");
                client.Send(d => second++, "USER_FIRE");
                // Outside a battle, the second USER_FIRE is refused while the first waits.
                Assert.Equal(1, Requests(client));
                var go = new GameObject("battle");
                go.SetActive(false);
                // With a battle controller set, the same command may be repeated while one is
                // waiting.
                BCBattleController.Api = go.AddComponent<BCBattleController>();
                client.Send(d => second++, "USER_FIRE");
                Assert.Equal(2, Requests(client));
                Sent(client);
                Reply(client, "USER_FIRE");
                Call(client, "LateUpdate");
                // The reply runs only the newest request's callback; the first Send's callback
                // never runs.
                Assert.Equal((0, 1), (first, second));
            }
            finally
            {
                BCConfig.Api.SmartfoxSendIgnoreCommandList = list;
                // Both singletons are restored even if an assertion fails.
                BCBattleController.Api = battle;
            }
        }

        [Fact]
        public void TimeServerReplySetsTheServerClock()
        {
            // No-op handlers; the time request goes through the shared SmartfoxServerClient.Api,
            // so that instance is set up here instead of Client().
            BCGameService.Api.Init((cmd, data, callback) => { }, (type, reason) => { }, null);
            var client = SmartfoxServerClient.Api;
            client.Init("127.0.0.1", 1, "u", 1, "t", "Z", "", "en", "1");
            Call(client, "OnJoinRoomSuccess", "Lobby");
            BCGameController.Api.GetTimeServer();
            Sent(client);
            Reply(client, "GET_TIME_SERVER", key: "time_server", value: 1765000000000);
            Call(client, "LateUpdate");

            // Half the round trip is added; here the reply comes within the same moment.
            Assert.InRange(BCModel.Api.TimeServer, 1765000000000, 1765000001000);
            // A time 10,000 ms before the server clock gives a latency of 10, or 11 with the up to
            // 1,000 ms the clock may have gained above.
            Assert.InRange(BCModel.Api.GetLatency(1764999990000), 10, 11);
        }

        /// <summary>
        /// Exposes the protected AddSecretKey so its result can be checked.
        /// </summary>
        class KeyProbe : BCGameService
        {
            public object[] Keys(params object[] pairs) => AddSecretKey(pairs);
        }

        [Fact]
        public void SecretKeysFollowThePairsOnceThePlayerIsInitedAndChangeSecretKeysReplacesThem()
        {
            var player = BCModel.Api.Player;
            try
            {
                BCModel.Api.Player = new PlayerInfo();
                var probe = new KeyProbe();
                // Before any keys are parsed, the pairs come back unchanged.
                Assert.Equal(new object[] { "a", 1 }, probe.Keys("a", 1));

                BCModel.Api.Player.Parse(new Dictionary<string, object> { ["playerBase"] = new Dictionary<string, object> { ["key1"] = "k1", ["key2"] = "k2", ["key3"] = "k3" } });
                // Once playerBase has supplied the keys, the three key pairs follow the caller's
                // pairs.
                Assert.Equal(new object[] { "a", 1, "key1", "k1", "key2", "k2", "key3", "k3" }, probe.Keys("a", 1));

                probe.ChangeSecretKeys(new Dictionary<string, object> { ["key1"] = "n1", ["key2"] = "n2", ["key3"] = "n3" });
                // The new values replace the old ones, and with no caller pairs only the keys are
                // returned.
                Assert.Equal(new object[] { "key1", "n1", "key2", "n2", "key3", "n3" }, probe.Keys());
            }
            finally
            {
                // The saved player is put back so later tests see the original model.
                BCModel.Api.Player = player;
            }
        }

        #endregion
    }
}
