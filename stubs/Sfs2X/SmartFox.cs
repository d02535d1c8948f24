// Stand-in for Sfs2X.SmartFox (SmartFoxServer 2X client): TCP to the stand-in server, one JSON message per line.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Protocol;
using Sfs2X.Requests;
using Sfs2X.Util;

namespace Sfs2X
{
    /// <summary>
    /// Each message is {"t": kind, "p": fields}, the fields an SFSObject written by Protocol.Wire. Client to server:
    /// login, logout, join, ext, pubmsg, privmsg, uvars, ping. Server to client: login, login_error, join, join_error,
    /// ext, privmsg, logout, pong, retry, resume, and close (the reason of the disconnection that follows).
    /// </summary>
    public class SmartFox
    {
        private const int LagInterval = 4000;
        private const int LagQueueSize = 10;

        private readonly object sync = new object();
        private readonly Dictionary<string, List<EventListenerDelegate>> listeners = new Dictionary<string, List<EventListenerDelegate>>();
        private readonly Queue<BaseEvent> events = new Queue<BaseEvent>();
        private readonly Queue<int> lags = new Queue<int>();
        private TcpClient client;
        private StreamWriter writer;
        private Timer lagTimer;
        private long pingSent;
        private string closeReason;
        private int reconnectionSeconds;
        private volatile bool connected;

        public bool ThreadSafeMode { get; set; } = true;

        public bool Debug { get; set; }

        public string Version => "1.7.0-standin";

        public bool IsConnected => connected;

        public Room LastJoinedRoom { get; private set; }

        public void Connect(string host, int port)
        {
            var tcp = new TcpClient();
            lock (sync)
            {
                if (client != null) return;
                client = tcp;
                closeReason = null;
            }
            Task.Run(() => Run(tcp, host, port));
        }

        public void Disconnect()
        {
            Lost(client, ClientDisconnectionReason.MANUAL);
        }

        public void Send(IRequest request)
        {
            // Only a BaseRequest can be sent, and any other IRequest throws InvalidCastException.
            // No request is validated first, and while disconnected one is dropped without a log
            // line. The SmartFoxServer client validates each request and logs one it cannot send.
            var r = (BaseRequest)request;
            Write(r.Kind, r.Fields);
        }

        public void EnableLagMonitor(bool enabled)
        {
            lock (sync)
            {
                lagTimer?.Dispose();
                lagTimer = enabled && connected ? new Timer(_ => Ping(), null, LagInterval, LagInterval) : null;
                lags.Clear();
            }
        }

        public int GetReconnectionSeconds()
        {
            return reconnectionSeconds;
        }

        public void AddEventListener(string eventType, EventListenerDelegate listener)
        {
            if (!listeners.TryGetValue(eventType, out var list))
            {
                listeners[eventType] = list = new List<EventListenerDelegate>();
            }
            list.Add(listener);
        }

        public void RemoveEventListener(string eventType, EventListenerDelegate listener)
        {
            if (listeners.TryGetValue(eventType, out var list))
            {
                list.Remove(listener);
            }
        }

        public void RemoveAllEventListeners()
        {
            listeners.Clear();
        }

        public void ProcessEvents()
        {
            BaseEvent[] batch;
            lock (sync)
            {
                batch = events.ToArray();
                events.Clear();
            }
            foreach (var evt in batch)
            {
                Fire(evt);
            }
        }

        private void Run(TcpClient tcp, string host, int port)
        {
            try
            {
                tcp.Connect(host, port);
                lock (sync)
                {
                    if (client != tcp) return;
                    writer = new StreamWriter(tcp.GetStream()) { AutoFlush = true, NewLine = "\n" };
                    connected = true;
                }
            }
            catch (Exception)
            {
                lock (sync)
                {
                    if (client != tcp) return;
                    client = null;
                }
                Dispatch(SFSEvent.CONNECTION, "success", false);
                return;
            }
            Dispatch(SFSEvent.CONNECTION, "success", true);
            try
            {
                var reader = new StreamReader(tcp.GetStream());
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    var msg = Wire.Parse(line);
                    Receive((string)msg["t"], Wire.ReadObject((JObject)msg["p"]));
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is JsonException)
            {
            }
            Lost(tcp, closeReason ?? ClientDisconnectionReason.UNKNOWN);
        }

