// Stand-in for the Unity player: starts the stand-in server, lays out the start scene, runs the player loop at ~60 fps and acts on input lines.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Loader;
using System.Threading;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Player
{
    // Settings (JSON; paths relative to the settings file):
    // {
    //   "dataFolder": "data",                              Application.persistentDataPath (PlayerPrefs.json lives there)
    //   "freshData": true,                                 optional: the run works on a temporary copy of the data folder
    //   "scene": "scene.json",                             the start scene (see SceneFile.cs)
    //   "server": {"data": "...", "script": "..."},        optional: the stand-in server (free ports)
    //   "inspector": {"<Full.Script.Type>": {"<field>": value, ...}}   values of the scene's scripts
    //   "appLink": "<url>"                                 optional: the app link Facebook opened the game with
    //   "ads": "Finished" | "Skipped" | "Failed"           optional: what every rewarded ad answers (none: never ready)
    // }
    // ${HTTP_PORT} and ${SOCKET_PORT} in the settings become the server's ports.
    // Input lines: wait <seconds> | wait <path> | click <path> | tap <x> <y> | type <path> <text> | pick <path> <index> | link <url> | dump | quit
    // (wait <path>, click, type and pick wait up to TargetSeconds for an active object at their path)
    public static class Runner
    {
        const float FrameSeconds = 1f / 60f;
        const double TargetSeconds = 20;

        public static int Run(string[] args, TextWriter output)
        {
            var settingsPath = Path.GetFullPath(args[0]);
            var folder = Path.GetDirectoryName(settingsPath);
            var text = File.ReadAllText(settingsPath);
            var settings = JObject.Parse(text);
            EngineLoop.Output = output;
            Server.GameServer server = null;
            string data = Resolve(folder, settings, "dataFolder"), fresh = null;
            if ((bool?)settings["freshData"] == true)
            {
                fresh = Directory.CreateTempSubdirectory("player-data-").FullName;
                foreach (var file in Directory.GetFiles(data))
                {
                    File.Copy(file, Path.Combine(fresh, Path.GetFileName(file)));
                }
                data = fresh;
            }
            if (settings["server"] is JObject s && s["script"] != null)
            {
                server = new Server.GameServer(Resolve(folder, s, "data"), Resolve(folder, s, "script"));
                server.Log = output.WriteLine;
                server.Start();
                settings = JObject.Parse(text.Replace("${HTTP_PORT}", server.HttpPort.ToString()).Replace("${SOCKET_PORT}", server.SocketPort.ToString()));
            }
            try
            {
                AssemblyLoadContext.GetLoadContext(typeof(Runner).Assembly).LoadFromAssemblyName(new AssemblyName("Game"));
                EngineLoop.Start(data);
                Facebook.Unity.FB.AppLinkUrl = (string)settings["appLink"] ?? "";
                UnityEngine.Advertisements.Advertisement.Answer = settings["ads"]?.ToObject<UnityEngine.Advertisements.ShowResult>();
                SceneFile.Load(Resolve(folder, settings, "scene"), settings["inspector"] as JObject ?? new JObject());
                Loop(args.Length > 1 ? File.ReadLines(args[1]).GetEnumerator() : null, output);
                EngineLoop.Shutdown();
            }
            finally
            {
                server?.Dispose();
                if (fresh != null)
                {
                    Directory.Delete(fresh, true);
                }
            }
            return 0;
        }

        static string Resolve(string folder, JObject settings, string key) => settings[key] == null ? null : Path.GetFullPath(Path.Combine(folder, (string)settings[key]));

        static void Loop(System.Collections.Generic.IEnumerator<string> script, TextWriter output)
        {
            var stdin = new BlockingCollection<string>();
            if (script == null)
            {
                var reader = new Thread(() =>
                {
                    string line;
                    while ((line = Console.In.ReadLine()) != null)
                    {
                        stdin.Add(line);
                    }
                    stdin.CompleteAdding();
                }) { IsBackground = true };
                reader.Start();
            }
            var clock = Stopwatch.StartNew();
            double last = 0, waitUntil = 0, giveUpAt = 0;
            string[] pending = null;
            while (!EngineLoop.HasQuit)
            {
                if (pending != null)
                {
                    // A wait for an object, or a click, type or pick whose target is not on screen yet, is tried again each frame, as a player waits for it.
                    bool done = true, lastTry = clock.Elapsed.TotalSeconds >= giveUpAt;
                    EngineLoop.Guard(() => done = Commands.Execute(pending[0], pending[1], output, lastTry));
                    if (done)
                    {
                        pending = null;
                        continue;
                    }
                }
                else if (clock.Elapsed.TotalSeconds >= waitUntil)
                {
                    string line = null;
                    bool ended = script != null ? !script.MoveNext() : stdin.IsCompleted;
                    if (ended)
                    {
                        return;
                    }
                    if (script != null ? (line = script.Current) != null : stdin.TryTake(out line))
                    {
                        line = line.Trim();
                        if (line.Length == 0 || line.StartsWith("#"))
                        {
                            continue;
                        }
                        output.WriteLine("> " + line);
                        var parts = line.Split(new[] { ' ' }, 2);
                        var rest = parts.Length > 1 ? parts[1].Trim() : "";
                        switch (parts[0])
                        {
                            case "wait" when double.TryParse(rest, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var seconds):
                                waitUntil = clock.Elapsed.TotalSeconds + seconds;
                                break;
                            case "quit":
                                return;
                            default:
                                pending = new[] { parts[0], rest };
                                giveUpAt = clock.Elapsed.TotalSeconds + TargetSeconds;
                                continue;
                        }
                        continue;
                    }
                }
                double now = clock.Elapsed.TotalSeconds;
                EngineLoop.Tick((float)(now - last));
                last = now;
                double sleep = last + FrameSeconds - clock.Elapsed.TotalSeconds;
                if (sleep > 0)
                {
                    Thread.Sleep(TimeSpan.FromSeconds(sleep));
                }
            }
        }
    }
}
