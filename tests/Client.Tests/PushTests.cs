using cfg;
using Xunit;

/// <summary>J15: pushes from the server reach the screen that is showing, also a list that is hidden meanwhile.</summary>
public class PushTests
{
    [Fact]
    public void J15_ApplierAndJoinPushedLiveAlsoToAHiddenClassList()
    {
        using var app = new App("--admin 13900000000:admin123");
        Player t = TeacherTests.Teacher(app);
        string id = TeacherTests.CreateClass(t, "一年三班");
        Player s = app.Start("student");
        app.Register(s, "13800000021", "secret1", name: "小美");
        s.Click("btn_quitStudent"); s.Click("btn_class"); s.Click("btn_startSearch");
        s.Type("inp_searchClass", id); s.Click("btn_search"); s.Click("btn_apply");
        Assert.Contains("AlertBox \"" + Consts.TIP_NEW_APPLIER, t.WaitFor(Consts.TIP_NEW_APPLIER));

        t.Click("btn_mgr"); t.Click("btn_enterSeeStudent"); t.ClickText("小美"); t.Click("btn_accept");
        Assert.Contains("AlertBox \"" + Consts.TIP_JOIN_CLASS, s.WaitFor(Consts.TIP_JOIN_CLASS));   // on the search page
        s.Click("btn_cancel");
        Assert.Contains("m_className \"一年三班\"", s.Screen());
    }
}
