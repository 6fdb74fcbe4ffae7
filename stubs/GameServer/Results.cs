// Stand-in for the game's server: level summaries and details, comments, records, tags, likes, bookmarks, the play
// fee, the reported results, the old result screens' comments and the jackpot claim.
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    /// <summary>A player's best clear of a level.</summary>
    public class Record
    {
        public int Uid;
        public int Time;
    }

    public partial class Level
    {
        /// <summary>Comments in posting order (the details tab and the old result screens show the same ones).</summary>
        public readonly List<XLevelCommentVo> Comments = new List<XLevelCommentVo>();
        /// <summary>Each clearer's best time, in the order of the first clears (the first is the first clearer).</summary>
        public readonly List<Record> Records = new List<Record>();
        public readonly HashSet<int> Likers = new HashSet<int>();
        /// <summary>Who bookmarked the level: collect_level adds, cancel_collect_level removes.</summary>
        public readonly HashSet<int> Collectors = new HashSet<int>();
        /// <summary>The tags ("difficulty,type" codes) each player added.</summary>
        public readonly Dictionary<int, string> Tags = new Dictionary<int, string>();
        public bool JackpotClaimed;
    }

    public partial class Store
    {
        public string HeadOf(int uid) { return Players.TryGetValue(uid, out var p) ? p.Info.head : "0"; }

        public string NameOf(int uid, string otherwise) { return Players.TryGetValue(uid, out var p) ? p.Info.username : otherwise; }

        public void Comment(Level l, Player p, string text)
        {
            l.Comments.Add(new XLevelCommentVo { uid = p.Info.id, text = text, createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm") });
            l.Vo.levelCommentNum = l.Comments.Count;
            p.Did("comment");
        }

        public void Play(Level l, Player p)
        {
            l.Vo.levelChanllengeNum++;
            p.Info.chanllangeNUm++;
            p.Did("challenge");
        }

        /// <summary>A reported clear: keeps the best time; a first clear counts a pass. A story clear of an official
        /// level pays the LevelData table's reward: the first one past the player's official progress (which it raises),
        /// else the later one.</summary>
        public void Clear(Level l, Player p, int mode, int seconds)
        {
            var mine = l.Records.Find(x => x.Uid == p.Info.id);
            if (mine != null) mine.Time = Math.Min(mine.Time, seconds);
            else
            {
                l.Records.Add(new Record { Uid = p.Info.id, Time = seconds });
                l.Vo.levelPassedNum = l.Records.Count;
                p.Info.levelPassed++;
            }
            var row = TableFileReader.Instance.LoadToBean<LevelData>().Find(d => d.LevelID == l.Vo.levelId);
            if (!l.Official || mode != 0 || row == null) return;
            p.Info.money_one += l.Vo.levelId > p.Info.officialNum ? row.FirstRewardCoinNum : row.NormalRewardCoinNum;
            p.Info.officialNum = Math.Max(p.Info.officialNum, l.Vo.levelId);
        }

        public bool Like(Level l, Player p)
        {
            if (!l.Likers.Add(p.Info.id)) return false;
            l.Vo.levelPraiseNum = l.Likers.Count;
            p.Praised.Add(l.Vo.levelId);
            p.Did("like");
            if (Players.TryGetValue(l.Vo.uid, out var author)) author.Info.praiseNum++;
            return true;
        }
    }

    public partial class Server
    {
        void RegisterResults()
        {
            On("get_level_synopsis", r =>
            {
                var l = Store.GetLevel(r.Int());
                var synopsis = new XLevelSynopsisVo { lid = l.Vo.levelId, money = l.Jackpot, ChallageNum = l.Vo.levelChanllengeNum, passedNum = l.Records.Count };
                var best = l.Records.OrderBy(x => x.Time).FirstOrDefault();
                synopsis.lpv.lid = best == null ? -1 : l.Vo.levelId;
                if (best != null)
                {
                    synopsis.lpv.playTime = best.Time;
                    synopsis.lpv.head = Store.HeadOf(best.Uid);
                    synopsis.lpv.username = Store.NameOf(best.Uid, "");
                }
                return Obj(synopsis);
            });
            On("get_level_details", r =>
            {
                int me = r.Int();
                var l = Store.GetLevel(r.Int());
                var mine = l.Records.Find(x => x.Uid == me);
                var details = new XLevelDetailsVo
                {
                    uid = l.Vo.uid, head = Store.HeadOf(l.Vo.uid), levelId = l.Vo.levelId, userName = Store.NameOf(l.Vo.uid, l.Vo.userName),
                    levelName = l.Vo.levelName, Leveldescribe = l.Describe, levelLabel = l.Vo.levelLabel, levelUrl = l.Vo.levelUrl,
                    levelPraiseNum = l.Likers.Count, levelMoneyoneNum = l.Vo.levelMoneyoneNum, levelChanllengeNum = l.Vo.levelChanllengeNum,
                    levelPassedNum = l.Records.Count, isPassed = mine == null ? 0 : 1, isPraise = l.Likers.Contains(me) ? 1 : 0,
                    isCollect = l.Collectors.Contains(me) ? 1 : 0, isLabel0 = l.Tags.ContainsKey(me) ? 1 : 0,
                    updateTime = l.Vo.updateTime, myTime = mine == null ? 0 : mine.Time, playerVo = new PlayerVo()
                };
                if (l.Records.Count > 0)
                {
                    int first = l.Records[0].Uid;
                    details.playerVo = new PlayerVo { uid = first, head = Store.HeadOf(first), username = Store.NameOf(first, "") };
                }
                return Obj(details);
            });
            On("get_level_comments", r =>
            {
                var l = Store.GetLevel(r.Int());
                r.Int();
                return Obj(l.Comments.Select(c => new XLevelCommentVo
                {
                    uid = c.uid, head = Store.HeadOf(c.uid), username = Store.NameOf(c.uid, ""), text = c.text, createTime = c.createTime
                }).ToList());
            });
            On("get_level_records", r =>
            {
                var l = Store.GetLevel(r.Int());
                return Obj(l.Records.OrderBy(x => x.Time).Select(x => new XLevelRecordVo
                {
                    uid = x.Uid, head = Store.HeadOf(x.Uid), username = Store.NameOf(x.Uid, ""), playTime = x.Time
                }).ToList());
            });
            // 0 stored, 1 no text.
            On("level_comment", r =>
            {
                var p = Store.Get(r.Int());
                var l = Store.GetLevel(r.Int());
                string text = r.Str();
                if (text.Trim().Length == 0) return Ints(1);
                Store.Comment(l, p, text);
                return Ints(0);
            });
            // 0 added, 1 missing or unknown codes, 2 no such level.
            On("add_level_label", r =>
            {
                int me = r.Int();
                if (!Store.Levels.TryGetValue(r.Int(), out var l)) return Ints(2);
                var codes = r.Str().Split(',');
                if (codes.Length != 2 || !int.TryParse(codes[0], out int difficulty) || !int.TryParse(codes[1], out int type)
                    || difficulty < 1001 || difficulty > 1003 || type < 1004 || type > 1011) return Ints(1);
                l.Tags[me] = difficulty + "," + type;
                return Ints(0);
            });
            // 0 liked, 1 liked before, 2 no such level: a like counts once.
            On("player_thumbs_up", r =>
            {
                var p = Store.Get(r.Int());
                if (!Store.Levels.TryGetValue(r.Int(), out var l)) return Ints(2);
                return Ints(Store.Like(l, p) ? 0 : 1);
            });
            On("cancel_collect_level", r =>
            {
                var p = Store.Get(r.Int());
                var l = Store.GetLevel(r.Int());
                p.Collected.Remove(l.Vo.levelId);
                return Ints(l.Collectors.Remove(p.Info.id) ? 0 : 1);
            });
            // 0 allowed, the fee (a tenth of the jackpot, at most 500 crystals) paid; 1 not enough crystals.
            On("play_level_before", r =>
            {
                var p = Store.Get(r.Int());
                r.Str();
                var l = Store.GetLevel(r.Int());
                int fee = Math.Clamp(l.Jackpot / 10, 0, 500);
                if (p.Info.money_one < fee) return Ints(1);
                p.Info.money_one -= fee;
                Store.Play(l, p);
                return Ints(0);
            });
            // The reported clear (mode 0 story, 1 other); the reply is the level's three best clears.
            On("play_level_after", r =>
            {
                var p = Store.Get(r.Int());
                var l = Store.GetLevel(r.Int());
                int mode = r.Int(), seconds = r.Int();
                Store.Clear(l, p, mode, seconds);
                return Obj(l.Records.OrderBy(x => x.Time).Take(3).Select(x => new XLevelPlayVo
                {
                    lid = l.Vo.levelId, head = Store.HeadOf(x.Uid).Split(',')[0], username = Store.NameOf(x.Uid, ""), playTime = x.Time
                }).ToList());
            });
            // The old post-level screen: state 1 commented, 2 liked, 3 both.
            On("get_challenge_comments", r =>
            {
                int me = r.Int();
                var l = Store.GetLevel(r.Int());
                return Obj(new LevelCommenVo
                {
                    state = (l.Comments.Any(c => c.uid == me) ? 1 : 0) + (l.Likers.Contains(me) ? 2 : 0),
                    praise = l.Likers.Count,
                    tread = l.Dislikes,
                    comments = l.Comments.Select(c => new CommentVo { name = Store.NameOf(c.uid, ""), commentText = c.text }).ToList()
                });
            });
            On("user_challenge_comment", r =>
            {
                var p = Store.Get(r.Int());
                var l = Store.GetLevel(r.Int());
                r.Int();
                r.Int();
                string text = r.Str();
                if (text.Trim().Length == 0) throw new Refusal("empty comment");
                Store.Comment(l, p, text);
                return Ints(0);
            });
            // The author takes the jackpot times the likes' share of the votes (likes and dislikes), at least a tenth, once.
            On("player_getgold", r =>
            {
                var p = Store.Get(r.Int());
                var l = Store.GetLevel(r.Int());
                if (l.Vo.uid != p.Info.id) throw new Refusal("not your level");
                if (l.JackpotClaimed) throw new Refusal("already claimed");
                float votes = l.Likers.Count + l.Dislikes;
                float share = Math.Max(0.1f, votes == 0 ? 0 : l.Likers.Count / votes);
                int gold = (int)(share * l.Jackpot);
                p.Info.money_one += gold;
                l.JackpotClaimed = true;
                return Ints(gold);
            });
        }
    }
}
