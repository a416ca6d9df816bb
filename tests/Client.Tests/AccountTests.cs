/*
 * Drives the client through account journeys by clicking and typing into named elements of Players
 * and checking the text that Screen returns for element paths, quoted values and alert tips from
 * Consts. Each test opens its own App, which is disposed when the test ends. Several Players can
 * be started on one App and share its server, so an account made in one can log in from another.
 * Sms hands back the code sent to a phone, and Register and Login return the resulting screen so
 * it can be asserted on at once.
 */
using cfg;
using Xunit;

/// <summary>J2-J5: register, log in, forgot password, settings; Players against the stand-in server.</summary>
public class AccountTests
{
    [Fact]
    public void J2_RegisterStudentWithOtherSchoolAndTeacherInReview()
    {
        using var app = new App();
        Player p = app.Start();
        p.Click("btn_toLogin"); p.Type("inp_phoneNum", "13800000001"); p.Click("btn_finishInputPhoneNum"); p.Click("btn_resendCode");
        string code = app.Sms("13800000001");
        // Appending a digit makes the code surely wrong, so the error tip must show before the
        // real code is typed into the same field.
        p.Type("inp_code", code + "9"); p.Click("btn_fillCodeFinish");
        Assert.Contains(Consts.TIP_SMS_CODE_ERROR, p.Screen());
        p.Type("inp_code", code); p.Click("btn_fillCodeFinish");
        p.Type("inp_setPassword", "secret1"); p.Click("btn_finishSetPassword");
        // The name is still empty here, so finishing the info page has to be refused with the
        // empty-name tip.
        p.Click("m_studentToggle"); p.Click("btn_chooseIdentityFinish"); p.Click("btn_finishAddInfo");
        Assert.Contains(Consts.TIP_NAME_IS_EMPTY, p.Screen());
        p.Click("btn_setName"); p.Type("inp_name", "小红"); p.Click("btn_finishName");
        p.Click("btn_setSex"); p.Click("btn_girl");
        p.Click("btn_region"); p.Click("btn_h"); p.ClickText("杭州市");
        p.Click("btn_setSchool"); p.ClickText("其他"); p.Type("inp_otherSchool", "实验学校"); p.Click("btn_confirmOtherSchool");
        p.Click("btn_seStartTime"); p.ClickText("三年级");
        string s = p.Screen();
        // Each value is matched after a slash, which ties the match to the element name as well as
        // its quoted text.
        foreach (string shown in new[] { "txt_name \"小红\"", "txt_sex \"女\"", "txt_region \"杭州市\"", "txt_school \"实验学校\"", "txt_enterTime \"三年级\"" })
            Assert.Contains("/" + shown, s);
        p.Click("btn_finishAddInfo"); p.Click("btn_quitStudent");
        // The grade picked at registration is carried over as the chosen entry of the level
        // panel's book dropdown.
        Assert.Contains("ChuangGuanEntry/m_levelPanel/m_dropDownBook choose 3 \"三年级\"", p.Screen());

        Player t = app.Start("teacher");
        // A teacher's registration ends on the review tip, not on a main panel.
        Assert.Contains("m_teacherTip/btn_startReview", app.Register(t, "13800000002", "secret2", teacher: true));
        t.Click("btn_startReview");
        Assert.Contains("Canvas/TeacherUploadImg/btn_start", t.Screen());
    }

    [Fact]
    public void J3_LoginLandsByTypeAlertsAndSavesTheAccount()
    {
        using var app = new App();
        app.Register(app.Start("s"), "13800000001", "secret1");
        app.Register(app.Start("t"), "13800000002", "secret2", teacher: true);
        Player p = app.Start();
        // The wrong password leaves the form open, so the right one can be typed in place.
        Assert.Contains(Consts.TIP_WRONG_PASSWORD, app.Login(p, "13800000002", "wrong2"));
        p.Type("inp_password", "secret2"); p.Click("btn_login");
        // An unreviewed teacher lands on the teacher panel with the in-review text.
        Assert.Contains("Canvas/TeacherMainPanel/txt_inReview \"教师资格审核中\"", p.Screen());
        p = app.Start();
        p.Click("btn_toLogin"); p.Click("btn_finishInputPhoneNum");
        // A fresh Player finds the last password already filled in, so the logged-in account has
        // been kept on the client.
        Assert.Contains("m_oldUserLogin/inp_password input \"secret2\"", p.Screen());
        Assert.Contains("Canvas/ChuangGuanEntry/m_levelPanel", app.Login(app.Start("s2"), "13800000001", "secret1"));

        // the phone passed the check as known, then the server lost its users
        p = app.Start("s3");
        p.Click("btn_toLogin"); p.Type("inp_phoneNum", "13800000001"); p.Click("btn_finishInputPhoneNum"); p.Type("inp_password", "secret1");
        app.Server.Dispose();
        // The new server reuses the same ports and config but starts with no users; waiting for
        // its listening line keeps the click from racing the restart.
        app.Server = new Proc("Server.dll", $"--port {app.Port} --http-port {app.HttpPort} --cfg \"{App.Repo}/Assets/StreamingAssets/cfg\"");
        app.Server.WaitFor("^listening");
        p.Click("btn_login");
        Assert.Contains(Consts.TIP_USER_NOT_EXISTS, p.Screen());
    }

