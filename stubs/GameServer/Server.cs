// Stand-in for the game's server (not rebuilt): an HTTP listener on 127.0.0.1 with one handler per request key
// the game sends. Bodies and replies are the game's own MessageData; players, levels, comments, mails, goods and
// the rest are kept in memory (Store, saved to a file when one is given) and every reply is computed from what was stored and sent.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
    /// <summary>A request as a handler sees it: its key and its body, read in order.</summary>
    public class Request
    {
        public string Key;
        public byte[] Raw;
        public MessageData Body;
        public int Int() { return Body.GetInt(); }
        public string Str() { return Body.GetString(); }
    }

    /// <summary>An error a handler answers with: the client's error callback gets the text.</summary>
    public class Refusal : Exception
    {
        public Refusal(string message) : base(message) { }
    }

    public partial class Server : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly Dictionary<string, Func<Request, byte[]>> handlers = new Dictionary<string, Func<Request, byte[]>>();
        Thread thread;
        public readonly int Port;
        public readonly Store Store;
        /// <summary>The file the store is kept in (none: memory only) and what was last written there.</summary>
        readonly string file;
        string saved;
        /// <summary>The request keys the server was sent, in order.</summary>
        public readonly List<string> Received = new List<string>();

        public string Url { get { return "http://127.0.0.1:" + Port + "/"; } }

        /// <summary>A server on the port; its store comes from the file when there is one, else from the seed.</summary>
        public Server(int port, string file = null)
        {
            Port = port;
            this.file = file;
            listener.Prefixes.Add(Url);
            RegisterAll();
            if (file != null && File.Exists(file)) Store = Store.Load(this, saved = File.ReadAllText(file));
            else (Store = new Store()).Seed(this);
        }

        /// <summary>A port no one listens on.</summary>
        public static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        void On(string key, Func<Request, byte[]> handler) { handlers[key] = handler; }

        /// <summary>Registers the handlers of every area (each area's file has a Register method).</summary>
        void RegisterAll()
        {
            foreach (var m in GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic))
                if (m.Name.StartsWith("Register") && m.Name != "RegisterAll" && m.GetParameters().Length == 0) m.Invoke(this, null);
        }

        public void Start()
        {
            listener.Start();
            thread = new Thread(Loop) { IsBackground = true, Name = "game-server" };
            thread.Start();
        }

        void Loop()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                Handle(context);
            }
        }

        void Handle(HttpListenerContext context)
        {
            string key = context.Request.Url.AbsolutePath.TrimStart('/');
            byte[] raw;
            using (var ms = new MemoryStream())
            {
                context.Request.InputStream.CopyTo(ms);
                raw = ms.ToArray();
            }
            byte[] reply;
            int status = 200;
            string reason = "OK";
            lock (Store)
            {
                Received.Add(key);
                try
                {
                    if (key.StartsWith("level/")) reply = Store.LevelBytes(int.Parse(key.Substring(6)));
                    else if (handlers.TryGetValue(key, out var handler)) reply = handler(new Request { Key = key, Raw = raw, Body = MessageData.CreateMessage(raw) });
                    else throw new Refusal("no such request: " + key);
                    string json = file == null ? saved : Store.Json();
                    if (json != saved) File.WriteAllText(file, saved = json);
                }
                catch (Refusal e) { reply = Encoding.UTF8.GetBytes(e.Message); status = 400; reason = "Bad Request"; }
                catch (Exception e) { reply = Encoding.UTF8.GetBytes(e.ToString()); status = 500; reason = "server error"; }
            }
            context.Response.StatusCode = status;
            context.Response.StatusDescription = reason;
            context.Response.ContentLength64 = reply.Length;
            context.Response.OutputStream.Write(reply, 0, reply.Length);
            context.Response.Close();
        }

        /// <summary>A reply of ints.</summary>
        public static byte[] Ints(params int[] values)
        {
            var m = new MessageData();
            foreach (int v in values) m.AddInt(v);
            return m.ToDataBytes();
        }

        /// <summary>A reply of one object or list, written field by field.</summary>
        public static byte[] Obj(object value)
        {
            var m = new MessageData();
            m.AddObject(value);
            return m.ToDataBytes();
        }

        public void Dispose()
        {
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
        }
    }
}
