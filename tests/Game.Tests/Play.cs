using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using Microsoft.AspNetCore.Builder;
using UnityEngine;

/// <summary>Plays the Player on a script, as a user would from standard input.</summary>
static class Play
{
    public static readonly string[] T = { "stroke 400,500 600,500", "stroke 500,500 500,300" };
    public static readonly string[] E = { "stroke 580,500 420,500 420,300 580,300", "stroke 420,400 540,400" };
    public static readonly string[] S = { "stroke 580,480 550,500 450,500 410,470 410,430 450,404 550,396 590,370 590,330 550,300 450,300 410,320" };
    public static readonly string[] TypeTest = { "wait 4.1", "key t", "key e", "key s", "key t" };
    public static readonly string[] DrawTest = new[] { "wait 4.1" }.Concat(T).Concat(E).Concat(S).Concat(T).ToArray();

    /// <summary>Each script item is a command line, an array of them, or an Action run when the script reaches it.</summary>
    public static string Run(string args, params object[] script)
    {
        StringWriter output = new StringWriter();
        Player.Run(args.Split(' ', StringSplitOptions.RemoveEmptyEntries), new Script(script.SelectMany(s => s as string[] ?? new[] { s })), output);
        return output.ToString();
    }

    private sealed class Script : TextReader
    {
        private readonly Queue<object> items;

        public Script(IEnumerable<object> items)
        {
            this.items = new Queue<object>(items);
        }

        public override string ReadLine()
        {
            while (items.Count > 0 && items.Peek() is Action) ((Action)items.Dequeue())();
            return items.Count > 0 ? (string)items.Dequeue() : null;
        }
    }

    /// <summary>What each show command printed.</summary>
    public static string[] Shows(string log)
    {
        return log.Split("\nlevel ").Skip(1).ToArray();
    }

    /// <summary>The game time of the first log line holding the text.</summary>
    public static float At(string log, string text)
    {
        string line = log.Split('\n').First(l => l.Contains(text));
        return float.Parse(line.Substring(1, line.IndexOf(']') - 1), System.Globalization.CultureInfo.InvariantCulture);
    }

    public static string Text(string path)
    {
        return GameObject.Find(path).GetComponent<TextMesh>().text;
    }

    /// <summary>Points the game's HTTP proxy at a loopback port where nothing listens.</summary>
    public static void NoServer()
    {
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + FreePort());
    }

    public static int FreePort()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        int port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }
}

/// <summary>The gesture server stand-in on a loopback port, the game's proxy pointed at it.</summary>
sealed class Server : IDisposable
{
    public const string Library = "T:0,100 100,100;50,100 50,0\n";
    private readonly WebApplication app;
    private readonly string url = "http://127.0.0.1:" + Play.FreePort();

    public Server()
    {
        string file = Path.GetTempFileName();
        File.WriteAllText(file, Library);
        app = GestureServer.Create(new[] { "--urls", url, "--library", file, "--Logging:LogLevel:Default", "Warning" });
        app.StartAsync().Wait();
        HttpClient.DefaultProxy = new WebProxy(url);
    }

    /// <summary>The library the server holds now.</summary>
    public string Stored()
    {
        using (HttpClient client = new HttpClient()) return client.GetStringAsync(url + "/").Result;
    }

    public void Dispose()
    {
        Play.NoServer();
        app.StopAsync().Wait();
    }
}
