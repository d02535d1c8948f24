// Stand-in for the game's servers: files and web-service commands over HTTP, and the game socket, all answered from a script.
//
// On 127.0.0.1 only. HTTP: GET or POST of a path serves that file of the data folder; a POST whose body is a JSON
// object with a "command" field (as is, or in the game's message encoding: "poklhbmnqweopk" + Base64 of the UTF-8
// JSON) is a web-service command, answered from the script, encoded when the request was. Socket: the Sfs2X
// stand-in's protocol (stubs/Sfs2X/SmartFox.cs), one JSON message per line.
//
// The script is JSON; ${HTTP_PORT} and ${SOCKET_PORT} in it, as in every text file served, become the actual ports.
// {
//   "web": { "<command>": {reply} },             a command not listed answers {"ec": 1}
//   "socket": {
//     "login": {} | {"error": true},             LOGIN (optional "reconnection_seconds") or LOGIN_ERROR; default LOGIN
//     "join": {} | {"error": true},              ROOM_JOIN (optional room "id", default 1) or ROOM_JOIN_ERROR
//     "replies": { "<cmd>": {params} },          the EXTENSION_RESPONSE of that cmd; null or not listed: no reply
//     "after_login": [action...], "after_join": [action...], "after": { "<cmd>": [action...] }
//   },
//   "zones": { "<zone>": { as "socket" } },      a connection logging into a listed zone ($login "zone") is answered
//                                                from its part, lists counted apart; any other from "socket"
//   "after_web": { "<command>": [action...] }    done after that web reply on each connection answered from "socket"
// }
// A {reply}, login, join or {params} may be given as a list: each request takes the next item, the last repeats.
// action: { "delay": seconds after the previous action (optional), and one of
//   "push": "<cmd>", "params": {...}    an EXTENSION_RESPONSE nobody asked for ("lobby": true: on each connection
//                                       answered from "socket" instead, e.g. after a battle zone's command)
//   "privmsg": "<text>", "from": <user id>, "params": {...}   a private message from that user (PRIVATE_MESSAGE)
//   "join": "<room>"                    the server joins the user to a room (as a server-side join): as "join" above
//   "close": "<reason>"                 drops the connection; the client reports CONNECTION_LOST with this reason
//   "event": "retry" | "resume"         CONNECTION_RETRY / CONNECTION_RESUME }
// On the socket whole numbers go as INT (LONG beyond its range), other numbers as DOUBLE, {"$float": n} as FLOAT,
// other objects as SFSObject and lists as SFSArray. A string "$now", "$now+<ms>" or "$now-<ms>" in a web reply or in
// anything sent on the socket becomes, when sent, the current Unix time in milliseconds plus or minus ms (a LONG).
// Pings are answered; every other request goes to Log as "[server] <channel> <command> <params>", the params as plain
// JSON: channel http (a file: its path and query), web (a command and its fields) or socket, whatever the zone (an
// extension command and its params, or $login, $join, $logout, $pubmsg, $privmsg, $uvars and the request's fields).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Server
{
    public class GameServer : IDisposable
    {
        private const string EncodingPrefix = "poklhbmnqweopk";

        private readonly string dataFolder;
        private readonly string scriptPath;
        private readonly List<Connection> connections = new List<Connection>();
        private HttpListener http;
        private TcpListener socket;
        private Script script;

        public GameServer(string dataFolder, string scriptPath, int httpPort = 0, int socketPort = 0)
        {
            this.dataFolder = Path.GetFullPath(dataFolder);
            this.scriptPath = scriptPath;
            HttpPort = httpPort;
            SocketPort = socketPort;
        }

        public int HttpPort { get; private set; }

        public int SocketPort { get; private set; }

        /// <summary>Called with each request received.</summary>
        public Action<string> Log { get; set; }

        public void Start()
        {
            socket = new TcpListener(IPAddress.Loopback, SocketPort);
            socket.Start();
            SocketPort = ((IPEndPoint)socket.LocalEndpoint).Port;
            if (HttpPort == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                HttpPort = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + HttpPort + "/");
            http.Start();
            script = new Script(Fill(File.ReadAllText(scriptPath)));
            Task.Run(ServeHttp);
            Task.Run(AcceptSockets);
        }

        public void Dispose()
        {
            http?.Close();
            socket?.Stop();
            Connection[] open;
            lock (connections)
            {
                open = connections.ToArray();
            }
            foreach (var c in open)
            {
                c.Close();
            }
        }

        private string Fill(string text)
        {
            return text.Replace("${HTTP_PORT}", HttpPort.ToString()).Replace("${SOCKET_PORT}", SocketPort.ToString());
        }

        private void Record(string channel, string command, Dictionary<string, object> parameters)
        {
            Log?.Invoke("[server] " + channel + " " + command + " " + JsonConvert.SerializeObject(parameters));
        }

        private async Task ServeHttp()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await http.GetContextAsync();
                }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = Uri.UnescapeDataString(request.Url.AbsolutePath);
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
            {
                body = reader.ReadToEnd();
            }
            var encoded = false;
            var command = request.HttpMethod == "POST" ? ReadCommand(body, out encoded) : null;
            var name = (string)command?["command"];
            byte[] content;
            if (command != null)
            {
                command.Remove("command");
                Record("web", name, (Dictionary<string, object>)Json.ToPlain(command));
                var reply = Json.Now(script.Next("web", name) as JObject ?? new JObject { ["ec"] = 1 }).ToString(Formatting.None);
                if (encoded)
                {
                    reply = EncodingPrefix + Convert.ToBase64String(Encoding.UTF8.GetBytes(reply));
                }
                response.ContentType = "application/json; charset=utf-8";
                content = Encoding.UTF8.GetBytes(reply);
            }
            else
            {
                var query = request.QueryString;
                Record("http", path, query.AllKeys.Where(k => k != null).ToDictionary(k => k, k => (object)query[k]));
                var file = Path.GetFullPath(Path.Combine(dataFolder, path.TrimStart('/')));
                if (file.StartsWith(dataFolder + Path.DirectorySeparatorChar) && File.Exists(file))
                {
                    content = File.ReadAllBytes(file);
                    if (Array.IndexOf(content, (byte)0) < 0)
                    {
                        content = Encoding.UTF8.GetBytes(Fill(Encoding.UTF8.GetString(content)));
                    }
                }
                else
                {
                    response.StatusCode = 404;
                    content = new byte[0];
                }
            }
            response.ContentLength64 = content.Length;
            response.OutputStream.Write(content, 0, content.Length);
            response.Close();
            if (command != null)
            {
                Connection[] open;
                lock (connections)
                {
                    open = connections.Where(c => c.InLobby).ToArray();
                }
                foreach (var c in open)
                {
                    _ = c.Perform(script.Actions("after_web", name));
                }
            }
        }

        // The command object of a web-service body, or null; a form-url-encoded body is decoded first.
        private static JObject ReadCommand(string body, out bool encoded)
        {
            var text = body.Trim();
            if (!text.StartsWith("{") && !text.StartsWith(EncodingPrefix))
            {
                text = WebUtility.UrlDecode(text);
            }
            encoded = text.StartsWith(EncodingPrefix);
            try
            {
                if (encoded)
                {
                    text = Encoding.UTF8.GetString(Convert.FromBase64String(text.Substring(EncodingPrefix.Length)));
                }
                return Json.Parse(text) is JObject obj && obj["command"] != null ? obj : null;
            }
            catch (Exception e) when (e is JsonException || e is FormatException)
            {
                return null;
            }
        }

        private async Task AcceptSockets()
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = await socket.AcceptTcpClientAsync();
                }
                catch (Exception e) when (e is SocketException || e is ObjectDisposedException || e is InvalidOperationException)
                {
                    return;
                }
                var connection = new Connection(this, client);
                lock (connections)
                {
                    connections.Add(connection);
                }
                _ = Task.Run(connection.Run);
            }
        }

        private class Connection
        {
            private readonly GameServer server;
            private readonly TcpClient client;
            private readonly StreamWriter writer;
            private volatile string[] part = { "socket" };
            private bool closed;

            public Connection(GameServer server, TcpClient client)
            {
                this.server = server;
                this.client = client;
                writer = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\n" };
            }

            public void Run()
            {
                try
                {
                    var reader = new StreamReader(client.GetStream());
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        var message = (JObject)Json.Parse(line);
                        Handle((string)message["t"], (JObject)message["p"]);
                    }
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is JsonException)
                {
                }
                Close();
            }

            /// <summary>Answered from the script's "socket" part (not a zone's).</summary>
            public bool InLobby => part.Length == 1;

            public void Close()
            {
                lock (writer)
                {
                    closed = true;
                    client.Close();
                }
                lock (server.connections)
                {
                    server.connections.Remove(this);
                }
            }

            private void Handle(string kind, JObject typedFields)
            {
                if (kind == "ping")
                {
                    Send("pong", new JObject());
                    return;
                }
                var fields = Json.FromTyped(typedFields);
                var script = server.script;
                if (kind != "ext")
                {
                    server.Record("socket", "$" + kind, fields);
                }
                switch (kind)
                {
                    case "login":
                        var zone = fields.TryGetValue("zone", out var z) ? z as string : null;
                        part = zone != null && script.Next("zones", zone) is JObject ? new[] { "zones", zone } : new[] { "socket" };
                        var login = script.Next(At("login")) as JObject ?? new JObject();
                        if (login["error"] != null)
                        {
                            Send("login_error", new JObject());
                            break;
                        }
                        Send("login", new JObject { ["reconnectionSeconds"] = login["reconnection_seconds"] ?? 0 });
                        _ = Perform(script.Actions(At("after_login")));
                        break;
                    case "join":
                        Join(fields["room"]?.ToString());
                        break;
                    case "ext":
                        var cmd = (string)fields["cmd"];
                        server.Record("socket", cmd, fields["params"] as Dictionary<string, object>);
                        if (script.Next(At("replies", cmd)) is JObject reply)
                        {
                            Send("ext", new JObject { ["cmd"] = cmd, ["params"] = reply });
                        }
                        _ = Perform(script.Actions(At("after", cmd)));
                        break;
                    case "logout":
                        Send("logout", new JObject());
                        break;
                }
            }

            private void Join(string room)
            {
                var join = server.script.Next(At("join")) as JObject ?? new JObject();
                if (join["error"] != null)
                {
                    Send("join_error", new JObject());
                    return;
                }
                Send("join", new JObject { ["id"] = join["id"] ?? 1, ["name"] = room });
                _ = Perform(server.script.Actions(At("after_join")));
            }

            // A path of the script under this connection's part.
            private string[] At(params string[] names)
            {
                return part.Concat(names).ToArray();
            }

            // Runs in order; everything up to the first delay is sent before the next request is read.
            public async Task Perform(JArray actions)
            {
                foreach (var action in actions.OfType<JObject>())
                {
                    var delay = (double?)action["delay"] ?? 0;
                    if (delay > 0)
                    {
                        await Task.Delay(TimeSpan.FromSeconds(delay));
                    }
                    if (action["push"] != null)
                    {
                        var to = new[] { this };
                        if ((bool?)action["lobby"] == true)
                        {
                            lock (server.connections)
                            {
                                to = server.connections.Where(c => c.InLobby).ToArray();
                            }
                        }
                        foreach (var c in to)
                        {
                            c.Send("ext", new JObject { ["cmd"] = action["push"], ["params"] = action["params"] ?? new JObject() });
                        }
                    }
                    else if (action["privmsg"] != null)
                    {
                        Send("privmsg", new JObject { ["msg"] = action["privmsg"], ["from"] = action["from"], ["params"] = action["params"] ?? new JObject() });
                    }
                    else if (action["join"] != null)
                    {
                        Join((string)action["join"]);
                    }
                    else if (action["close"] != null)
                    {
                        Send("close", new JObject { ["reason"] = action["close"] });
                        lock (writer)
                        {
                            if (closed)
                            {
                                return;
                            }
                            // The client sees the end of the stream after the reason and closes its side.
                            closed = true;
                            client.Client.Shutdown(SocketShutdown.Send);
                        }
                    }
                    else if (action["event"] != null)
                    {
                        Send((string)action["event"], new JObject());
                    }
                }
            }

            private void Send(string kind, JObject fields)
            {
                var line = new JObject { ["t"] = kind, ["p"] = Json.ToTyped(fields) }.ToString(Formatting.None);
                lock (writer)
                {
                    if (closed)
                    {
                        return;
                    }
                    try
                    {
                        writer.WriteLine(line);
                    }
                    catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                    {
                    }
                }
            }
        }
    }
}
