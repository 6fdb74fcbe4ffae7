// Stand-in for the ShareSDK sign-in service (cn.sharesdk.unity3d): sign-in is not rebuilt. Authorize and
// GetUserInfo answer through the handlers the code sets, with the state and the openid of the settings file
// (keys wechat_state: Success, Fail or Cancel; wechat_openid), which the host hands over in Settings.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace cn.sharesdk.unity3d
{
    public enum ResponseState { Begin = 0, Success = 1, Fail = 2, Cancel = 3 }
    public enum PlatformType { WeChat = 22, WeChatMoments = 23, QQ = 24 }

    public class ShareSDK : MonoBehaviour
    {
        public delegate void EventHandler(int reqID, ResponseState state, PlatformType type, Hashtable data);
        /// <summary>The stand-in's answers: "wechat_state" and "wechat_openid", set by the host.</summary>
        public static Dictionary<string, string> Settings = new Dictionary<string, string>();
        public EventHandler authHandler, showUserHandler, shareHandler;
        int reqID;

        ResponseState State()
        {
            Settings.TryGetValue("wechat_state", out var s);
            return s == null ? ResponseState.Success : (ResponseState)System.Enum.Parse(typeof(ResponseState), s, true);
        }

        public int Authorize(PlatformType platform)
        {
            authHandler?.Invoke(++reqID, State(), platform, new Hashtable());
            return reqID;
        }

        public int GetUserInfo(PlatformType platform)
        {
            var data = new Hashtable();
            var state = State();
            if (state == ResponseState.Success) data["openid"] = Settings.TryGetValue("wechat_openid", out var id) ? id : "";
            showUserHandler?.Invoke(++reqID, state, platform, data);
            return reqID;
        }

        public bool IsAuthorized(PlatformType platform) { return State() == ResponseState.Success; }
        public void CancelAuthorize(PlatformType platform) { }
    }
}
