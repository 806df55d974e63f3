// Stand-in for BestHTTP's Socket.IO client (BestHTTP.SocketIO) and the PlatformSupport dictionary
// its options use, handed on to the NuGet package SocketIOClient. The URI's path is the socket.io
// path and AdditionalQueryParams go in the query. Events arrive on the socket's threads and are
// queued, then delivered on the Unity stand-in's frame loop (Engine.Updating), as BestHTTP delivers
// them on Unity's main thread.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using BestHTTP.SocketIO.Events;
using BestHTTP.SocketIO.JsonEncoders;
using BestHTTP.SocketIO.Transports;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PlatformSupport.Collections.ObjectModel;
using SocketIOClient;
using SocketIOClient.Common;
using UnityEngine;
using Client = SocketIOClient.SocketIO;

namespace PlatformSupport.Collections.ObjectModel
{
    public class ObservableDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        internal event Action Changed;
        public new void Add(TKey key, TValue value) { base.Add(key, value); Changed?.Invoke(); }
        public new bool Remove(TKey key) { bool removed = base.Remove(key); Changed?.Invoke(); return removed; }
    }
}

namespace BestHTTP.SocketIO.Transports
{
    public enum TransportTypes { Polling, WebSocket }
}

namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}

namespace BestHTTP.SocketIO.JsonEncoders
{
    /// <summary>JSON to and from plain values, as LitJson gives them: objects as
    /// Dictionary&lt;string, object&gt;, arrays as List&lt;object&gt;, whole numbers as int or long.</summary>
    public sealed class LitJsonEncoder
    {
        static readonly JsonSerializerSettings settings = new JsonSerializerSettings { DateParseHandling = DateParseHandling.None };

        internal List<object> Decode(string json) => (List<object>)Plain(JsonConvert.DeserializeObject<JToken>(json, settings));

        internal string Encode(List<object> values) => JsonConvert.SerializeObject(values);

        static object Plain(JToken token)
        {
            switch (token)
            {
                case JObject o: return o.Properties().ToDictionary(p => p.Name, p => Plain(p.Value));
                case JArray a: return a.Select(Plain).ToList();
                case JValue v when v.Value is long l: return l >= int.MinValue && l <= int.MaxValue ? (int)l : (object)l;
                case JValue v: return v.Value;
                default: return null;
            }
        }
    }
}

namespace BestHTTP.SocketIO
{
    /// <summary>
    /// This stub's enum has only Connect, Disconnect and Error; BestHTTP's SocketIOEventTypes also
    /// lists packet kinds such as Event, Ack and the binary ones.
    /// </summary>
    public enum SocketIOEventTypes { Connect, Disconnect, Error }

    /// <summary>The packet an event came in; the scripts read nothing from it.</summary>
    public sealed class Packet { }

    public sealed class SocketOptions
    {
        public bool AutoConnect = true;
        public TransportTypes ConnectWith = TransportTypes.Polling;
        public ObservableDictionary<string, string> AdditionalQueryParams;
    }

    public sealed class Socket
    {
        readonly SocketManager manager;
        readonly Dictionary<string, List<SocketIOCallback>> handlers = new Dictionary<string, List<SocketIOCallback>>();

        internal Socket(SocketManager manager) { this.manager = manager; }

        public string Id => manager.client?.Id;
        /// <summary>Open once the connect event has been delivered on the frame loop (until a disconnect is).</summary>
        public bool IsOpen { get; internal set; }

        public void On(string eventName, SocketIOCallback callback)
        {
            if (!handlers.TryGetValue(eventName, out var list)) handlers[eventName] = list = new List<SocketIOCallback>();
            list.Add(callback);
        }

        public void On(SocketIOEventTypes type, SocketIOCallback callback) => On(type.ToString().ToLowerInvariant(), callback);

        public Socket Emit(string eventName, params object[] args)
        {
            manager.Send(eventName, args);
            return this;
        }

