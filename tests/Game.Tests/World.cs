using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the program as the start does, in a fresh data folder, for one test.</summary>
public static class World
{
    /// <summary>The game server stand-in, on a free loopback port: a new one for each fresh boot.</summary>
    public static GameServer.Server Server = StartServer();

    static GameServer.Server StartServer(string file = null)
    {
        var server = new GameServer.Server(GameServer.Server.FreePort(), file);
        server.Start();
        HttpUrls.Server = server.Url;
        return server;
    }

    /// <summary>Starts the program in a fresh data folder with a fresh server, as the start does.</summary>
    public static Host Boot()
    {
        Server.Dispose();
        Server = StartServer();
        return Boot(Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N")), "test-device-" + Guid.NewGuid().ToString("N"));
    }

    /// <summary>Starts the program on a data folder as the start does: a new server that keeps its store in the folder.</summary>
    public static Host Restart(string dir, string device)
    {
        Server.Dispose();
        Server = StartServer(Path.Combine(dir, "server.json"));
        return Boot(dir, device);
    }

    /// <summary>Starts the program on a data folder (a restart when it was used before) and a device.</summary>
    public static Host Boot(string dir, string device)
    {
        HttpUrls.Server = Server.Url;
        Directory.CreateDirectory(dir);
        XUserInfoManager.fi = new FileIO(dir);
        XUserInfoManager.userMeta.Clear();
        XMainScenes.cacheTimeMeta.Clear();
        if (XUserInfoManager.fi.HasFile("userData.xbc"))
            MessageData.CreateMessage(XUserInfoManager.fi.ReadFile("userData.xbc")).Pakcet2Object(XUserInfoManager.userMeta);
        AudioSource.Played.Clear();
        var host = new Host(dir, false);
        SystemInfo.deviceUniqueIdentifier = device;
        return host;
    }

    /// <summary>Starts the program and signs in as a new guest: the main menu is open.</summary>
    public static Host SignIn()
    {
        var host = Boot();
        host.Wait(0.1f);
        host.Execute("click Canvas_UserLogin/UIPanel_Login/UIPanel_UserRegistration/buttonVisitorLogin");
        host.Wait(0.2f);
        Assert.Equal("Main", Engine.ActiveScene);
        return host;
    }

    /// <summary>The text of the Text component at the path.</summary>
    public static string Text(string path)
    {
        return Find(path).GetComponent<UnityEngine.UI.Text>().text;
    }

    public static GameObject Find(string path)
    {
        var go = Host.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }
}