    [Fact]
    public void J4_ForgotPasswordSetsANewOneAndLogsIn()
    {
        using var app = new App();
        Player p = app.Start();
        app.Register(p, "13800000003", "secret3");
        p.Click("btn_quitStudent"); p.Click("btn_my"); p.Click("btn_setting"); p.Click("btn_quit");
        p.Click("btn_toLogin"); p.Type("inp_phoneNum", "13800000003"); p.Click("btn_finishInputPhoneNum"); p.Click("btn_forgetPassword");
        p.Type("inp_forgetPhoneNum", "13800000003"); p.Click("btn_backPassword");
        // This code is fetched but never typed; the flow leaves the code page instead.
        app.Sms("13800000003");
        // the code page's back button, then a new phone: a registration, its code goes to that phone
        p.Click("btn_fillCodeToInputPhoneNum"); p.Type("inp_phoneNum", "13800000006"); p.Click("btn_finishInputPhoneNum");
        // The wait lets the code count-down run out so that resend works again.
        p.Do("wait 61"); p.Click("btn_resendCode");
        app.Sms("13800000006");
        p.Click("btn_fillCodeToInputPhoneNum"); p.Type("inp_phoneNum", "13800000003"); p.Click("btn_finishInputPhoneNum"); p.Click("btn_forgetPassword");
        p.Type("inp_forgetPhoneNum", "13800000003"); p.Click("btn_backPassword");
        // The newest code for the original phone completes the reset and sets the new password.
        p.Type("inp_code", app.Sms("13800000003")); p.Click("btn_fillCodeFinish");
        p.Type("inp_setPassword", "newpass3"); p.Click("btn_finishSetPassword");
        Assert.Contains("Canvas/ChuangGuanEntry/m_levelPanel", p.Screen());
        // Checked from a separate Player: the old password no longer works.
        Assert.Contains(Consts.TIP_WRONG_PASSWORD, app.Login(app.Start("third"), "13800000003", "secret3"));

        // the reset is over and its count-down has given back the code button: after logging out, a new phone registers
        p.Do("wait 61"); p.Click("btn_my"); p.Click("btn_setting"); p.Click("btn_quit");
        app.Register(p, "13800000005", "secret5");
        Assert.Contains("Canvas/ChuangGuanEntry/m_levelPanel", app.Login(app.Start("fourth"), "13800000005", "secret5"));
    }

    [Fact]
    public void J5_SettingsAccountFeedbackAboutLogOutAndServerAlert()
    {
        using var app = new App();
        Player r = app.Start();
        app.Register(r, "13800000004", "secret4");
        // The account page shows the phone number the account was registered with.
        r.Click("btn_quitStudent"); r.Click("btn_my"); r.Click("btn_setting"); r.Click("btn_account");
        Assert.Contains("Settings/m_account/txt_phoneMumber \"13800000004\"", r.Screen());
        Player p = app.Start("other");
        app.Login(p, "13800000004", "secret4");
        p.Click("btn_my"); p.Click("btn_setting"); p.Click("btn_account");
        // A second client logged into the same account shows the same number.
        Assert.Contains("Settings/m_account/txt_phoneMumber \"13800000004\"", p.Screen());
        p.Click("btn_quitaccount"); p.Click("btn_feedback"); p.Click("btn_submit");
        // An empty feedback is refused before anything is sent.
        Assert.Contains("AlertBox \"内容为空\"", p.Screen());
        p.Type("m_input", "很好用"); p.Click("btn_submit");
        Assert.Contains("AlertBox \"已提交\"", p.Screen());
        p.Click("btn_quitfeedback"); p.Click("btn_about"); p.Click("txt_phone");
        // Tapping the phone text makes a native call, which shows up in the screen dump as a java
        // line.
        Assert.Contains("java MakePhoneCall(010-62345678)", p.Screen());
        p.Click("About/btn_back");
        app.Server.Send("alert 系统维护");
        // The server's alert reaches the client on its own time, so WaitFor is used instead of
        // Screen.
        Assert.Contains("AlertBox \"系统维护\"", p.WaitFor("系统维护"));
        p.Click("btn_quit");
        Assert.Contains("Canvas/LoginPanel/m_main/btn_toLogin", p.Screen());
        // After logging out, the same Player can log in again and reach the level panel.
        Assert.Contains("Canvas/ChuangGuanEntry/m_levelPanel", app.Login(p, "13800000004", "secret4"));
    }
}