        private void Receive(string kind, SFSObject p)
        {
            switch (kind)
            {
                case "login":
                    reconnectionSeconds = p.GetInt("reconnectionSeconds");
                    Dispatch(SFSEvent.LOGIN);
                    break;
                case "login_error":
                    Dispatch(SFSEvent.LOGIN_ERROR);
                    break;
                case "join":
                    var room = new SFSRoom(p.GetInt("id"), p.GetUtfString("name"));
                    LastJoinedRoom = room;
                    Dispatch(SFSEvent.ROOM_JOIN, "room", room);
                    break;
                case "join_error":
                    Dispatch(SFSEvent.ROOM_JOIN_ERROR);
                    break;
                case "ext":
                    Dispatch(SFSEvent.EXTENSION_RESPONSE, "cmd", p.GetUtfString("cmd"), "params", p.GetSFSObject("params"));
                    break;
                case "privmsg":
                    Dispatch(SFSEvent.PRIVATE_MESSAGE, "sender", new SFSUser(p.GetInt("from")), "message", p.GetUtfString("msg"), "data", p.GetSFSObject("params"));
                    break;
                case "logout":
                    LastJoinedRoom = null;
                    Dispatch(SFSEvent.LOGOUT);
                    break;
                case "pong":
                    Pong();
                    break;
                case "retry":
                    Dispatch(SFSEvent.CONNECTION_RETRY);
                    break;
                case "resume":
                    Dispatch(SFSEvent.CONNECTION_RESUME);
                    break;
                case "close":
                    closeReason = p.GetUtfString("reason");
                    break;
            }
        }

        private void Ping()
        {
            Interlocked.Exchange(ref pingSent, Stopwatch.GetTimestamp());
            Write("ping", new SFSObject());
        }

        // lagValue is the mean round trip in milliseconds of the last LagQueueSize pings.
        private void Pong()
        {
            var ms = (int)((Stopwatch.GetTimestamp() - Interlocked.Read(ref pingSent)) * 1000 / Stopwatch.Frequency);
            int lag;
            lock (sync)
            {
                lags.Enqueue(ms);
                if (lags.Count > LagQueueSize) lags.Dequeue();
                lag = (int)lags.Average();
            }
            Dispatch(SFSEvent.PING_PONG, "lagValue", lag);
        }

        private void Write(string kind, ISFSObject fields)
        {
            var line = new JObject { ["t"] = kind, ["p"] = Wire.Write(fields) }.ToString(Formatting.None);
            lock (sync)
            {
                if (!connected) return;
                try
                {
                    writer.WriteLine(line);
                }
                catch (Exception e) when (e is IOException || e is ObjectDisposedException)
                {
                }
            }
        }

        private void Lost(TcpClient tcp, string reason)
        {
            lock (sync)
            {
                if (tcp == null || client != tcp) return;
                client = null;
                var wasConnected = connected;
                connected = false;
                LastJoinedRoom = null;
                lagTimer?.Dispose();
                lagTimer = null;
                tcp.Close();
                if (!wasConnected) return;
            }
            Dispatch(SFSEvent.CONNECTION_LOST, "reason", reason);
        }

        private void Dispatch(string type, params object[] keyValues)
        {
            var args = new Dictionary<string, object>();
            for (var i = 0; i < keyValues.Length; i += 2)
            {
                args[(string)keyValues[i]] = keyValues[i + 1];
            }
            var evt = new SFSEvent(type, args);
            if (!ThreadSafeMode)
            {
                Fire(evt);
                return;
            }
            lock (sync)
            {
                events.Enqueue(evt);
            }
        }

        private void Fire(BaseEvent evt)
        {
            if (listeners.TryGetValue(evt.Type, out var list))
            {
                foreach (var listener in list.ToArray())
                {
                    listener(evt);
                }
            }
        }
    }
}
