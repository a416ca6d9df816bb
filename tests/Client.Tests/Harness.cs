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

    public void Dispose() { try { if (!p.HasExited) { p.Kill(true); p.WaitForExit(5000); } } catch { } p.Dispose(); }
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

    /// <summary>Signs up a new phone from the LoginPanel's first page with the code from the server's console, and
    /// fills in the InfoPanel (广州市, its first school, for a student the grade); gives the screen with the tip it ends on.</summary>
    public string Register(Player p, string phone, string password, bool teacher = false, string name = "小明", int grade = 1)
    {
        p.Click("btn_toLogin"); p.Type("inp_phoneNum", phone); p.Click("btn_finishInputPhoneNum"); p.Click("btn_resendCode");
        p.Type("inp_code", Sms(phone)); p.Click("btn_fillCodeFinish");
        p.Type("inp_setPassword", password); p.Click("btn_finishSetPassword");
        p.Click(teacher ? "m_teacherToggle" : "m_studentToggle"); p.Click("btn_chooseIdentityFinish");
        p.Click("btn_setName"); p.Type("inp_name", name); p.Click("btn_finishName");
        p.Click("btn_setSex"); p.Click("btn_boy");
        p.Click("btn_region"); p.Click("btn_g"); p.ClickText("广州市");
        p.Click("btn_setSchool"); p.ClickText("广州市第一小学");
        if (!teacher) { p.Click("btn_seStartTime"); p.Click("m_cell_1(" + (grade - 1) + ")"); }
        p.Click("btn_finishAddInfo");
        return p.Screen();
    }

    /// <summary>Logs in from the LoginPanel's first page; gives the screen it lands on.</summary>
    public string Login(Player p, string phone, string password)
    {
        p.Click("btn_toLogin"); p.Type("inp_phoneNum", phone); p.Click("btn_finishInputPhoneNum");
        p.Type("inp_password", password); p.Click("btn_login");
        return p.Screen();
    }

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

    /// <summary>A tap on the label showing that text (the tap reaches its clickable parent, as a list cell).</summary>
    public string ClickText(string text) => Click(Regex.Match(Screen(), "^(\\S+) \"" + Regex.Escape(text) + "\"", RegexOptions.Multiline).Groups[1].Value);

    /// <summary>Lets time pass until the screen shows that text (a push from the server); gives that screen.</summary>
    public string WaitFor(string text)
    {
        string s = Screen();
        for (int i = 0; i < 100 && !s.Contains(text); i++) { Thread.Sleep(50); Do("wait 0.1"); s = Screen(); }
        return s;
    }
}
