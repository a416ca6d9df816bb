/*
 * Runs the client start in this process against the repository's Assets, with persistent data in a
 * fresh temporary folder, and checks three starts in turn. The first shows the login panel with
 * the help panel over it. The second fills in the phone and password saved through LoginMgr. The
 * third runs on a copy of streaming assets without the grade table and shows a request-error tip
 * instead of login. EngineHost.Reset at the end clears the engine state that the starts left
 * behind.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>J1: the app's start, in this process, as the Player builds it.</summary>
public class StartTests
{
    [Fact]
    public void LoginPanelShowsHelpOverItAndSavedAccountIsFilledInNextStart()
    {
        Application.dataPath = Path.Combine(App.Repo, "Assets");
        Application.streamingAssetsPath = Path.Combine(App.Repo, "Assets", "StreamingAssets");
        Application.persistentDataPath = Directory.CreateTempSubdirectory("client-start").FullName;
        Program.Start();
        Program.Settle();
        Assert.Contains("LoginPanel/m_main/btn_toLogin", Program.Screen());

        Program.Run("click btn_notice");
        Assert.Contains("HelpPanel/btn_ok", Program.Screen());
        Assert.Contains("LoginPanel/m_main", Program.Screen());
        Program.Run("click HelpPanel/btn_ok");
        Assert.DoesNotContain("HelpPanel", Program.Screen());

        // Saving between the starts gives the second start the account it must fill back into the
        // login fields.
        Singleton<LoginMgr>.Ins.SavePhoneNumberAndPasswordToPref("13800000001", "secret1");
        Program.Start();
        Program.Settle();
        Program.Run("click btn_toLogin");
        Assert.Contains("inp_phoneNum input \"13800000001\"", Program.Screen());
        Transform login = GameObject.Find("Canvas/LoginPanel").transform;
        Assert.Equal("secret1", login.Find("m_oldUserLogin/inp_password").GetComponent<InputField>().text);

        // a table that can't be read stops the start with a tip: no login on missing data
        string streaming = Directory.CreateTempSubdirectory("client-streaming").FullName;
        App.Copy(Application.streamingAssetsPath, streaming);
        File.Delete(Path.Combine(streaming, "cfg", "GradeCfg.json"));
        // Only the copy loses GradeCfg.json, so the repository's own streaming assets stay whole
        // for other tests.
        Application.streamingAssetsPath = streaming;
        Program.Start();
        Program.Settle();
        Assert.DoesNotContain("LoginPanel", Program.Screen());
        Assert.Contains("AlertBox \"" + cfg.Consts.TIP_REQUEST_ERROR, Program.Screen());
        EngineHost.Reset();
    }
}
