/*
 * Starts GameServer on a temp folder with Script and talks to it through Sfs2X SmartFox clients,
 * checking that each zone is answered from its own part of the script, that the $float and $now
 * markers come out typed, and that an HTTP command's after_web pushes reach lobby connections
 * only. TestServer owns the server, its folder and the log it collects; Client keeps every
 * extension response and pumps Sfs2X events while waiting, since ThreadSafeMode holds events until
 * ProcessEvents runs. A test connects its clients, sends, then takes responses with Next.
 */
using System.Diagnostics;
using System.Text;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using Server;
using Xunit;

namespace Game.Tests
{
    // The stand-in game server itself, driven by Sfs2X clients: zones, pushes after a web command, $float and $now.
    public class ServerTests
    {
        /// <summary>
        /// "socket" answers the lobby zone and "zones.Battle" the Battle zone; each reply list is
        /// used in order.
        /// </summary>
        const string Script = @"{
            ""web"": { ""BUY"": { ""ec"": 0 } },
            ""socket"": {
                ""replies"": { ""CMD"": [ { ""from"": ""lobby 1"" }, { ""from"": ""lobby 2"" } ] }
            },
            ""zones"": {
                ""Battle"": {
                    ""replies"": { ""CMD"": [ { ""from"": ""battle 1"", ""speed"": { ""$float"": 1.5 }, ""at"": ""$now-1000"" }, { ""from"": ""battle 2"" } ] }
                }
            },
            ""after_web"": { ""BUY"": [ { ""push"": ""GOLD"", ""params"": { ""at"": ""$now"" } } ] }
        }";

        [Fact]
        public void EachZoneIsAnsweredFromItsOwnPart()
        {
            using var server = new TestServer();
            var lobby = server.Connect("BanCa");
            var battle = server.Connect("Battle");

            // The time bracket around the exchange bounds the "$now-1000" value.
            var before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            battle.Send("CMD");
            var fromBattle = battle.Next("CMD");
            lobby.Send("CMD");
            var fromLobby = lobby.Next("CMD");
            var after = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();

            // Each zone's first CMD gets the first entry of its own list.
            Assert.Equal("battle 1", fromBattle.GetUtfString("from"));
            Assert.Equal("lobby 1", fromLobby.GetUtfString("from"));
            var speed = fromBattle.GetData("speed");
            // "$float" makes the value a float rather than a double.
            Assert.Equal((int)SFSDataType.FLOAT, speed.Type);
            Assert.Equal(1.5f, (float)speed.Data);
            var at = fromBattle.GetData("at");
            Assert.Equal((int)SFSDataType.LONG, at.Type);
            // "$now-1000" is the send time in milliseconds minus 1000, so it lies within the
            // bracket shifted by 1000.
            Assert.InRange((long)at.Data, before - 1000, after - 1000);
            // Both requests are logged under one name with empty params, whatever the zone.
            Assert.Equal(2, server.Log.Count(l => l == "[server] socket CMD {}"));
        }

        [Fact]
        public void AWebCommandPushesToLobbyConnectionsOnly()
        {
            using var server = new TestServer();
            // Battle first: a push to it would be sent before the one to the lobby, so before its reply below.
            var battle = server.Connect("Battle");
            var lobby = server.Connect("BanCa");

            var before = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            using (var http = new HttpClient())
            {
                // The HTTP body names the command; the reply is the script's "web" entry for it,
                // serialised compactly.
                var reply = http.PostAsync("http://127.0.0.1:" + server.Server.HttpPort + "/", new StringContent(@"{""command"":""BUY""}", Encoding.UTF8)).Result;
                Assert.Equal(@"{""ec"":0}", reply.Content.ReadAsStringAsync().Result);
            }
            // The after_web push reaches the lobby connection with "$now" as a long.
            var gold = lobby.Next("GOLD");

            Assert.Equal((int)SFSDataType.LONG, gold.GetData("at").Type);
            Assert.InRange((long)gold.GetData("at").Data, before, DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
            battle.Send("CMD");
            // Waiting for this reply lets any earlier push to the battle connection arrive first.
            Assert.Equal("battle 1", battle.Next("CMD").GetUtfString("from"));
            Assert.Empty(battle.Received.Where(r => r.Key == "GOLD"));
        }

        // The server on a temp folder with Script, and what it logged.
        class TestServer : IDisposable
        {
            /// <summary>
            /// A fresh temp folder per server, deleted in Dispose.
            /// </summary>
            readonly string dir = Directory.CreateTempSubdirectory("server-tests-").FullName;
            public readonly List<string> Log = new List<string>();
            public readonly GameServer Server;

            public TestServer()
            {
                File.WriteAllText(Path.Combine(dir, "script.json"), Script);
                // The log callback locks the list, so lines added from the server's threads do not
                // race.
                Server = new GameServer(dir, Path.Combine(dir, "script.json")) { Log = l => { lock (Log) Log.Add(l); } };
                Server.Start();
            }

            // A client logged into the zone.
            public Client Connect(string zone)
            {
                var client = new Client();
                // The login is sent once connected; its zone chooses which part of the script
                // answers.
                client.Sfs.AddEventListener(SFSEvent.CONNECTION, e => client.Sfs.Send(new LoginRequest("u", "p", zone, new SFSObject())));
                client.Sfs.AddEventListener(SFSEvent.LOGIN, e => client.LoggedIn = true);
                client.Sfs.Connect("127.0.0.1", Server.SocketPort);
                // Returns only after the LOGIN event, or fails after the five-second wait.
                client.WaitFor(() => client.LoggedIn);
                return client;
            }

            public void Dispose()
            {
                Server.Dispose();
                // The server is disposed before its folder is deleted.
                Directory.Delete(dir, true);
            }
        }

        // An Sfs2X client in ThreadSafeMode, its events processed while waiting, keeping the EXTENSION_RESPONSEs.
        class Client
        {
            public readonly SmartFox Sfs = new SmartFox { ThreadSafeMode = true };
            public readonly List<KeyValuePair<string, SFSObject>> Received = new List<KeyValuePair<string, SFSObject>>();
            public bool LoggedIn;

            public Client()
            {
                // Each response is kept with its command name until Next takes it.
                Sfs.AddEventListener(SFSEvent.EXTENSION_RESPONSE, e => Received.Add(new KeyValuePair<string, SFSObject>((string)e.Params["cmd"], (SFSObject)e.Params["params"])));
            }

            public void Send(string cmd) => Sfs.Send(new ExtensionRequest(cmd, new SFSObject()));

            // The params of the first response of cmd not taken yet.
            public SFSObject Next(string cmd)
            {
                // Pumps events until a response of this command has arrived.
                WaitFor(() => Received.Any(r => r.Key == cmd));
                var item = Received.First(r => r.Key == cmd);
                // Removing the taken item makes repeated calls return later responses of the same
                // command in arrival order.
                Received.Remove(item);
                return item.Value;
            }

            /// <summary>
            /// Processes queued events every 10 ms until done holds, failing the test after five
            /// seconds.
            /// </summary>
            public void WaitFor(Func<bool> done)
            {
                var clock = Stopwatch.StartNew();
                while (true)
                {
                    Sfs.ProcessEvents();
                    if (done()) return;
                    Assert.True(clock.Elapsed < TimeSpan.FromSeconds(5), "timed out");
                    Thread.Sleep(10);
                }
            }
        }
    }
}
