using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A program of the build (the Player or the Server) run as its own process, driven through stdin/stdout.</summary>
public class Proc : IDisposable
{
    readonly Process p;
    readonly BlockingCollection<string> lines = new BlockingCollection<string>();
    public readonly List<string> All = new List<string>();

    public Proc(string dll, string args)
    {
        var psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, dll) + "\" " + args)
        {
            RedirectStandardInput = true, RedirectStandardOutput = true, RedirectStandardError = true,
            UseShellExecute = false, StandardOutputEncoding = Encoding.UTF8,
        };
        p = Process.Start(psi);
        p.OutputDataReceived += (s, e) => { if (e.Data != null) { lock (All) All.Add(e.Data); lines.Add(e.Data); } else lines.CompleteAdding(); };
        p.ErrorDataReceived += (s, e) => { };
        p.BeginOutputReadLine();
        p.BeginErrorReadLine();
    }

    public void Send(string line) { p.StandardInput.WriteLine(line); p.StandardInput.Flush(); }

    /// <summary>Reads lines until one matches, and gives that match.</summary>
    public Match WaitFor(string pattern, int seconds = 30)
    {
        var re = new Regex(pattern);
        var until = DateTime.UtcNow.AddSeconds(seconds);
        while (DateTime.UtcNow < until)
        {
            if (lines.TryTake(out string l, 200)) { var m = re.Match(l); if (m.Success) return m; }
            else if (lines.IsCompleted) break;
        }
        throw new Exception("timed out waiting for " + pattern + "\n" + string.Join("\n", All));
    }

    public void Dispose() { try { if (!p.HasExited) p.Kill(true); } catch { } p.Dispose(); }
}

/// <summary>The stand-in server and one or more Players against it, each in its own folders.</summary>
public class App : IDisposable
{
    public static readonly string Repo = FindRepo();
    public readonly string Dir = Path.Combine(Path.GetTempPath(), "client-tests-" + Guid.NewGuid().ToString("N"));
    public readonly int Port = FreePort(), HttpPort = FreePort();
    public Proc Server;
    readonly List<Proc> players = new List<Proc>();

    public App(string serverArgs = "")
    {
        Directory.CreateDirectory(Path.Combine(Dir, "http"));
        Server = new Proc("Server.dll", $"--port {Port} --http-port {HttpPort} --http-dir \"{Dir}/http\" --cfg \"{Repo}/Assets/StreamingAssets/cfg\" {serverArgs}");
        Server.WaitFor("^listening");
    }

    /// <summary>A copy of the bundled StreamingAssets whose settings point at this test's server.</summary>
    public string Streaming(string name = "streaming")
    {
        string dir = Path.Combine(Dir, name);
        if (Directory.Exists(dir)) return dir;
        Copy(Path.Combine(Repo, "Assets", "StreamingAssets"), dir);
        File.WriteAllText(Path.Combine(dir, "gameconfig", "ServerList.xml"),
            $"<ServerList><Server host=\"127.0.0.1\" port=\"{Port}\" http=\"http://127.0.0.1:{HttpPort}\"/></ServerList>");
        return dir;
    }

    /// <summary>Starts a Player; players with the same name share their saved data, as one phone does.</summary>
    public Player Start(string phone = "phone")
    {
        var pl = new Player(new Proc("Player.dll", $"--assets \"{Repo}/Assets\" --streaming \"{Streaming()}\" --persistent \"{Dir}/{phone}\""));
        players.Add(pl.P);
        return pl;
    }

    public string Sms(string phone) => Server.WaitFor("^SMS " + phone + " (\\d+)").Groups[1].Value;

    static string FindRepo()
    {
        for (string d = AppContext.BaseDirectory; d != null; d = Path.GetDirectoryName(d))
            if (File.Exists(Path.Combine(d, "README.md")) && Directory.Exists(Path.Combine(d, "Assets"))) return d;
        throw new Exception("repo not found");
    }

    static int FreePort() { var l = new TcpListener(IPAddress.Loopback, 0); l.Start(); int p = ((IPEndPoint)l.LocalEndpoint).Port; l.Stop(); return p; }

    public static void Copy(string from, string to)
    {
        foreach (string d in Directory.GetDirectories(from, "*", SearchOption.AllDirectories)) Directory.CreateDirectory(d.Replace(from, to));
        Directory.CreateDirectory(to);
        foreach (string f in Directory.GetFiles(from, "*", SearchOption.AllDirectories)) File.Copy(f, f.Replace(from, to), true);
    }

    public void Dispose()
    {
        foreach (var p in players) p.Dispose();
        Server.Dispose();
        try { Directory.Delete(Dir, true); } catch { }
    }
}

/// <summary>One Player: each command's output up to its closing ".".</summary>
public class Player
{
    public readonly Proc P;
    public Player(Proc p) { P = p; Read(); }

    string Read()
    {
        var sb = new StringBuilder();
        for (;;)
        {
            string l = P.WaitFor("^.*$", 60).Value;
            if (l == ".") return sb.ToString();
            sb.Append(l).Append('\n');
        }
    }

    public string Do(string cmd) { P.Send(cmd); string r = Read(); Assert.DoesNotContain("error:", r); return r; }
    public string Screen() => Do("screen");
    public string Click(string name) => Do("click " + name);
    public string Type(string name, string text) => Do("type " + name + " " + text);
}
