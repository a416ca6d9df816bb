/*
 * Tests the data update branches of the version check. Each test writes the remote version under
 * the app's http folder and optionally serves a zip there. It then starts a Player, clicks through
 * the message boxes, and checks the screen and the files left in the phone folder.
 */
using System.IO;
using System.IO.Compression;
using Xunit;

/// <summary>J16: the data update through the version check, each branch from the Player (bundled version 1.0.0).</summary>
public class UpdateTests
{
    /// <summary>
    /// The version is written with a trailing newline, yet the stored version.txt later equals
    /// "1.0.1" exactly.
    /// </summary>
    static void Remote(App app, string version) => File.WriteAllText(Path.Combine(app.Dir, "http", "version1.txt"), version + "\n");

    [Fact]
    public void NewerDataIsDownloadedUnpackedAndUsedUntilTheBundledDataIsNewer()
    {
        using var app = new App();
        Remote(app, "1.0.1");
        string books = File.ReadAllText(Path.Combine(App.Repo, "Assets", "StreamingAssets", "cfg", "BookCfg.json"));
        // The archive sits in the folder named for the remote version, and its file name carries
        // the bundled version 1.0.0.
        using (var zip = ZipFile.Open(Path.Combine(Directory.CreateDirectory(Path.Combine(app.Dir, "http", "1.0.1")).FullName, "android_1.0.0.zip"), ZipArchiveMode.Create))
        {
            using (var w = new StreamWriter(zip.CreateEntry("cfg/BookCfg.json").Open())) w.Write(books.Replace("小熊的森林日记", "小熊的新日记"));
            // This entry's path climbs out of the unpack folder; the check below shows nothing was
            // written outside the phone folder.
            using (var w = new StreamWriter(zip.CreateEntry("../outside.txt").Open())) w.Write("x");
        }
        string phone = Path.Combine(app.Dir, "phone");
        Player p = app.Start();
        Assert.Contains("MessageBox/txt_content \"应用内数据需要更新，是否更新\"", p.Screen());
        p.Click("MessageBox/btn_ok");
        Assert.Contains("更新成功，需要重新启动应用", p.Screen());
        // Confirming the success box must make the Player quit.
        Assert.Contains("quit", p.Click("MessageBox/btn_ok"));
        Assert.Equal("1.0.1", File.ReadAllText(Path.Combine(phone, "version.txt")));
        Assert.Contains("小熊的新日记", File.ReadAllText(Path.Combine(phone, "cfg", "BookCfg.json")));
        Assert.False(File.Exists(Path.Combine(app.Dir, "outside.txt")));

        // The remote version still reads 1.0.1, but it now matches the stored one, so no box
        // appears.
        p = app.Start();
        Assert.DoesNotContain("MessageBox", p.Screen());
        app.Register(p, "13800000001", "secret1");
        p.Click("btn_quitStudent");
        Assert.Contains("txt_name \"小熊的新日记\"", p.Screen());
        p.P.Dispose();

        // The bundled version 1.0.2 now exceeds the downloaded 1.0.1, so this start deletes the
        // downloaded version.txt and cfg folder and the bundled book name returns.
        File.WriteAllText(Path.Combine(app.Streaming(), "version.txt"), "1.0.2");
        p = app.Start();
        Assert.False(File.Exists(Path.Combine(phone, "version.txt")) || Directory.Exists(Path.Combine(phone, "cfg")));
        // The account registered earlier still logs in after the downloaded data is cleared.
        Assert.Contains("txt_name \"小熊的森林日记\"", app.Login(p, "13800000001", "secret1"));
    }

    [Fact]
    public void FailedDownloadIsReportedAsFailure()
    {
        using var app = new App();
        // No archive is served, so the download itself fails.
        Remote(app, "1.0.1");
        Player p = app.Start();
        p.Click("MessageBox/btn_ok");
        string s = p.Screen();
        Assert.Contains("AlertBox \"更新失败\"", s);
        Assert.DoesNotContain("MessageBox", s);
        Assert.False(File.Exists(Path.Combine(app.Dir, "phone", "version.txt")));

        // a download that is no archive fails in the unpacking
        File.WriteAllText(Path.Combine(Directory.CreateDirectory(Path.Combine(app.Dir, "http", "1.0.1")).FullName, "android_1.0.0.zip"), "not a zip");
        p.P.Dispose();
        p = app.Start();
        p.Click("MessageBox/btn_ok");
        s = p.Screen();
        Assert.Contains("AlertBox \"更新失败\"", s);
        Assert.DoesNotContain("MessageBox", s);
        Assert.False(File.Exists(Path.Combine(app.Dir, "phone", "version.txt")));
    }

    [Fact]
    public void MuchNewerAppAsksForTheStoreAndQuits()
    {
        using var app = new App();
        // Unlike 1.0.1, remote 1.1.0 leads to the store prompt instead of a data update.
        Remote(app, "1.1.0");
        Player p = app.Start();
        Assert.Contains("MessageBox/txt_content \"当前版本太低，请及时前往应用商店更新App\"", p.Screen());
        Assert.Contains("quit", p.Click("MessageBox/btn_ok"));
    }
}
