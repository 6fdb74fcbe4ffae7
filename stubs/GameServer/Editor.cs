// Stand-in for the game's server: the level editor's uploads and the list of a player's uploaded levels.
using System.Linq;

namespace GameServer
{
    public partial class Server
    {
        void RegisterEditor()
        {
            // A saved level goes online: 0, or 1 when its author is unknown or it has no bytes.
            On("upload_level", r =>
            {
                var data = new XUploadMapData();
                r.Body.Pakcet2Object(data);
                if (!Store.Players.TryGetValue(data.uid, out var author) || data.mapbytes.Count == 0) return Ints(1);
                var level = Store.NewLevel(author, data.levelName, data.mapbytes.ToArray());
                level.Vo.levelLabel = data.levelLabel;
                level.Describe = data.description;
                level.Jackpot = data.jackpot;
                author.Info.uploadNum++;
                return Ints(0);
            });
            On("player_uploadchallenge_levellist", r =>
            {
                int id = r.Int();
                return Obj(Store.Levels.Values.Where(l => !l.Official && l.Vo.uid == id).Select(l => l.Vo).ToList());
            });
        }
    }
}
