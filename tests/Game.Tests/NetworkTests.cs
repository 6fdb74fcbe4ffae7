/*
 * Checks the network client's byte POSTs against the in-process game server, looking at what the
 * server stored and what the reply or error callbacks got. Requests finish, and callbacks run,
 * only once the host advances frames.
 */
using UnityEngine;
using Xunit;

/// <summary>The network client against the game server stand-in.</summary>
public class NetworkTests
{
    [Fact]
    public void MessageAndPlainIntBodiesReachTheServerAndTheRepliesTheCallbacks()
    {
        var host = World.Boot();
        XUserInfoData guest = null, synced = null;
        // The register body is a MessageData holding an int 0 and then the device string. The
        // reply is unpacked into a fresh XUserInfoData.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("register"), b =>
        {
            guest = new XUserInfoData();
            MessageData.CreateMessage(b).Pakcet2Object(guest);
        }, e => { }, () =>
        {
            var m = new MessageData();
            m.AddInt(0);
            m.AddString("network-test-device");
            return m;
        });
        host.Frames(2);
        Assert.Equal("network-test-device", World.Server.Store.Get(guest.id).Device);
        // Here the body builder returns the bare guest id instead of building a MessageData.
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("login_synchronization"), b =>
        {
            synced = new XUserInfoData();
            MessageData.CreateMessage(b).Pakcet2Object(synced);
        }, e => { }, () => guest.id);
        host.Frames(2);
        Assert.Equal(guest.username, synced.username);
    }

    [Fact]
    public void AnUnreachableServerOrARefusalReachesTheErrorCallback()
    {
        var host = World.Boot();
        string refused = null, unreachable = null;
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("login_synchronization"), b => { }, e => refused = e, () => -5);
        // GetURL is read per call, so the refused request above keeps the live server. This
        // request goes to a free local port that nothing listens on.
        HttpUrls.Server = "http://127.0.0.1:" + GameServer.Server.FreePort() + "/";
        BerryNetObj.Instance.HttpPostBytes(HttpUrls.GetURL("register"), b => { }, e => unreachable = e, () => 0);
        host.Frames(2);
        // The static address is restored before the asserts, so a failing assert cannot leave
        // later tests pointed at the dead port.
        HttpUrls.Server = World.Server.Url;
        Assert.Equal("no such player: -5", refused);
        Assert.False(string.IsNullOrEmpty(unreachable));
    }
}
