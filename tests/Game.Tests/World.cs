using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Boots the program as the start does, in a fresh data folder, for one test.</summary>
public static class World
{
    /// <summary>The game server stand-in, on a free loopback port, for the whole test run.</summary>
    public static readonly GameServer.Server Server = StartServer();

    static GameServer.Server StartServer()
    {
        var server = new GameServer.Server(GameServer.Server.FreePort());
        server.Start();
        HttpUrls.Server = server.Url;
        return server;
    }

    /// <summary>Starts the program in a fresh data folder, as the start does.</summary>
    public static Host Boot()
    {
        HttpUrls.Server = Server.Url;
        string dir = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        XUserInfoManager.fi = new FileIO(dir);
        XUserInfoManager.userMeta.Clear();
        return new Host(dir, false);
    }

    public static GameObject Find(string path)
    {
        var go = Host.Find(path);
        Assert.True(go != null, "no object " + path);
        return go;
    }
}
