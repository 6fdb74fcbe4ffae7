// Stand-in for the game's server: what it keeps in memory. Each area adds its own fields (partial classes) and
// its own seed data (a Seed... method). The start keeps it in a file of its data folder (Load, Json).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace GameServer
{
    public partial class Player
    {
        public XUserInfoData Info = new XUserInfoData();
        public string Device = "";
        public string OpenId = "";
        public string Account = "";
        public string Password = "";
        public string Code = "";
        public int OnlineMinutes;
    }

    public partial class Level
    {
        public XUserLevelVo Vo = new XUserLevelVo();
        public byte[] Bytes = new byte[0];
        public string Describe = "";
        public int Jackpot;
        public bool Official;
    }

    public partial class Store
    {
        public readonly Dictionary<int, Player> Players = new Dictionary<int, Player>();
        public readonly Dictionary<int, Level> Levels = new Dictionary<int, Level>();
        int nextPlayer = 10000;
        int nextLevel = 100;
        Server server;

        /// <summary>Fills the store with the seed data of every area (each area's Seed... method), SeedCore first.</summary>
        public void Seed(Server owner)
        {
            server = owner;
            var seeds = GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Where(m => m.Name.StartsWith("Seed") && m.GetParameters().Length == 0)
                .OrderBy(m => m.Name == "SeedCore" ? "" : m.Name, StringComparer.Ordinal);
            foreach (var m in seeds) m.Invoke(this, null);
        }

        /// <summary>Every field of the store and of all it holds, private ones too, but the server it belongs to.</summary>
        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            ReferenceHandler = ReferenceHandler.Preserve,
            TypeInfoResolver = new DefaultJsonTypeInfoResolver { Modifiers = { AllFields } }
        };

        static void AllFields(JsonTypeInfo type)
        {
            if (type.Kind != JsonTypeInfoKind.Object) return;
            type.Properties.Clear();
            foreach (var f in type.Type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(Server)) continue;
                var p = type.CreateJsonPropertyInfo(f.FieldType, f.Name);
                p.Get = f.GetValue;
                p.Set = f.SetValue;
                type.Properties.Add(p);
            }
        }

        public string Json() { return JsonSerializer.Serialize(this, JsonOptions); }

        /// <summary>The store as Json wrote it, for its server.</summary>
        public static Store Load(Server owner, string json)
        {
            var store = JsonSerializer.Deserialize<Store>(json, JsonOptions);
            store.server = owner;
            return store;
        }

        public Player NewPlayer(string name)
        {
            var p = new Player();
            p.Info.id = nextPlayer++;
            p.Info.username = name ?? "";
            p.Info.head = "0";
            p.Info.lastLoginTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
            Players[p.Info.id] = p;
            return p;
        }

        public Player Get(int id)
        {
            if (!Players.TryGetValue(id, out var p)) throw new Refusal("no such player: " + id);
            return p;
        }

        public Level NewLevel(Player author, string name, byte[] bytes)
        {
            var l = new Level { Bytes = bytes ?? new byte[0] };
            l.Vo.levelId = nextLevel++;
            l.Vo.levelName = name ?? "";
            l.Vo.levelLabel = "-1,-1";
            l.Vo.updateTime = DateTime.Now.ToString("yyyy-MM-dd");
            if (author != null) { l.Vo.uid = author.Info.id; l.Vo.userName = author.Info.username; l.Vo.head = author.Info.head; }
            l.Vo.levelUrl = server.Url + "level/" + l.Vo.levelId;
            Levels[l.Vo.levelId] = l;
            return l;
        }

        /// <summary>A level with a set id (the official levels are numbered like the adventure table).</summary>
        public Level PutLevel(int id, Player author, string name, byte[] bytes)
        {
            var l = NewLevel(author, name, bytes);
            Levels.Remove(l.Vo.levelId);
            nextLevel--;
            l.Vo.levelId = id;
            l.Vo.levelUrl = server.Url + "level/" + id;
            Levels[id] = l;
            return l;
        }

        public Level GetLevel(int id)
        {
            if (!Levels.TryGetValue(id, out var l)) throw new Refusal("no such level: " + id);
            return l;
        }

        public byte[] LevelBytes(int id) { return GetLevel(id).Bytes; }
    }
}
