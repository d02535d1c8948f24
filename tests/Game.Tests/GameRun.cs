/*
 * Builds and runs one isolated game session in a fresh temp folder, then returns everything the
 * host printed. Run copies the sample server data and overwrites files from ServerFiles. It seeds
 * prefs and rewrites the chosen settings file so that its paths point into that folder or back at
 * Root. It then passes the settings and input files to Player.Host.Run. Callers set the public
 * fields before calling Run, and PrefsAfter is only filled by Run. The static helpers build
 * service configs and cut the printed log at its "> dump" markers, and test parallelization is
 * switched off for the whole assembly.
 */
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // One run of the game as the host lays it out: the sample settings (stubs/Player/settings.json) with a variant's
    // inspector values, a copy of the sample server data (stubs/Server/data) with files replaced, a server script,
    // its own data folder (PlayerPrefs) and an input script.
    public class GameRun
    {
        /// <summary>
        /// Found once per process by FindRoot, starting from the test binary's folder.
        /// </summary>
        public static readonly string Root = FindRoot(AppContext.BaseDirectory);

        /// <summary>
        /// Relative to Root; tests swap in other sample settings files beside it.
        /// </summary>
        public string SettingsFile = "stubs/Player/settings.json";
        /// <summary>
        /// Merged over the settings' Studio.BC.GameActivator inspector object, so its keys override
        /// or add to the sample's.
        /// </summary>
        public JObject Inspector = new JObject();
        /// <summary>
        /// Keys are paths relative to the copied server data folder; each value is written after
        /// the copy, so it replaces a sample file of the same path or adds a new one.
        /// </summary>
        public Dictionary<string, string> ServerFiles = new Dictionary<string, string>();
        /// <summary>
        /// Relative to Root and used only while ScriptText is null.
        /// </summary>
        public string Script = "stubs/Server/scripts/lobby.json";
        /// <summary>
        /// When set, written to script.json in the run folder and used instead of Script.
        /// </summary>
        public string ScriptText;
        /// <summary>
        /// Null writes no PlayerPrefs.json, so the run starts with an empty data folder.
        /// </summary>
        public JObject Prefs;
        /// <summary>
        /// Read back after the host returns, before the folder is deleted; null when the run left
        /// no PlayerPrefs.json.
        /// </summary>
        public JObject PrefsAfter;
        /// <summary>
        /// When true, an empty file is written at data/Asset2D before the run.
        /// </summary>
        public bool BrokenStorage;

        // The sample data folder's prefs (a saved login), to seed a run with.
        public static JObject SamplePrefs => JObject.Parse(File.ReadAllText(Path.Combine(Root, "stubs/Player/data/PlayerPrefs.json")));

        // The printed log of the run.
        public string Run(params string[] input)
        {
            // A unique folder per run, removed in the finally block even when the host throws.
            var dir = Directory.CreateTempSubdirectory("game-tests-").FullName;
            try
            {
                // The copy comes first so that the ServerFiles writes below overwrite it.
                CopyFolder(Path.Combine(Root, "stubs/Server/data"), Path.Combine(dir, "server"));
                foreach (var file in ServerFiles)
                {
                    Write(Path.Combine(dir, "server", file.Key), file.Value);
                }
                if (Prefs != null)
                {
                    Write(Path.Combine(dir, "data/PlayerPrefs.json"), Prefs.ToString());
                }
                if (BrokenStorage)
                {
                    Write(Path.Combine(dir, "data/Asset2D"), "");
                }
                // The sample settings are read fresh each run and only the in-memory copy is
                // edited, so the sample file itself never changes.
                var settings = JObject.Parse(File.ReadAllText(Path.Combine(Root, SettingsFile)));
                settings["dataFolder"] = "data";
                settings.Remove("freshData");
                // The scene is made absolute because the rewritten settings file no longer sits
                // beside the sample's scene.
                settings["scene"] = Path.Combine(Root, "stubs/Player", (string)settings["scene"]);
                settings["server"]["data"] = "server";
                // Script is resolved against Root, while ScriptText is referred to by its bare
                // file name in the run folder.
                settings["server"]["script"] = ScriptText == null ? Path.Combine(Root, Script) : "script.json";
                if (ScriptText != null)
                {
                    Write(Path.Combine(dir, "script.json"), ScriptText);
                }
                ((JObject)settings["inspector"]["Studio.BC.GameActivator"]).Merge(Inspector);
                Write(Path.Combine(dir, "settings.json"), settings.ToString());
                // One input command per line.
                Write(Path.Combine(dir, "input.txt"), string.Join("\n", input));
                var output = new StringWriter();
                // The writer is wrapped with TextWriter.Synchronized so that writes from more than
                // one thread are serialised into the same StringWriter.
                Player.Host.Run(new[] { Path.Combine(dir, "settings.json"), Path.Combine(dir, "input.txt") }, TextWriter.Synchronized(output));
                var prefs = Path.Combine(dir, "data/PlayerPrefs.json");
                // Must be read here, inside the try, because the finally block deletes the folder.
                PrefsAfter = File.Exists(prefs) ? JObject.Parse(File.ReadAllText(prefs)) : null;
                return output.ToString();
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        // The sample service config with some keys changed.
        public static string Config(JObject changes, string sample = "service_config.json")
        {
            // sample names another file under stubs/Server/data to start from.
            var config = JObject.Parse(File.ReadAllText(Path.Combine(Root, "stubs/Server/data", sample)));
            // Arrays are replaced whole rather than concatenated, so a list in changes is the
            // entire new list.
            config.Merge(changes, new JsonMergeSettings { MergeArrayHandling = MergeArrayHandling.Replace });
            return config.ToString();
        }

        /// <summary>
        /// The port stays as the literal ${HTTP_PORT} text in the returned string.
        /// </summary>
        public static string Url(string path) => "http://127.0.0.1:${HTTP_PORT}/" + path;

        /// <summary>
        /// Regex.Escape makes text literal, and matches don't overlap, so Count("aaa", "aa") is 1.
        /// </summary>
        public static int Count(string output, string text) => Regex.Matches(output, Regex.Escape(text)).Count;

        // What the index-th "dump" printed (from 1).
        public static string Dump(string output, int index) => output.Split("> dump")[index];

        // What the last "dump" printed.
        public static string LastDump(string output) => output.Substring(output.LastIndexOf("> dump", StringComparison.Ordinal));

        static void Write(string path, string text)
        {
            // Creates missing parent folders, so keys like "a/b.json" work.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        static void CopyFolder(string from, string to)
        {
            foreach (var file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                // Keeps the subfolder layout; File.Copy does not overwrite, which holds here
                // because the target folder is new.
                var copy = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(copy));
                File.Copy(file, copy);
            }
        }

        /// <summary>
        /// Recurses up one folder at a time; at a drive root GetDirectoryName gives null and
        /// Path.Combine throws, so a missing stubs tree fails loudly.
        /// </summary>
        static string FindRoot(string dir) => File.Exists(Path.Combine(dir, "stubs/Player/settings.json")) ? dir : FindRoot(Path.GetDirectoryName(dir));
    }
}
