// Stand-in for the game's server: the results area's seed data. It needs the players and levels of SeedCore, which the
// store's Seed runs first.
using System.Linq;

namespace GameServer
{
    public partial class Store
    {
        /// <summary>Comments, clears and likes of the seeded players on the first two seeded player levels.</summary>
        void SeedResults()
        {
            var levels = Levels.Values.Where(l => !l.Official).OrderBy(l => l.Vo.levelId).Take(2).ToList();
            var lines = new[] { "很好玩", "有点难", "跳台设计得不错", "终点藏得好" };
            for (int i = 0; i < levels.Count; i++)
            {
                var others = SeedPlayers.Where(p => p.Info.id != levels[i].Vo.uid).ToList();
                for (int j = 0; j < others.Count; j++)
                {
                    Comment(levels[i], others[j], lines[i * 2 + j]);
                    Play(levels[i], others[j]);
                    Play(levels[i], others[j]);
                    Clear(levels[i], others[j], 0, 30 + 11 * j + 7 * i);
                    Like(levels[i], others[j]);
                }
            }
        }
    }
}
