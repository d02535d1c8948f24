/*
 * Runs the sample service config, optionally patched by a JObject of key changes, through
 * ServiceConfigData.Parse. Each test checks both the returned object and the process-wide
 * BCConfig, BCCache and BCModel state that Parse and the lock checks read or write. That state is
 * static and shared across tests, so each test first sets the fields it will assert on. This way a
 * value left by an earlier test cannot make a check pass by accident.
 */
using Newtonsoft.Json.Linq;
using Studio;
using Xunit;

namespace Game.Tests
{
    // ServiceConfigData.Parse on the sample service config, called directly (BCConfig and BCCache are this process's own).
    public class ServiceConfigDataTests
    {
        /// <summary>
        /// A null changes is replaced by an empty JObject before GameRun.Config builds the JSON
        /// text, which Utils.JsonToDictionary turns into the dictionary Parse takes.
        /// </summary>
        static Dictionary<string, object> Sample(JObject changes = null) => Utils.JsonToDictionary(GameRun.Config(changes ?? new JObject()));

        [Fact]
        public void ParseReadsTheConfigIntoItselfAndBCConfig()
        {
            // Seeded with an entry the expected list lacks, so the later assertion shows Parse
            // replaces the list rather than adding to it.
            BCConfig.Api.SmartfoxSendIgnoreCommandList = new List<string> { "OLD" };
            // An empty notification project number is supplied so the last assertion can show it
            // leaves NotificationProjectNumber null.
            var config = new ServiceConfigData().Parse(Sample(new JObject { ["one_signal_notification_project_number"] = "" }));

            Assert.Equal(("Android", "1.0.0", true, "google"), (config.Device, config.Version, config.CanGoGame, config.IapType));
            Assert.Equal("http://127.0.0.1:${HTTP_PORT}/bundles/", config.AssetBundleUrl);
            Assert.Equal(new[] { "en", "vn" }, config.LanguageList);
            Assert.False(config.IsMaintainServer || config.forceUpdateGame);
            Assert.Equal(1, config.MaxThread);
            Assert.Equal("http://127.0.0.1:${HTTP_PORT}/ws", BCConfig.Api.WebUrl);
            Assert.Equal("standin", BCConfig.Api.MGName);
            Assert.Equal(new[] { "USER_FIRE", "USER_CATCH_FISH", "USE_SKILL_CATCH_FISH" }, BCConfig.Api.SmartfoxSendIgnoreCommandList);
            Assert.Null(BCConfig.NotificationProjectNumber);
        }

        [Theory]
        [InlineData("Dev", "dev")]
        [InlineData("QC", "qc")]
        [InlineData("Online", "online")]
        [InlineData("Server", "before")]
        public void DataConfigUrlFollowsTheResourceConfigType(string type, string url)
        {
            // Every case starts from "before". Dev, QC and Online pick their own dataconfigurl_
            // value, while Server has no matching key, so "before" must survive Parse.
            BCConfig.Api.ResourceConfigType = Enum.Parse<EnumResourceConfigType>(type);
            BCConfig.Api.DataConfigUrl = "before";
            new ServiceConfigData().Parse(Sample(new JObject { ["dataconfigurl_dev"] = "dev", ["dataconfigurl_qc"] = "qc", ["dataconfigurl_online"] = "online" }));

            Assert.Equal(url, BCConfig.Api.DataConfigUrl);
        }

        [Fact]
        public void MissingOptionalKeysKeepTheDefaults()
        {
            // A zero request_time_out, checked against the preset 7, shows that zero does not
            // overwrite the timeout, alongside the three removed keys.
            var data = Sample(new JObject { ["request_time_out"] = 0 });
            foreach (var key in new[] { "max_thread", "is_use_multiple_shot_in_battle", "is_use_multiple_shot_in_pk" })
            {
                data.Remove(key);
            }
            BCConfig.Api.RequestTimeOut = 7;
            // Both flags start false, so the final assertion that both are true shows Parse sets
            // them even with their keys removed.
            BCConfig.Api.IsUseMultipleShotInBattle = BCConfig.Api.IsUseMultipleShotInPK = false;
            var config = new ServiceConfigData().Parse(data);

            Assert.Equal(1, config.MaxThread);
            Assert.Equal(7, BCConfig.Api.RequestTimeOut);
            Assert.True(BCConfig.Api.IsUseMultipleShotInBattle && BCConfig.Api.IsUseMultipleShotInPK);
        }

        [Fact]
        public void EachParseAddsTheLimitFunctionsToTheDataConfig()
        {
            // Init resets the cache first. Two parses of data with one limit entry then yield two
            // Wheel names, showing each parse appends to LimitFunction instead of replacing it.
            BCCache.Api.Init();
            var data = Sample(new JObject { ["limit_function"] = new JArray(new JObject { ["function_name"] = "Wheel", ["type"] = 1 }) });
            new ServiceConfigData().Parse(data);
            new ServiceConfigData().Parse(data);

            Assert.Equal(new[] { "Wheel", "Wheel" }, BCCache.Api.DataConfig.LimitFunction.Select(f => f.FunctionName));
        }

        [Fact]
        public void LockedFunctionsNeedLevelAndVipLevel()
        {
            var config = new ServiceConfigData().Parse(Sample(new JObject
            {
                ["gioi_han_tinh_nang_data"] = new JArray(new JObject { ["function_name"] = "PK", ["hidden_type"] = "disable", ["level_unlock"] = 10, ["vip_level_unlock"] = 2 }),
            }));
            // Level 15 meets the required 10, but VIP 1 is below the required 2, so PK stays
            // locked. A name with no lock entry counts as unlocked.
            var player = BCModel.Api.Player.InfoBase;
            player.Level = 15;
            player.VIPLevel = 1;

            Assert.Equal(HiddenType.disable, config.GetLockedFunction("PK").hiddenType);
            Assert.False(config.IsUnlockedFunction("PK"));
            Assert.True(config.IsUnlockedFunction("Unknown"));
            // Raising VIP to 2 has no effect until ReloadLimitFunction recomputes the locks from
            // the current player.
            player.VIPLevel = 2;
            Assert.False(config.IsUnlockedFunction("PK"));
            config.ReloadLimitFunction();
            Assert.True(config.IsUnlockedFunction("PK"));
        }

        [Theory]
        [InlineData(true, false, 0, false)]
        [InlineData(true, true, 0, true)]
        [InlineData(false, false, 1, false)]
        public void Show18WarningOnlyTurnsReviewOffForRemoteResources(bool review, bool local, int warning, bool expected)
        {
            // With IsShow18Warning 0, a remote resource turns review off while a local one keeps
            // it on. With 1, review stays as it was set, false here.
            BCConfig.Api.IsReview = review;
            BCResource.Api.IsLocalResource = local;
            new ServiceConfigData().Parse(Sample(new JObject { ["IsShow18Warning"] = warning }));

            Assert.Equal(expected, BCConfig.Api.IsReview);
        }
    }
}
