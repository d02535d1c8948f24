/*
 * Checks the start-up after the service config from GameRun output: the order of bundle and data
 * requests, download progress, the failure paths, the local-resource path and the fish-hook
 * branch, plus a scan that every text key named in src has an English entry. SampleStartUp runs
 * the default start-up once and IClassFixture hands its output to every test in the class; tests
 * that need other server files or inspector values start their own run. InOrder is the shared
 * check for ordering.
 */
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Game.Tests
{
    // The sample start-up, run once for the tests that read it.
    public class SampleStartUp
    {
        /// <summary>
        /// Runs until the Login view appears, then dumps the hierarchy.
        /// </summary>
        public readonly string Output = new GameRun().Run("wait Login", "dump");
    }

    // After the service config: asset bundles, the atlas, BCLoading and the hand-off.
    public class ResourceTests : IClassFixture<SampleStartUp>
    {
        readonly string sample;

        public ResourceTests(SampleStartUp startUp)
        {
            sample = startUp.Output;
        }

        /// <summary>
        /// Each search resumes at the start of the previous match, not after it, so texts must
        /// appear in the given order and a repeated text can match the same place twice.
        /// </summary>
        static void InOrder(string output, params string[] texts)
        {
            var at = 0;
            foreach (var text in texts)
            {
                at = output.IndexOf(text, at, StringComparison.Ordinal);
                Assert.True(at >= 0, "missing, or out of order: " + text);
            }
        }

        // Each whole key the code names (a prefix that data completes ends in "_") has its text in the sample language
        // table, but the start-up's own texts (BCConfig's first localize, shown before the table loads).
        [Fact]
        public void EveryKeyTheCodeNamesHasItsText()
        {
            // All C# sources under src are joined into one string for the regex scans.
            var code = string.Concat(Directory.GetFiles(Path.Combine(GameRun.Root, "src"), "*.cs", SearchOption.AllDirectories).Select(File.ReadAllText));
            var en = JObject.Parse(File.ReadAllText(Path.Combine(GameRun.Root, "stubs/Server/data/resource/language.json")))["en"];
            // Keys passed to GetFirstLocalize are shown before the table loads, so they are left
            // out of the check.
            var firstLocalize = Regex.Matches(code, @"GetFirstLocalize\(""(\w+)""\)").Select(m => m.Groups[1].Value);

            // The pattern takes quoted literals starting "ID_" and ending in a letter or digit, so
            // "ID_GUI_PK_BUTTON" is checked while a prefix such as "ID_FOO_" is skipped.
            Assert.Empty(Regex.Matches(code, @"""(ID_\w*[A-Za-z0-9])""").Select(m => m.Groups[1].Value).Except(firstLocalize).Where(key => en[key] == null));
        }

        [Fact]
        public void BundlesDownloadWithProgress()
        {
            // bundles.json is fetched first, then each bundle it lists in turn.
            InOrder(sample, "[server] http /bundles/bundles.json", "[server] http /bundles/atlas", "[server] http /bundles/views", "[server] http /bundles/effects");
            // Three bundles give progress in thirds: 33%, 67%, 100%.
            InOrder(sample, "Download status: Updating data", "Download progress: 33%", "Download progress: 67%", "Download progress: 100%");
            // A clean download leaves the error text empty.
            Assert.Contains("ErrorText \"\"", sample);
        }

        [Fact]
        public void FailedBundleShowsTheErrorStatus()
        {
            // Four listed bundles, one of which the server does not have.
            var output = new GameRun { ServerFiles = { ["bundles/bundles.json"] = "{\"bundles\": [\"atlas\", \"missing\", \"views\", \"effects\"]}" } }.Run("wait Login", "dump");

            // The failing bundle's name leads the error, followed by any message.
            Assert.Matches("ErrorText \"missing :: .+\"", output);
            // Progress still moves in quarters through the failed bundle to 100%.
            InOrder(output, "Download progress: 25%", "Download progress: 50%", "Download progress: 75%", "Download progress: 100%");
            // A failed bundle does not stop start-up from reaching BCGameService.Init.
            Assert.Contains("BCGameService.Init", output);
        }

        [Fact]
        public void MissingAtlasShowsDownloadFailAndItsCloseRerunsInitResource()
        {
            const string fail = "Text \"Khởi tạo dữ liệu thất bại. Vui lòng tải lại dữ liệu!\"";
            // An atlas with no assets makes initialisation fail; closing the box runs it again,
            // and the second wait catches the box shown anew.
            var output = new GameRun { ServerFiles = { ["bundles/atlas"] = "{\"assets\": {}}" } }
                .Run("wait MessageBox", "dump", "click MessageBox/CloseButton", "wait 2", "wait MessageBox", "dump");

            Assert.Contains(fail, output);
            Assert.Contains(fail, GameRun.LastDump(output));
            // The rerun starts again from bundles.json, so it is fetched twice.
            Assert.Equal(2, GameRun.Count(output, "[server] http /bundles/bundles.json"));
            // The failure stops start-up before the data config and Init.
            Assert.DoesNotContain("[server] http /data_config.json", output);
            Assert.DoesNotContain("BCGameService.Init", output);
        }

        [Fact]
        public void LocalResourcesUseTheInspectorAtlas()
        {
            // With the inspector's Resource set to Local no bundle is downloaded.
            var output = new GameRun { Inspector = { ["Resource"] = "Local" } }.Run("wait Login", "dump");

            Assert.DoesNotContain("[server] http /bundles/", output);
            // The atlas comes from the inspector and appears at the top level of the dump.
            Assert.Contains("\n_AtlasUI", GameRun.LastDump(output));
            Assert.Contains("BCGameService.Init", output);
        }

        [Fact]
        public void LoadingLoadsTheDataConfigAndTheLanguageTable()
        {
            // The data config and the language table load only after the last bundle and before
            // Init.
            InOrder(sample, "[server] http /bundles/effects", "[server] http /data_config.json", "[server] http /resource/language.json", "BCGameService.Init");
            // Processing restarts progress at 0% and reaches 50% after the data config.
            InOrder(sample, "Download status: Processing data", "Download progress: 0%", "[server] http /data_config.json", "Download progress: 50%", "Download progress: 100%");
            Assert.DoesNotContain("BCLoading ", sample);
        }

        [Fact]
        public void FishHookShowsFishHookGoInsteadOfTheLobby()
        {
            // A service config with is_play_fish_hook set to 1.
            var config = GameRun.Config(new JObject { ["is_play_fish_hook"] = 1 });
            var output = new GameRun { ServerFiles = { ["service_config.json"] = config } }.Run("wait FishHook_NameView", "dump");
            var dump = GameRun.LastDump(output);

            Assert.Contains("[server] http /resource/language.json", output);
            // The fish-hook objects nest in this order, ahead of DownloadStatus.
            InOrder(dump, "\n  FishHookGo", "\n    LoginObject", "\n    FishHook_NameView", "\n  DownloadStatus");
            Assert.DoesNotContain("GamePlayObject", dump);
            Assert.DoesNotContain("LoadingContainerGo", dump);
            // Neither the lobby nor Init is reached on this branch.
            Assert.DoesNotContain("BCGameService.Init", output);
        }

        [Fact]
        public void OtherwiseBCGameControllerInitRuns()
        {
            // Init is followed by CheckFirstOpen and then the view helper in the BC2D scene.
            InOrder(sample, "BCGameService.Init", "BCGameService.CheckFirstOpen", "BCViewHelper is up in scene BC2D");
            InOrder(GameRun.LastDump(sample), "\nBCViewHelper", "  Main", "  Popup");
            Assert.DoesNotContain("FishHookGo", sample);
        }
    }
}
