using System;
using System.IO;

/// <summary>
/// dotnet run --project start [-- --data DIR]: boots the game and reads one command a line from standard input.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        string data = Path.Combine(Directory.GetCurrentDirectory(), "data");
        for (int i = 0; i + 1 < args.Length; i++) if (args[i] == "--data") data = args[i + 1];
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        var server = new GameServer.Server(new Uri(HttpUrls.Server).Port, Path.Combine(data, "server.json"));
        server.Start();
        var host = new Host(data, true);
        Console.WriteLine("ready: scene " + UnityEngine.Engine.ActiveScene + "; commands: click PATH, type PATH TEXT, key KEY down|up, drag PATH X Y, wait SECONDS, show [PATH], quit");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            if (!host.Execute(line)) break;
        }
        return 0;
    }
}
