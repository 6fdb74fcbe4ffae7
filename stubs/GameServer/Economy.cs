// Stand-in for the game's server: shop, mail, feedback, achievements, daily and play-time tasks, the seven-day
// sign-in, leaderboards and the backpack. Prices, rewards and requirements come from the game's own tables (the
// server keeps the same catalogue); crystals are money_one (item 1001).
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameServer
{
    public partial class Player
    {
        /// <summary>What the player did, as tasks and achievements count it: "like" (given), "comment", "challenge",
        /// "share"; each is also kept under today's date ("2026-12-14 like").</summary>
        public readonly Dictionary<string, int> Tally = new Dictionary<string, int>();
        /// <summary>The player's mailbox: copies of the mails sent to everyone, and mails sent to the player.</summary>
        public readonly List<XLevelEmail> Mails = new List<XLevelEmail>();
        /// <summary>Rewards taken: "a101" achievements, "t1005" play-time tasks, "t1001 2026-12-14" daily tasks.</summary>
        public readonly HashSet<string> Claimed = new HashSet<string>();
        public int SignDays;
        public string SignDay = "";

        public int Count(string key) { return Tally.TryGetValue(key, out int n) ? n : 0; }

        public void Did(string what)
        {
            foreach (var key in new[] { what, Store.Today + " " + what }) Tally[key] = Count(key) + 1;
        }
    }

    public partial class Store
    {
        public static string Today { get { return DateTime.Now.ToString("yyyy-MM-dd"); } }
        /// <summary>Mails to everyone (reciveId 0); each player's mailbox takes a copy of each.</summary>
        public readonly List<XLevelEmail> SystemMails = new List<XLevelEmail>();
        /// <summary>Feedback texts: players' own (userId = player) and the official side's (userId 1; bugId 1 =
        /// a notice to all, else the id of the text answered).</summary>
        public readonly List<XFeedback> Feedback = new List<XFeedback>();
        public List<ShopTables> Shop;
        public List<AchievementTables> Achievements;
        public List<ActivityTable> Tasks;
        int nextMail = 1, nextFeedback = 1;

        void SeedEconomy()
        {
            Shop = TableFileReader.Instance.LoadToBean<ShopTables>();
            Achievements = TableFileReader.Instance.LoadToBean<AchievementTables>();
            Tasks = TableFileReader.Instance.LoadToBean<ActivityTable>();
            SendToAll("欢迎来到砖块世界", "送上新手礼包：300结晶，去商城挑一件喜欢的吧！", 1001, 300);
            SendToAll("维护补偿", "服务器维护已完成，感谢耐心等待，附上100结晶。", 1001, 100);
            SendToAll("社区公告", "本周起每日任务奖励翻倍，快去活动页看看。", 0, 0);
            Feedback.Add(new XFeedback { id = nextFeedback++, userId = 1, bugId = 1, playerText = "欢迎反馈问题和建议，官方会尽快回复。", officalText = "", createTime = Today });
        }

        public XLevelEmail SendToAll(string title, string text, int goodsId, int goodsNum)
        {
            var m = new XLevelEmail
            {
                id = nextMail++, emailTitle = title, emailText = text, sendTime = Today, sendUserId = 1, sendUserName = "官方",
                reciveUserName = "", goodsId = goodsId, goodsNum = goodsNum, isReceive = goodsId == 0 ? 1 : 0
            };
            SystemMails.Add(m);
            return m;
        }

        /// <summary>The mails a player has not deleted; mails to everyone reach the mailbox when it is read.</summary>
        public List<XLevelEmail> Mailbox(Player p)
        {
            foreach (var m in SystemMails.Where(m => !p.Mails.Any(x => x.id == m.id)))
            {
                var copy = new XLevelEmail();
                MessageData.CreateMessage(Server.Obj(m)).Pakcet2Object(copy);
                copy.reciveId = p.Info.id;
                copy.reciveUserName = p.Info.username;
                p.Mails.Add(copy);
            }
            return p.Mails.Where(m => m.idDel == 0).ToList();
        }

        public int NewFeedback(Player p, string text)
        {
            Feedback.Add(new XFeedback { id = nextFeedback, userId = p.Info.id, playerText = text ?? "", officalText = "", createTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm") });
            return nextFeedback++;
        }

        /// <summary>Gives a reward: crystals add to money_one, any other item becomes owned.</summary>
        public void Grant(Player p, int goodsId, int number)
        {
            if (goodsId == 1001) p.Info.money_one += number;
            else if (goodsId > 0 && !p.Goods.Contains(goodsId)) p.Goods.Add(goodsId);
        }

        /// <summary>The seeded players' likes got, plays and passes from before (passes at most plays).</summary>
        void SeedBoards()
        {
            int[,] stats = { { 15, 9, 6 }, { 8, 12, 3 }, { 3, 4, 1 } };
            for (int i = 0; i < SeedPlayers.Count && i < 3; i++)
            {
                var p = SeedPlayers[i];
                p.Info.praiseNum += stats[i, 0];
                p.Info.chanllangeNUm += stats[i, 1];
                p.Info.levelPassed += stats[i, 2];
            }
        }

        /// <summary>How many levels' fastest clear (fastest) or first clear (else) is the player's.</summary>
        public int Leads(Player p, bool fastest)
        {
            return Levels.Values.Count(l => l.Records.Count > 0 && (fastest ? l.Records.OrderBy(x => x.Time).First() : l.Records[0]).Uid == p.Info.id);
        }

        /// <summary>Progress towards an achievement of a type (1 passes, 2 challenges, 3 uploads, 4 likes got,
        /// 5 likes given, 6 comments).</summary>
        public int Progress(Player p, int type)
        {
            switch (type)
            {
                case 1: return p.Info.levelPassed;
                case 2: return p.Info.chanllangeNUm;
                case 3: return p.Info.uploadNum;
                case 4: return p.Info.praiseNum;
                case 5: return p.Count("like");
                default: return p.Count("comment");
            }
        }

        public XEveryDayTaskVo TaskInfo(Player p)
        {
            string day = Today + " ";
            var vo = new XEveryDayTaskVo
            {
                uid = p.Info.id,
                uploadNum = Levels.Values.Count(l => l.Vo.uid == p.Info.id && l.Vo.updateTime == Today),
                challNum = p.Count(day + "challenge"), praiseNum = p.Count(day + "like"), CommentNum = p.Count(day + "comment"),
                OnlineTime = p.OnlineMinutes, shareNum = p.Count(day + "share"), list = new List<XLabelVo>()
            };
            foreach (var t in Tasks.Where(t => t.type == 1 || t.type == 2))
            {
                int done;
                switch (t.id)
                {
                    case 1001: done = vo.uploadNum; break;
                    case 1002: done = vo.challNum; break;
                    case 1003: done = vo.praiseNum; break;
                    case 1004: done = vo.CommentNum; break;
                    case 1016: done = vo.shareNum; break;
                    default: done = vo.OnlineTime; break;
                }
                vo.list.Add(new XLabelVo { labelId = t.id, labelNum = p.Claimed.Contains(TaskKey(t)) ? 2 : done >= int.Parse(t.condition) ? 1 : 0 });
            }
            return vo;
        }

        public static string TaskKey(ActivityTable t) { return "t" + t.id + (t.type == 1 ? " " + Today : ""); }
    }

    public partial class Server
    {
        void RegisterEconomy()
        {
            On("buyed_goods", r => Obj(Me(r).Goods.Select(id => new XShopItemID { id = id }).ToList()));
            // 0 bought, 1 already owned, 2 not enough crystals.
            On("buy_goods", r =>
            {
                var p = Me(r);
                int id = r.Int();
                var goods = Store.Shop.FirstOrDefault(s => s.id == id);
                if (goods == null) throw new Refusal("no such goods: " + id);
                if (p.Goods.Contains(id)) return Ints(1);
                if (p.Info.money_one < goods.ItemPrice) return Ints(2);
                p.Info.money_one -= goods.ItemPrice;
                p.Goods.Add(id);
                return Ints(0);
            });
            On("get_player_email", r => Obj(Store.Mailbox(Me(r))));
            // Action 0 read, 1 take the goods, 2 delete; 1 when the mail is gone or its goods were taken.
            On("read_receive_del_email_prize", r =>
            {
                var p = Me(r);
                int id = r.Int(), action = r.Int();
                var m = Store.Mailbox(p).FirstOrDefault(x => x.id == id);
                if (m == null || action == 1 && m.isReceive == 1 || action > 2) return Ints(1);
                m.isRead = 1;
                if (action == 1)
                {
                    m.isReceive = 1;
                    Store.Grant(p, m.goodsId, m.goodsNum);
                }
                if (action == 2) m.idDel = 1;
                return Ints(0);
            });
            On("get_palyer_bug_text", r =>
            {
                var p = Me(r);
                var mine = new HashSet<int>(Store.Feedback.Where(f => f.userId == p.Info.id).Select(f => f.id));
                return Obj(Store.Feedback.Where(f => f.userId == p.Info.id || f.userId == 1 && (f.bugId == 1 || mine.Contains(f.bugId))).ToList());
            });
            On("palyer_bug_text", r =>
            {
                var p = Me(r);
                Store.NewFeedback(p, r.Str());
                return Ints(0);
            });
            On("palyer_bug_text_feed", r =>
            {
                var p = Me(r);
                r.Str();
                Store.NewFeedback(p, r.Str());
                return Ints(0);
            });
            On("get_user_achievement_info", r =>
            {
                var p = Me(r);
                var vo = new XAchievementUserVo
                {
                    oNum = Store.Progress(p, 1), cNum = Store.Progress(p, 2), uNum = Store.Progress(p, 3),
                    gpNum = Store.Progress(p, 4), pNum = Store.Progress(p, 5), coNum = Store.Progress(p, 6),
                    allPointNum = Store.Achievements.Count, list = new List<XLabelVo>()
                };
                foreach (var a in Store.Achievements)
                {
                    bool reached = Store.Progress(p, a.type) >= a.requirement;
                    if (reached) vo.pointNum++;
                    vo.list.Add(new XLabelVo { labelId = a.id, labelNum = p.Claimed.Contains("a" + a.id) ? 2 : reached ? 1 : 0 });
                }
                return Obj(vo);
            });
            // 0 given; 1 not reached or already taken.
            On("receive_achievement_reward", r =>
            {
                var p = Me(r);
                int id = r.Int();
                var a = Store.Achievements.FirstOrDefault(x => x.id == id);
                if (a == null || Store.Progress(p, a.type) < a.requirement || !p.Claimed.Add("a" + id)) return Ints(1);
                Store.Grant(p, a.rewardGoods, a.rewardNum);
                return Ints(0);
            });
            On("get_every_day_task_info", r => Obj(Store.TaskInfo(Me(r))));
            On("recive_every_day_task", r =>
            {
                var p = Me(r);
                int id = r.Int();
                var t = Store.Tasks.FirstOrDefault(x => x.id == id && (x.type == 1 || x.type == 2));
                var state = Store.TaskInfo(p).list.FirstOrDefault(x => x.labelId == id);
                if (t == null || state.labelNum != 1) return Ints(1);
                p.Claimed.Add(Store.TaskKey(t));
                Store.Grant(p, t.RewardItemsID, t.RewardNumber);
                return Ints(0);
            });
            // Once a day: the reward of the next of the seven sign-in days (task table type 3).
            On("recive_seven_sign_goods", r =>
            {
                var p = Me(r);
                var days = Store.Tasks.Where(t => t.type == 3).ToList();
                if (p.SignDay == Store.Today || days.Count == 0) return Ints(1);
                var day = days[p.SignDays % days.Count];
                p.SignDays++;
                p.SignDay = Store.Today;
                Store.Grant(p, day.RewardItemsID, day.RewardNumber);
                return Ints(0);
            });
            // Tab 0 likes got, 1 levels challenged, 2 fastest clears, 3 first clears; the player's own row is
            // appended (isContain 1) when not on the board, with rankingNum -1 when the player has none.
            On("m_level_ranking", r =>
            {
                int tab = r.Int();
                var me = Me(r);
                if (tab < 0 || tab > 3) return Ints(0);
                Func<Player, int> value = p => tab == 0 ? p.Info.praiseNum : tab == 1 ? p.Info.chanllangeNUm : Store.Leads(p, tab == 2);
                var ranked = Store.Players.Values.Where(p => value(p) > 0).OrderByDescending(value).ThenBy(p => p.Info.id).ToList();
                Func<Player, XLevelRankingVo> row = p => new XLevelRankingVo { index = ranked.IndexOf(p) + 1, uid = p.Info.id, username = p.Info.username, head = p.Info.head, rankingNum = value(p) };
                var vo = new XLevelRankingUserVo { list = ranked.Take(20).Select(row).ToList() };
                vo.lkv = value(me) > 0 ? row(me) : new XLevelRankingVo { index = -1, uid = me.Info.id, username = me.Info.username, head = me.Info.head };
                vo.isContain = vo.list.Any(x => x.uid == me.Info.id) ? 0 : 1;
                if (vo.isContain == 1) vo.list.Add(vo.lkv);
                return Obj(vo);
            });
            On("get_user_back_props", r =>
            {
                var p = Me(r);
                var props = new List<BackpackGridList> { new BackpackGridList { itemID = 1001, num = p.Info.money_one } };
                props.AddRange(p.Goods.Select(id => new BackpackGridList { itemID = id, num = 1 }));
                return Obj(props);
            });
        }

        /// <summary>The player whose id comes next in the body.</summary>
        Player Me(Request r)
        {
            return Store.Get(r.Int());
        }
    }
}
