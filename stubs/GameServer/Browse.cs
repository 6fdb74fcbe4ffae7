// Stand-in for the game's server: level browsing. The adventure levels (official, with an entry cost in gold),
// the challenge lobby's lists (recommended, quality, the player's challenge set), its jackpots and entry fees,
// the paged recommended list and level search.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>How many challenge sets the player was dealt: the next set starts further on.</summary>
        public int ChallengeTurn;
    }

    public partial class Level
    {
        public int Dislikes;
    }

    public partial class Store
    {
        /// <summary>The gold an adventure level costs to enter (the LevelData table's NeedCoinNum).</summary>
        public static int AdventureCost(int levelId)
        {
            var row = TableFileReader.Instance.LoadToBean<LevelData>().Find(d => d.LevelID == levelId);
            return row == null ? 0 : row.NeedCoinNum;
        }

        /// <summary>The entry fee of a challenge: a tenth of the jackpot, at most 500.</summary>
        public static int ChallengeFee(Level l)
        {
            return Math.Clamp((int)(l.Jackpot * 0.1), 0, 500);
        }

        /// <summary>A level as the lists show it: its author's name and head as they are now (the avatar index alone for
        /// the old lobby's keys), passed (1) when the asker has a record on it.</summary>
        public XUserLevelVo BrowseRow(Level l, int asker, bool headIndex = false)
        {
            var m = new MessageData();
            m.AddObject(l.Vo);
            var v = new XUserLevelVo();
            MessageData.CreateMessage(m.ToDataBytes()).Pakcet2Object(v);
            if (Players.TryGetValue(v.uid, out var author) && !l.Official) { v.userName = author.Info.username; v.head = author.Info.head; }
            if (string.IsNullOrEmpty(v.head)) v.head = "0";
            if (headIndex) v.head = HeadIndex(v.head);
            v.isPassed = l.Records.Any(x => x.Uid == asker) ? 1 : 0;
            return v;
        }

        /// <summary>Player-made levels, newest first.</summary>
        public IEnumerable<Level> PlayerLevels()
        {
            return Levels.Values.Where(l => !l.Official).OrderByDescending(l => l.Vo.levelId);
        }

        /// <summary>Two levels by a painter with a framed avatar, with thumbnails (the level file's "capture").</summary>
        void SeedBrowse()
        {
            var painter = NewPlayer("小画家");
            painter.Account = "seed" + painter.Info.id;
            painter.Info.head = "4,PictureFrame1";
            for (int i = 1; i <= 2; i++)
            {
                var info = new EditSceneInfo();
                MessageData.CreateMessage(PlainLevel("小画家的关卡" + i, 14)).Pakcet2Object(info);
                info.PutMetaValue("capture", Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes("thumbnail of level " + i)));
                var m = new MessageData();
                m.AddObject(info);
                var l = NewLevel(painter, "小画家的关卡" + i, m.ToDataBytes());
                l.Vo.levelLabel = "1002,1008";
                l.Describe = "有缩略图的关卡";
                l.Jackpot = 8000 * i;
                foreach (var p in SeedPlayers.Take(i + 1)) Like(l, p);
                l.Dislikes = i;
                painter.Info.uploadNum++;
            }
        }
    }

    public partial class Server
    {
        void RegisterBrowse()
        {
            // Old adventure map: the level's file and whether the player cleared it before (1) or not (0).
            On("get_advance_level", r =>
            {
                var p = Store.Get(r.Int());
                var l = Store.GetLevel(r.Int());
                return Obj(new UserLevelVo { levelId = l.Vo.levelId, levelurl = l.Vo.levelUrl, isfirstpass = p.Info.officialNum >= l.Vo.levelId ? 1 : 0 });
            });
            // Pays an adventure level's cost: 0 paid, 1 not enough gold.
            On("before_advance_account_level", r =>
            {
                var p = Store.Get(r.Int());
                int cost = Store.AdventureCost(Store.GetLevel(r.Int()).Vo.levelId);
                if (p.Info.money_one < cost) return Ints(1);
                p.Info.money_one -= cost;
                return Ints(0);
            });
            // 0 recommended: the newest player levels; 1 quality: the most liked, then the richest jackpots. The asker
            // is not sent: no row is marked passed.
            On("offical_recommendation_levels", r =>
            {
                int kind = r.Int();
                var levels = kind == 0 ? Store.PlayerLevels()
                    : Store.PlayerLevels().OrderByDescending(l => l.Vo.levelPraiseNum).ThenByDescending(l => l.Jackpot);
                return Obj(levels.Take(6).Select(l => Store.BrowseRow(l, 0, true)).ToList());
            });
            // The player's challenge set: up to 6 levels of others, oldest first, matching the filter (0 all, 1-3 difficulty
            // 1001-1003, 4 name contains the search); each set starts where the last one ended. A paid refresh
            // (type 1) costs 100 gold.
            On("get_challenge_level", r =>
            {
                var p = Store.Get(r.Int());
                int type = r.Int(), filter = r.Int();
                string search = r.Str();
                if (type == 1)
                {
                    if (p.Info.money_one < 100) throw new Refusal("金币不足");
                    p.Info.money_one -= 100;
                }
                var match = Store.PlayerLevels().Reverse().Where(l => l.Vo.uid != p.Info.id).Where(l =>
                    filter >= 1 && filter <= 3 ? l.Vo.levelLabel.Split(',')[0] == (1000 + filter).ToString()
                    : filter != 4 || l.Vo.levelName.Contains(search)).ToList();
                var set = new List<XUserLevelVo>();
                int start = match.Count == 0 ? 0 : p.ChallengeTurn * 6 % match.Count;
                for (int i = 0; i < Math.Min(6, match.Count); i++) set.Add(Store.BrowseRow(match[(start + i) % match.Count], p.Info.id, true));
                p.ChallengeTurn++;
                return Obj(set);
            });
            On("check_challengeJackpot_level", r =>
            {
                r.Int();
                var l = Store.GetLevel(r.Int());
                return Ints(l.Jackpot, l.Vo.levelPraiseNum, l.Dislikes);
            });
            // Pays a challenge's entry fee: 0 paid, 1 not enough gold.
            On("before_challengeAccounts_level", r =>
            {
                var p = Store.Get(r.Int());
                int fee = Store.ChallengeFee(Store.GetLevel(r.Int()));
                if (p.Info.money_one < fee) return Ints(1);
                p.Info.money_one -= fee;
                return Ints(0);
            });
            // Pages of 4 player levels, newest first, from page 1; an empty page (count 0) = no more.
            On("get_recommend_level", r =>
            {
                int me = r.Int();
                int page = Math.Max(1, r.Int());
                return Obj(Store.PlayerLevels().Skip((page - 1) * 4).Take(4).Select(l => Store.BrowseRow(l, me)).ToList());
            });
            // By name (0, me, 1, name: names containing it) or by id (1, me, id, ""); count 0 = none.
            On("search_level", r =>
            {
                int by = r.Int(), me = r.Int();
                int id = r.Int();
                string name = r.Str();
                var found = Store.Levels.Values.Where(l => by == 1 ? l.Vo.levelId == id : name.Length > 0 && l.Vo.levelName.Contains(name));
                return Obj(found.OrderBy(l => l.Vo.levelId).Select(l => Store.BrowseRow(l, me)).ToList());
            });
        }
    }
}
