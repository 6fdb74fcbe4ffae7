// Stand-in for the game's server: the players and levels it starts with. A level is the game's own
// EditSceneInfo (start point 1001, goal 1002, a floor of grass bricks 1003), written as MessageData.
using System.Collections.Generic;

namespace GameServer
{
    public partial class Store
    {
        /// <summary>The players who were there before: authors of the seeded levels.</summary>
        public readonly List<Player> SeedPlayers = new List<Player>();

        /// <summary>A plain level of the given width: a floor, the start on its left, the goal on its right.</summary>
        public static byte[] PlainLevel(string name, int width)
        {
            var info = new EditSceneInfo();
            info.PutMetaValue("set_name", name);
            info.PutMetaValue("set_zhuti", "0");
            info.PutMetaValue("set_levelDifficulty", "1");
            info.PutMetaValue("set_levelType", "1");
            info.PutMetaValue("set_describe", name);
            info.PutMetaValue("set_jiangchi", "1");
            info.PutMetaValue("capture", "");
            for (int x = 0; x < width; x++) info.items.Add(new SceneItemInfo { id = "1003", pos = new Position2(x, 0), metas = new List<MetaValue>() });
            info.items.Add(new SceneItemInfo { id = "1001", pos = new Position2(1, 1), metas = new List<MetaValue>() });
            info.items.Add(new SceneItemInfo { id = "1002", pos = new Position2(width - 2, 1), metas = new List<MetaValue>() });
            var m = new MessageData();
            m.AddObject(info);
            return m.ToDataBytes();
        }

        void SeedCore()
        {
            foreach (var name in new[] { "小明", "小红", "阿强" })
            {
                var p = NewPlayer(name);
                p.Account = "seed" + p.Info.id;
                p.Info.head = (SeedPlayers.Count + 1) + "";
                SeedPlayers.Add(p);
            }
            // The official levels, numbered like the adventure table.
            for (int id = 1; id <= 17; id++)
            {
                var l = PutLevel(id, null, "官方关卡" + id, PlainLevel("官方关卡" + id, 10 + id % 5));
                l.Official = true;
                l.Vo.userName = "官方";
            }
            // Levels the seeded players uploaded.
            for (int i = 0; i < 6; i++)
            {
                var author = SeedPlayers[i % SeedPlayers.Count];
                var l = NewLevel(author, author.Info.username + "的关卡" + (i + 1), PlainLevel(author.Info.username + "的关卡" + (i + 1), 12));
                l.Vo.levelLabel = (1001 + i % 3) + "," + (1004 + i % 8);
                l.Describe = "第" + (i + 1) + "个玩家关卡";
                l.Jackpot = 1000 * (i + 1);
                author.Info.uploadNum++;
            }
        }
    }
}