        internal void Raise(string eventName, object[] args)
        {
            if (eventName == "connect" || eventName == "reconnect") IsOpen = true;
            if (eventName == "disconnect") IsOpen = false;
            if (!handlers.TryGetValue(eventName, out var list)) return;
            // Every callback here gets a fresh, empty Packet, whereas in BestHTTP the packet
            // passed to a handler carries the event's name and payload.
            var packet = new Packet();
            foreach (var callback in list.ToList())
            {
                try { callback(this, packet, args); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }
    }

    public sealed class SocketManager
    {
        readonly Uri uri;
        readonly ConcurrentQueue<(string name, object[] args)> received = new ConcurrentQueue<(string, object[])>();
        internal Client client;
        Task sending = Task.CompletedTask;
        bool connectedBefore;

        public SocketOptions Options { get; }
        public LitJsonEncoder Encoder { get; set; } = new LitJsonEncoder();
        public Socket Socket { get; }

        public SocketManager(Uri uri, SocketOptions options)
        {
            this.uri = uri;
            Options = options;
            Socket = new Socket(this);
            if (options.AutoConnect) Open();
        }

        public Socket GetSocket() => Socket;

        public void Open()
        {
            if (client != null) return;
            client = new Client(new Uri(uri.GetLeftPart(UriPartial.Authority)), new SocketIOOptions
            {
                Path = uri.AbsolutePath,
                Transport = Options.ConnectWith == TransportTypes.WebSocket ? TransportProtocol.WebSocket : TransportProtocol.Polling,
            });
            ApplyQuery();
            if (Options.AdditionalQueryParams != null) Options.AdditionalQueryParams.Changed += ApplyQuery;
            client.OnConnected += (s, e) =>
            {
                if (connectedBefore) received.Enqueue(("reconnect", new object[0]));
                connectedBefore = true;
                received.Enqueue(("connect", new object[0]));
            };
            client.OnDisconnected += (s, reason) => received.Enqueue(("disconnect", new object[] { reason }));
            client.OnError += (s, message) => received.Enqueue(("error", new object[] { message }));
            client.OnReconnectAttempt += (s, attempt) =>
            {
                received.Enqueue(("reconnect_attempt", new object[] { attempt }));
                received.Enqueue(("reconnecting", new object[] { attempt }));
            };
            client.OnReconnectError += (s, e) => received.Enqueue(("reconnect_error", new object[] { e.Message }));
            client.OnAny((name, context) =>
            {
                var values = Encoder.Decode(context.RawText);
                received.Enqueue((name, values.Skip(1).ToArray()));
                return Task.CompletedTask;
            });
            Engine.Updating += Deliver;
            client.ConnectAsync().ContinueWith(t =>
            {
                if (t.IsFaulted) received.Enqueue(("error", new object[] { t.Exception.GetBaseException().Message }));
            });
        }

        public void Close()
        {
            if (client == null) return;
            Socket.IsOpen = false;
            Engine.Updating -= Deliver;
            if (Options.AdditionalQueryParams != null) Options.AdditionalQueryParams.Changed -= ApplyQuery;
            var closing = client;
            client = null;
            sending.ContinueWith(_ => closing.DisconnectAsync()).Unwrap().ContinueWith(_ => closing.Dispose());
        }

        void ApplyQuery()
        {
            var query = new NameValueCollection();
            foreach (var pair in Options.AdditionalQueryParams ?? new ObservableDictionary<string, string>()) query[pair.Key] = pair.Value;
            client.Options.Query = query;
        }

        /// <summary>Emits in call order; a failed emit is reported as an error event.</summary>
        internal void Send(string eventName, object[] args)
        {
            if (client == null) return;
            var data = JsonDocument.Parse(Encoder.Encode(args.ToList())).RootElement.EnumerateArray().Select(e => (object)e.Clone()).ToList();
            var target = client;
            sending = sending.ContinueWith(_ => target.EmitAsync(eventName, data)).Unwrap().ContinueWith(t =>
            {
                if (t.IsFaulted) received.Enqueue(("error", new object[] { t.Exception.GetBaseException().Message }));
            });
        }

        void Deliver()
        {
            while (received.TryDequeue(out var e)) Socket.Raise(e.name, e.args);
        }
    }
}
