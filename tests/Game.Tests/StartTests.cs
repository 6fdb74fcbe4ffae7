using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Start-up, sign-in and the main menu, driven as a user does from the start.</summary>
public class StartTests
{
    [Fact]
    public void GuestSignInReachesTheMainMenuWithANewAccount()
    {
        var host = World.Boot();
        host.Wait(0.1f);
        int before = World.Server.Store.Players.Count;
        host.Execute("click Canvas_UserLogin/UIPanel_Login/UIPanel_UserRegistration/buttonVisitorLogin");
        host.Wait(0.2f);
        Assert.True("Main" == Engine.ActiveScene, host.Output.ToString());
        Assert.Equal(before + 1, World.Server.Store.Players.Count);
        var name = World.Find("Canvas_newMain/UIPanel_Main/textName").GetComponent<UnityEngine.UI.Text>().text;
        Assert.Equal(XUserInfoManager.XUserInfo.username, name);
        Assert.Equal(XUserInfoManager.XUserInfo.id.ToString(), XUserInfoManager.GetUserData("userID"));
    }
}
