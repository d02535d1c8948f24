/*
 * Starts the whole game through GameRun with inspector settings, saved prefs and served files
 * chosen per test. It then reads the server request log and UI dumps to check how start-up
 * requests the service config and handles each kind of answer. Most tests make the config answer
 * with maintenance so the run stops at a message box that can be waited on. Counting the echoed ">
 * dump" commands shows whether a close ended the run: one echoed dump out of two requested means
 * the game quit.
 */
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    // GameActivator's start: the inspector settings, the service config request and its answers.
    public class StartUpTests
    {
        const string Maintenance = "service_config_maintenance.json";
        const string MaintenanceMessage = "Text \"The server is under maintenance. Please come back later.\"";

        // Settings whose config link answers with maintenance, so start-up stops at its message box.
        static GameRun StopsAtMaintenance() => new GameRun { Inspector = { ["ServiceConfigLink_Release"] = GameRun.Url(Maintenance) } };

        [Fact]
        public void InspectorSettingsReachBCConfigAndTheConfigQuery()
        {
            // ServiceConfigVersion 123 is sent as gameVersion and joins GameVersion 2.0.1 in the
            // label v.2.0.1.123. ResourceConfigType Dev makes the data config load from the
            // dataconfigurl_dev file instead of the default.
            var output = new GameRun
            {
                Inspector = { ["ServiceConfigVersion"] = "123", ["GameVersion"] = "2.0.1", ["ResourceConfigType"] = "Dev" },
                ServerFiles =
                {
                    ["service_config.json"] = GameRun.Config(new JObject { ["dataconfigurl_dev"] = GameRun.Url("data_config_dev.json") }),
                    ["data_config_dev.json"] = File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/data_config.json")),
                },
            }.Run("wait Login", "dump");

            // rnd must be 14 digits after the fixed query fields.
            Assert.Matches(@"\[server\] http /service_config.json \{""gameVersion"":""123"",""gameOS"":""android"",""emulator"":""0"",""language"":""en"",""rnd"":""\d{14}", output);
            Assert.Contains("[server] http /data_config_dev.json", output);
            Assert.DoesNotContain("[server] http /data_config.json", output);
            Assert.Contains("VersionText \"v.2.0.1.123\"", output);
        }

        [Theory]
        [InlineData("vn", "vn", "Tải config từ máy chủ")]
        [InlineData(null, "en", "Loading config from server")]
        public void SavedLanguageWinsOverDefaultLanguage(string saved, string locale, string status)
        {
            var run = StopsAtMaintenance();
            // A saved "vn" sets the request language and status to vn. With no prefs at all, both
            // fall back to en.
            run.Prefs = saved == null ? null : new JObject { ["language"] = saved };
            var output = run.Run("wait MessageBox", "dump");

            Assert.Contains("\"language\":\"" + locale + "\"", output);
            Assert.Contains("StatusText \"" + status, output);
        }

        [Theory]
        [InlineData("Online", "ServiceConfigLink_Release", "v.1.0.0.999")]
        [InlineData("Beta", "ServiceConfigLink", "Beta v.1.0.0.999")]
        [InlineData("EGT", "ServiceConfigLink_Egt", "Ev.1.0.0.999")]
        public void VersionLabelAndConfigLinkFollowConfigUrlType(string type, string link, string label)
        {
            var run = new GameRun { Inspector = { ["ConfigUrlType"] = type } };
            foreach (var key in new[] { "ServiceConfigLink", "ServiceConfigLink_Egt", "ServiceConfigLink_Release" })
            {
                // Only the link matching the type serves the maintenance file. The others point at
                // wrong.json, which must never be requested.
                run.Inspector[key] = GameRun.Url(key == link ? Maintenance : "wrong.json");
            }
            var output = run.Run("wait MessageBox", "dump");

            Assert.Contains("VersionText \"" + label + "\"", output);
            Assert.Contains("[server] http /" + Maintenance, output);
            Assert.DoesNotContain("wrong.json", output);
        }

        [Fact]
        public void FailingConfigUrlRetriesWithTheCountInTheStatus()
        {
            // Within three seconds a missing file is requested at least three times, and the
            // status shows a retry count of at least 2.
            var output = new GameRun { Inspector = { ["ServiceConfigLink_Release"] = GameRun.Url("missing.json") } }.Run("wait 3", "dump");

            Assert.True(GameRun.Count(output, "[server] http /missing.json") >= 3);
            var retry = Regex.Match(GameRun.LastDump(output), @"StatusText ""Loading config from server retry\[(\d+)\]""");
            Assert.True(retry.Success && int.Parse(retry.Groups[1].Value) >= 2);
        }

        [Fact]
        public void EncodedConfigIsDecoded()
        {
            var maintenance = File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data", Maintenance));
            // The encrypted body must be decoded before the maintenance answer takes effect.
            // ServiceContent:: logs the decoded text.
            var output = new GameRun { ServerFiles = { ["service_config.json"] = Studio.Utils.SimpleEncryptDecrypt.Encrypt(maintenance) } }.Run("wait MessageBox", "dump");

            Assert.Contains("ServiceContent:: {", output);
            Assert.Contains(MaintenanceMessage, output);
        }

        [Theory]
        [InlineData("", "Lỗi config 1 (version:999)")]
        [InlineData("{\"code\": 1}", "Lỗi config 2 (version:999)")]
        public void EmptyBodyOrCode1ShowsTheConfigErrorAndRetriesOnClose(string body, string message)
        {
            // An empty body gives config error 1, and {"code": 1} gives error 2. Closing the box
            // triggers exactly one further request, and the status then reads retry[1].
            var output = new GameRun { ServerFiles = { ["service_config.json"] = body } }
                .Run("wait MessageBox", "dump", "click MessageBox/CloseButton", "wait 1.5", "wait MessageBox", "dump");
            // Splits the output at the first click, so the counts before and after it are the
            // requests before and after the close.
            var closed = output.IndexOf("> click", StringComparison.Ordinal);

            Assert.Equal(1, GameRun.Count(output.Substring(0, closed), "[server] http /service_config.json"));
            Assert.Contains("Text \"" + message + "\"", output.Substring(0, closed));
            Assert.Equal(1, GameRun.Count(output.Substring(closed), "[server] http /service_config.json"));
            Assert.Contains("Text \"" + message + "\"", GameRun.LastDump(output));
            Assert.Contains("retry[1]", GameRun.LastDump(output));
        }

        [Theory]
        [InlineData("Online", "ServiceConfigLink_Release")]
        [InlineData("EGT", "ServiceConfigLink_Egt")]
        public void DifferentServiceConfigUrlRedirects(string type, string link)
        {
            var redirect = new JObject { ["service_config_url"] = GameRun.Url(Maintenance) }.ToString();
            // The first answer only names another URL in service_config_url. The game requests it
            // with the same query, and its maintenance answer then applies, for both the Online
            // and EGT links.
            var output = new GameRun { Inspector = { ["ConfigUrlType"] = type, [link] = GameRun.Url("service_config.json") }, ServerFiles = { ["service_config.json"] = redirect } }
                .Run("wait MessageBox", "dump");

            Assert.Contains("[server] http /service_config.json {\"gameVersion\":\"999\"", output);
            Assert.Contains("[server] http /" + Maintenance + " {\"gameVersion\":\"999\"", output);
            Assert.Contains(MaintenanceMessage, output);
        }

        [Fact]
        public void EmptyLocalAssetPathShowsTheStorageMessageAndQuitsOnClose()
        {
            // With broken storage, start-up shows the storage message without requesting the
            // service config, and closing the box ends the run.
            var output = new GameRun { BrokenStorage = true }.Run("wait MessageBox", "dump", "click MessageBox/CloseButton", "wait 1.5", "dump");

            Assert.Contains("Text \"Thiết bị gặp sự cố lưu trữ dữ liệu. Vui lòng restart lại thiết bị.\"", output);
            Assert.DoesNotContain("[server] http /service_config", output);
            Assert.Equal(1, GameRun.Count(output, "> dump"));
        }

        [Fact]
        public void MaintenanceShowsItsMessageAndQuitsOnClose()
        {
            // Maintenance stops start-up before any bundle is requested, and closing the box ends
            // the run.
            var output = StopsAtMaintenance().Run("wait MessageBox", "dump", "click MessageBox/CloseButton", "wait 1.5", "dump");

            Assert.Contains(MaintenanceMessage, output);
            Assert.DoesNotContain("[server] http /bundles/", output);
            Assert.Equal(1, GameRun.Count(output, "> dump"));
        }

        [Fact]
        public void ForcedUpdateShowsItsMessageAndOpensItsUrlOnClose()
        {
            var config = GameRun.Config(new JObject
            {
                ["force_update_game"] = 1,
                ["force_update_game_message"] = "A new version is out",
                ["force_update_game_url"] = "http://127.0.0.1/store",
            });
            // Closing the forced-update box opens its URL without loading bundles. The run
            // continues, so both dumps appear.
            var output = new GameRun { ServerFiles = { ["service_config.json"] = config } }
                .Run("wait MessageBox", "dump", "click MessageBox/CloseButton", "wait 1", "dump");

            Assert.Contains("Text \"A new version is out\"", output);
            Assert.Contains("OpenURL: http://127.0.0.1/store", output);
            Assert.DoesNotContain("[server] http /bundles/", output);
            Assert.Equal(2, GameRun.Count(output, "> dump"));
        }
    }
}
