// Stand-in for the game's server: sign-up, sign-in, guest and WeChat accounts, play time.
using System;
using System.Linq;
using System.Text;

namespace GameServer
{
    public partial class Server
    {
        void RegisterLogin()
        {
            // A guest of a device keeps its account; a new device gets a new guest.
            On("register", r =>
            {
                r.Int();
                string device = r.Str();
                var p = Store.Players.Values.FirstOrDefault(x => x.Device == device && x.Account == "" && x.OpenId == "")
                    ?? Store.Players.Values.FirstOrDefault(x => x.Device == device && x.Account == "");
                if (p == null)
                {
                    p = Store.NewPlayer("");
                    p.Info.username = "游客" + p.Info.id;
                    p.Device = device;
                }
                return Obj(p.Info);
            });
            // The old sign-in sends the typed name and password (and the device).
            On("login", r =>
            {
                var p = Account(r.Str());
                if (r.Str() != p.Password) throw new Refusal("wrong password");
                return Obj(p.Info);
            });
            On("regist", r =>
            {
                string user = r.Str(), password = r.Str(), device = r.Str();
                if (Store.Players.Values.Any(x => x.Account == user)) throw new Refusal("account taken");
                var p = Store.NewPlayer(user);
                p.Account = user; p.Password = password; p.Device = device;
                return Obj(p.Info);
            });
            On("get_verify_code", r =>
            {
                var p = Account(r.Str());
                p.Code = new Random().Next(1000, 10000).ToString();
                Console.WriteLine("game server: verification code for " + p.Account + " is " + p.Code);
                return Ints(0);
            });
            On("verify_change_password", r =>
            {
                var p = Account(r.Str());
                if (p.Code == "" || r.Str() != p.Code) throw new Refusal("wrong verification code");
                return Ints(0);
            });
            On("change_password", r =>
            {
                string user = r.Str(), password = r.Str();
                var p = Store.Players.Values.FirstOrDefault(x => x.Account == user);
                if (p == null || p.Code == "") return Encoding.UTF8.GetBytes("0");
                p.Password = password;
                p.Code = "";
                return Encoding.UTF8.GetBytes("1");
            });
            On("we_chat_resiter", r =>
            {
                string openid = r.Str(), device = r.Str();
                var p = Store.Players.Values.FirstOrDefault(x => x.OpenId == openid);
                if (p == null)
                {
                    p = Store.NewPlayer("");
                    p.Info.username = "微信用户" + p.Info.id;
                    p.OpenId = openid; p.Device = device; p.Info.money_two = 2;
                }
                return Obj(p.Info);
            });
            // Binds a guest to a WeChat account: 0 bound, 1 that WeChat account is someone else's.
            On("data_migrations", r =>
            {
                var p = Store.Get(r.Int());
                string openid = r.Str();
                if (Store.Players.Values.Any(x => x.OpenId == openid && x != p)) return Ints(1);
                p.OpenId = openid;
                if (p.Info.money_two < 2) p.Info.money_two = 2;
                return Ints(0);
            });
            // The binding reward, once: 0 and 50 crystals; 1 when it was taken.
            On("receive_wechat_rewords", r =>
            {
                var p = Store.Get(r.Int());
                if (p.OpenId == "" || p.Info.money_two == 3) return Ints(1);
                p.Info.money_two = 3;
                p.Info.money_one += 50;
                return Ints(0);
            });
            On("login_synchronization", r => Obj(Store.Get(r.Int()).Info));
            On("syn_user_info", r => Obj(Store.Get(r.Int()).Info));
            On("add_onLine_time", r =>
            {
                var p = Store.Get(r.Int());
                p.OnlineMinutes += r.Int();
                return Ints(0);
            });
            On("bind_visitor_account", r =>
            {
                var p = Store.Get(r.Int());
                string user = r.Str(), password = r.Str();
                if (Store.Players.Values.Any(x => x.Account == user && x != p)) throw new Refusal("account taken");
                p.Account = user; p.Password = password;
                p.Info.username = user;
                return Obj(p.Info);
            });
        }

        Player Account(string user)
        {
            var p = Store.Players.Values.FirstOrDefault(x => x.Account == user);
            if (p == null) throw new Refusal("no such account");
            return p;
        }
    }
}
