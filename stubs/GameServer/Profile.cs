// Stand-in for the game's server: profiles, follows, favourites and likes, the subscriptions feed (level and
// text posts with their replies), owned goods, outfits, names, avatars and frames.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>Ids of the owned goods (roles, frames, skins: ItemTables ids); the shop's buy_goods adds to it.</summary>
        public List<int> Goods = new List<int>();
        public List<int> Following = new List<int>();
        /// <summary>Favourite level ids (collect_level).</summary>
        public List<int> Collected = new List<int>();
        /// <summary>Liked level ids.</summary>
        public List<int> Praised = new List<int>();
    }

    /// <summary>A post of the feed: one of its author's levels (LevelId) or a text, with its replies.</summary>
    public class Dynamic
    {
        public int Id;
        public int Uid;
        public int LevelId;
        public string Text = "";
        public string Time = "";
        public List<CommentDyLVo> Replies = new List<CommentDyLVo>();
    }

    public partial class Store
    {
        public readonly List<Dynamic> Dynamics = new List<Dynamic>();
        bool profileSeeded;

        /// <summary>The avatar index of a head "idx[,frame]".</summary>
        public static string HeadIndex(string head) { return (head ?? "0").Split(',')[0]; }

        public List<Level> LevelsOf(int uid)
        {
            return Levels.Values.Where(l => !l.Official && l.Vo.uid == uid).OrderBy(l => l.Vo.levelId).ToList();
        }

        /// <summary>The player's profile with its counts and whether the viewer follows it.</summary>
        public XUserInfoData Profile(Player p, int viewer)
        {
            p.Info.subscribeNum = p.Following.Count;
            p.Info.fanNum = Players.Values.Count(x => x.Following.Contains(p.Info.id));
            p.Info.uploadNum = LevelsOf(p.Info.id).Count;
            p.Info.isSub = Players.TryGetValue(viewer, out var v) && v.Following.Contains(p.Info.id) ? 1 : 0;
            return p.Info;
        }

        public Dynamic Post(int uid, int levelId, string text)
        {
            var d = new Dynamic { Id = Dynamics.Count + 1, Uid = uid, LevelId = levelId, Text = text ?? "", Time = DateTime.Now.ToString("yyyy-MM-dd") };
            Dynamics.Add(d);
            return d;
        }

        /// <summary>The post of a level, made when first asked for (so uploaded levels show in the feed).</summary>
        public Dynamic LevelPost(Level l)
        {
            return Dynamics.FirstOrDefault(d => d.LevelId == l.Vo.levelId) ?? Post(l.Vo.uid, l.Vo.levelId, "");
        }

        public LevelDynamicsVo DynamicsRow(Dynamic d)
        {
            var author = Get(d.Uid);
            var row = new LevelDynamicsVo { isIndex = d.Id, headid = HeadIndex(author.Info.head), name = author.Info.username, levelName = d.Text, createTime = d.Time, textNum = d.Replies.Count };
            if (d.LevelId != 0 && Levels.TryGetValue(d.LevelId, out var l))
            {
                row.lid = row.levelId = l.Vo.levelId;
                row.levelName = l.Vo.levelName;
                row.jackpot = l.Jackpot;
                row.praise = l.Vo.levelPraiseNum;
                row.createTime = l.Vo.updateTime;
                row.playedcount = l.Vo.levelChanllengeNum;
                row.levelurl = l.Vo.levelUrl;
            }
            return row;
        }

        void SeedProfile() { EnsureProfileSeed(); }

        /// <summary>Seed players follow, like and collect; their levels are posted and have replies. Runs once,
        /// after the core seed (the handlers call it too, whatever order the seeds ran in).</summary>
        public void EnsureProfileSeed()
        {
            if (profileSeeded || SeedPlayers.Count == 0) return;
            profileSeeded = true;
            var seedLevels = Levels.Values.Where(l => SeedPlayers.Any(p => p.Info.id == l.Vo.uid)).OrderBy(l => l.Vo.levelId).ToList();
            foreach (var p in SeedPlayers)
            {
                p.Following.AddRange(SeedPlayers.Where(x => x != p).Select(x => x.Info.id));
                var notMine = seedLevels.Where(l => l.Vo.uid != p.Info.id).Select(l => l.Vo.levelId).ToList();
                foreach (int lid in notMine.Take(2)) Like(Levels[lid], p);
                p.Collected.AddRange(notMine.Skip(2).Take(2));
            }
            foreach (var l in seedLevels) LevelPost(l);
            var first = LevelPost(seedLevels[0]);
            foreach (var p in SeedPlayers.Where(x => x.Info.id != first.Uid))
                first.Replies.Add(new CommentDyLVo { avatar = HeadIndex(p.Info.head), name = p.Info.username, createTime = first.Time, commentText = "关卡很有趣" });
        }
    }

    public partial class Server
    {
        /// <summary>The ItemType of each ItemTables id, read from the game's table.</summary>
        static Dictionary<int, int> goodsTypes;

        static int GoodsType(int goods)
        {
            if (goodsTypes == null)
            {
                var types = new Dictionary<int, int>();
                string file = Path.Combine(UnityEngine.Resources.root, "Table", "ItemTables.txt");
                var lines = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
                if (lines.Length > 0)
                {
                    var header = lines[0].TrimStart('\uFEFF').Split('\t').ToList();
                    int idColumn = header.IndexOf("id"), typeColumn = header.IndexOf("ItemType");
                    foreach (var cells in lines.Skip(1).Select(x => x.Split('\t')).Where(x => x.Length > Math.Max(idColumn, typeColumn)))
                        if (int.TryParse(cells[idColumn], out int gid) && int.TryParse(cells[typeColumn], out int type)) types[gid] = type;
                }
                goodsTypes = types;
            }
            return goodsTypes.TryGetValue(goods, out int t) ? t : 0;
        }

        List<LevelDynamicsVo> LevelRows(IEnumerable<int> levelIds)
        {
            return levelIds.Where(Store.Levels.ContainsKey).Select(lid => Store.DynamicsRow(Store.LevelPost(Store.Levels[lid]))).ToList();
        }

        List<XUserLevelVo> LevelVos(IEnumerable<int> levelIds, int asker)
        {
            return levelIds.Where(Store.Levels.ContainsKey).Select(lid => Store.BrowseRow(Store.Levels[lid], asker)).ToList();
        }

        void Follow(Player p, int target, bool on)
        {
            Store.Get(target);
            p.Following.Remove(target);
            if (on) p.Following.Add(target);
        }

        void OnProfile(string key, Func<Request, byte[]> handler)
        {
            On(key, r => { Store.EnsureProfileSeed(); return handler(r); });
        }

        void RegisterProfile()
        {
            // The old profile page: -1 = the asker; isDynamics 0 = the asker follows the player.
            OnProfile("user_home", r =>
            {
                var me = Store.Get(r.Int());
                int uid = r.Int();
                var p = uid == -1 ? me : Store.Get(uid);
                var info = Store.Profile(p, me.Info.id);
                return Obj(new UserHomeInfoVo
                {
                    userId = info.id, name = info.username, headid = Store.HeadIndex(info.head), fansNum = info.fanNum,
                    followNum = info.subscribeNum, designNum = info.uploadNum, levelpassNum = info.levelPassed,
                    isDynamics = info.isSub == 1 ? 0 : 1
                });
            });
            OnProfile("user_home_level", r => Obj(LevelRows(Store.LevelsOf(r.Int()).Select(l => l.Vo.levelId))));
            OnProfile("get_collect_level", r => Obj(LevelRows(Store.Get(r.Int()).Collected)));
            OnProfile("subscripting_player", r =>
            {
                int op = r.Int();
                Follow(Store.Get(r.Int()), r.Int(), op == 0);
                return Ints(0);
            });
            OnProfile("subscribe_player", r => { Follow(Store.Get(r.Int()), r.Int(), true); return Ints(0); });
            OnProfile("cancel_subscribing_player", r => { Follow(Store.Get(r.Int()), r.Int(), false); return Ints(0); });
            OnProfile("get_subscripting_player", r => Obj(Store.Get(r.Int()).Following.Select(Store.Get)
                .Select(p => new GameUserVo { id = p.Info.id, heard = Store.HeadIndex(p.Info.head), name = p.Info.username, num = Store.LevelsOf(p.Info.id).Count }).ToList()));
            // isAll 1: the posts of the players uid follows; 0: uid's own. isText 1: text posts, 0: level posts.
            OnProfile("user_level_dynamics", r =>
            {
                int isAll = r.Int(), isText = r.Int(), uid = r.Int();
                var authors = isAll == 1 ? Store.Get(uid).Following : new List<int> { uid };
                foreach (int a in authors) foreach (var l in Store.LevelsOf(a)) Store.LevelPost(l);
                return Obj(Store.Dynamics.Where(d => authors.Contains(d.Uid) && (d.LevelId == 0) == (isText == 1))
                    .OrderByDescending(d => d.Id).Select(Store.DynamicsRow).ToList());
            });
            // The feed's old form (0 add/1 remove, me, level) and the details' new form (me, level).
            OnProfile("collect_level", r =>
            {
                bool old = r.Raw.Length >= 12;
                int op = old ? r.Int() : 0;
                var p = Store.Get(r.Int());
                int lid = r.Int();
                var level = Store.GetLevel(lid);
                p.Collected.Remove(lid);
                level.Collectors.Remove(p.Info.id);
                if (op == 0)
                {
                    p.Collected.Add(lid);
                    level.Collectors.Add(p.Info.id);
                }
                return Ints(0);
            });
            OnProfile("sendDynamics", r =>
            {
                var p = Store.Get(r.Int());
                string text = r.Str();
                if (text.Trim().Length == 0) return Ints(1);
                Store.Post(p.Info.id, 0, text);
                return Ints(0);
            });
            OnProfile("user_level_dynamics_text", r =>
            {
                int id = r.Int();
                var d = Store.Dynamics.FirstOrDefault(x => x.Id == id);
                return Obj(d == null ? new List<CommentDyLVo>() : d.Replies);
            });
            OnProfile("dynamics_reply", r =>
            {
                int id = r.Int();
                var p = Store.Get(r.Int());
                string text = r.Str();
                var d = Store.Dynamics.FirstOrDefault(x => x.Id == id) ?? throw new Refusal("no such post: " + id);
                d.Replies.Add(new CommentDyLVo { avatar = Store.HeadIndex(p.Info.head), name = p.Info.username, createTime = DateTime.Now.ToString("yyyy-MM-dd"), commentText = text });
                return Ints(0);
            });
            OnProfile("get_design_info", r =>
            {
                var p = Store.Get(r.Int());
                return Obj(Store.Profile(p, r.Int()));
            });
            // Own levels (me, -1) or another player's (uid, me): the levels of the first id.
            OnProfile("get_design_level", r =>
            {
                int uid = r.Int(), me = r.Int();
                return Obj(LevelVos(Store.LevelsOf(uid).Select(l => l.Vo.levelId), me == -1 ? uid : me));
            });
            // 1: the levels the player liked; 0: its favourites. The player's id is the only one sent: the passed marks
            // are that player's.
            OnProfile("get_collect_or_praise_level", r =>
            {
                var p = Store.Get(r.Int());
                return Obj(LevelVos(r.Int() == 1 ? p.Praised : p.Collected, p.Info.id));
            });
            // Hat, clothes, accessory, mouth and role: 1 when a part is missing.
            OnProfile("reset_User_skin", r =>
            {
                var p = Store.Get(r.Int());
                string skin = r.Str();
                if (skin.Split(',').Length < 5) return Ints(1);
                p.Info.userSkin = skin;
                return Ints(0);
            });
            OnProfile("reset_UserName_Or_Head", r =>
            {
                var p = Store.Get(r.Int());
                p.Info.username = r.Str();
                p.Info.head = r.Str();
                p.Info.playSynopais = r.Str();
                return Ints(0);
            });
            // The old form sends the avatar index only: the stored frame is kept.
            OnProfile("reset_nameAndhead", r =>
            {
                var p = Store.Get(r.Int());
                p.Info.username = r.Str();
                string head = p.Info.head ?? "0";
                p.Info.head = r.Str() + (head.Contains(",") ? head.Substring(head.IndexOf(',')) : "");
                return Ints(0);
            });
            OnProfile("get_player_goods", r =>
            {
                var p = Store.Get(r.Int());
                int type = r.Int();
                return Obj(p.Goods.Where(g => GoodsType(g) == type)
                    .Select(g => new XUserGoodsVo { ugid = p.Goods.IndexOf(g) + 1, gid = g, gtype = type, gnum = 1 }).ToList());
            });
            // Type 0: designers by uploaded levels; else players by levels passed.
            OnProfile("advance_design_challenge_levelrank", r =>
            {
                int type = r.Int();
                return Obj(Store.Players.Values
                    .Select(p => new GameUserVo { id = p.Info.id, heard = Store.HeadIndex(p.Info.head), name = p.Info.username, num = type == 0 ? Store.LevelsOf(p.Info.id).Count : p.Info.levelPassed })
                    .Where(u => u.num > 0).OrderByDescending(u => u.num).ThenBy(u => u.id).Take(20).ToList());
            });
        }
    }
}
