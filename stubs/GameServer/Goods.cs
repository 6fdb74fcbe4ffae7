// Stand-in for the game's server: the goods a player owns (ids of the item table: roles, frames, skins).
using System.Collections.Generic;

namespace GameServer
{
    public partial class Player
    {
        public List<int> Goods = new List<int>();
    }
}
