/*
 * Drives student journeys through Player objects on a fresh App per test, with the admin account
 * doing the teacher's part through TeacherTests' helpers. Answers come from the config JSON in
 * StreamingAssets: the right-answer index per question and the question ids per stage are loaded
 * once into static maps. The tests switch between Players in the order the server needs: a class
 * exists before a student applies to it, and a leaf change is made before the student waits and
 * reads it. Each screen is checked as text, by element path and quoted value.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using cfg;
using Newtonsoft.Json.Linq;
using Xunit;

/// <summary>J6-J9: a student's books, stage quiz, tasks, score history and classes; the admin (type 5) stands in
/// for the teacher and gives leaves.</summary>
public class StudentTests
{
    /// <summary>
    /// Phone is the one student account each test registers, and later logins in the same test
    /// reuse it.
    /// </summary>
    const string AdminArgs = "--admin 13900000000:admin123", Phone = "13800000011";
    static readonly string Cfg = Path.Combine(App.Repo, "Assets", "StreamingAssets", "cfg");
    /// <summary>
    /// Maps each question id in QuestionCfg.json to its rightAnswerIndex; an id missing here makes
    /// the Right lookup in Answer throw KeyNotFoundException.
    /// </summary>
    static readonly Dictionary<int, int> Right = JArray.Parse(File.ReadAllText(Path.Combine(Cfg, "QuestionCfg.json"))).ToDictionary(q => (int)q["id"], q => (int)q["rightAnswerIndex"]);
    /// <summary>
    /// Maps each stage id to its question ids in stage order, and Answer walks this list by
    /// position.
    /// </summary>
    static readonly Dictionary<int, List<int>> Questions = JArray.Parse(File.ReadAllText(Path.Combine(Cfg, "StageCfg.json"))).ToDictionary(s => (int)s["id"], s => s["questionIds"].Select(x => (int)x).ToList());

    /// <summary>A new first-grade student on ChuangGuanEntry.</summary>
    static Player Student(App app)
    {
        Player s = app.Start(Phone);
        // Registering gives the account REGIS_USER_DEFAUL_LEAF leaves; J7's leaf sum and J8's
        // history both count on that amount.
        app.Register(s, Phone, "secret1");
        s.Click("btn_quitStudent");
        return s;
    }

    /// <summary>Answers the open stage from question `from` to the last: its first `right` questions right, the rest wrong; doesn't submit.</summary>
    internal static void Answer(Player s, int stageId, int right, int from = 1)
    {
        List<int> ids = Questions[stageId];
        // i is zero-based and from is one-based, so from 2 starts at index 1, the second question.
        for (int i = from - 1; i < ids.Count; i++)
        {
            // btn_next is clicked only between questions, because the caller already has the first
            // one open: with from 1, index 0 is answered with no click, and index 1 is answered
            // after one.
            if (i >= from) s.Click("btn_next");
            // Indices below right get the right option and later ones get 3 minus the right index,
            // which can never equal it for an integer; for example, a right index of 1 gives
            // option 2.
            s.Click("m_select" + (i < right ? Right[ids[i]] : 3 - Right[ids[i]]));
        }
    }

    /// <summary>The admin logged in, with a first-grade class open in TeacherOneClass; gives its id.</summary>
    static (Player, string) Teacher(App app, string className)
    {
        Player t = TeacherTests.Teacher(app);
        return (t, TeacherTests.CreateClass(t, className));
    }

    /// <summary>From TeacherOneClass: accepts the first applicant and goes back.</summary>
    static void Accept(Player t)
    {
        // m_cell_0(0) is the first applicant in the list, and the two returns back out of the
        // student list and the management page.
        t.Click("btn_mgr"); t.Click("btn_enterSeeStudent"); t.Click("m_cell_0(0)"); t.Click("btn_accept");
        t.Click("btn_return"); t.Click("btn_return");
    }

    static void AddLeaf(Player admin, string phone, int number)
    {
        // The number is typed as text and may be negative, as J8's -2 shows, and btn_ok confirms
        // after the submit.
        admin.Click("btn_mgrleaf"); admin.Type("inp_phonenumber", phone); admin.Type("inp_leafnumber", number.ToString());
        admin.Click("m_leaf/btn_submit"); admin.Click("btn_ok");
    }

    [Fact]
    public void J6_BooksByGradeAndBookInfoWithLaterStagesLocked()
    {
        // No admin is needed here, because only books, book info and stage locks are read.
        using var app = new App();
        Player s = Student(app);
        s.Do("choose m_dropDownBook 10");
        string sc = s.Screen();
        Assert.Contains("m_cell(0)/m_bookList/m_book0/txt_name \"和孩子一起读书\"", sc);
        // The absence of m_book1 shows that this dropdown choice lists a single book.
        Assert.DoesNotContain("m_book1", sc);
        s.Do("choose m_dropDownBook 3");
        Assert.Contains("m_book0/txt_name \"海边的灯塔\"", s.Screen());
        s.Do("choose m_dropDownBook 1");
        Assert.Contains("m_book1/txt_name \"小熊的森林日记\"", s.Screen());

        s.ClickText("小熊的森林日记");
        sc = s.Screen();
        foreach (string shown in new[] { "txt_bookName \"小熊的森林日记\"", "txt_auther \"林小禾\"", "txt_bookFactory \"星光少儿出版社\"", "txt_stageNumber \"3\"", "m_hasRemain/txt_snailRemain \"3\"" })
            Assert.Contains("BookInfo/m_bookInfo/" + shown, sc);
        Assert.Contains("m_introContent/txt_bookSimpleInfo \"小熊嘟嘟搬进森林", sc);
        s.Click("btn_levelDetail");
        sc = s.Screen();
        Assert.DoesNotContain("txt_bookSimpleInfo", sc);
        Assert.Contains("m_cell_1(0)/GameObject/btn_go", sc);
        // At first only stage 1 has btn_go, and the later two show the lock text.
        Assert.Contains("m_cell_1(1)/GameObject/m_lock \"未解锁\"", sc);
        Assert.Contains("m_cell_1(2)/GameObject/m_lock \"未解锁\"", sc);
        s.Click("m_cell_1(1)");
        // Clicking a locked stage must not open the quiz, so no ChuangGuan path may appear.
        Assert.DoesNotContain("Canvas/ChuangGuan/", s.Screen());
        s.Click("btn_bookDetail");
        Assert.Contains("txt_bookSimpleInfo", s.Screen());
    }

    [Fact]
    public void J7_QuizPassAtNineUnlocksNextStageAndReplayCostsLeaves()
    {
        // AdminArgs creates the admin account, which later gives the student leaves.
        using var app = new App(AdminArgs);
        Player s = Student(app);
        s.ClickText("小熊的森林日记"); s.Click("btn_levelDetail"); s.Click("btn_go");
        string sc = s.Screen();
        Assert.Contains("ChuangGuan/txt_book \"小熊的森林日记第1关\"", sc);
        // With no answer chosen, only the disabled next button is shown, and clicking it gives the
        // no-answer tip.
        Assert.DoesNotContain("/btn_next (click)", sc);
        s.Click("btn_nextDisable");
        Assert.Contains("AlertBox \"你没有选择答案\"", s.Screen());
        s.Click("m_select" + Right[1101]);
        s.Click("btn_next");
        Assert.DoesNotContain("/btn_next (click)", s.Screen());
        s.Click("btn_pre");
        // Going back shows that the earlier choice is still marked with [x].
        Assert.Contains("m_select" + Right[1101] + " [x]", s.Screen());
        s.Click("btn_next");
        // Question 1 is already answered right, so answering starts at question 2, and right 9
        // still counts from question 1: indices 0 to 8 are right, which gives the score of 9.
        Answer(s, 11, 9, from: 2);
        sc = s.Screen();
        Assert.Contains("m_content/btn_sumbit (click)", sc);
        Assert.DoesNotContain("/btn_next (click)", sc);
        s.Click("btn_sumbit");
        sc = s.Screen();
        Assert.Contains("m_result/txt_score \"9\"", sc);
        Assert.Contains("m_result/txt_hint \"恭喜你闯关成功\"", sc);
        Assert.Contains("m_cell_1(1)/GameObject/btn_go", sc);
        // A score of 9 passes and unlocks stage 2, while stage 3 stays locked.
        Assert.Contains("m_cell_1(2)/GameObject/m_lock", sc);

        s.Click("btn_nextstage");
        Assert.Contains("ChuangGuan/txt_book \"小熊的森林日记第2关\"", s.Screen());
        // 8 right fails the stage, and the replay on failure asks for REPEAT_STAGE_LEAF leaves.
        Answer(s, 12, 8); s.Click("btn_sumbit");
        sc = s.Screen();
        Assert.Contains("m_result/txt_score \"8\"", sc);
        Assert.Contains("m_result/txt_hint \"闯关失败了，请再继续努力\"", sc);
        s.Click("btn_failrepeat");
        Assert.Contains("MessageBox/txt_content \"是否消耗" + Consts.REPEAT_STAGE_LEAF + "片阅芽重新闯关\"", s.Screen());
        s.Click("btn_ok");
        Answer(s, 12, 15); s.Click("btn_sumbit");
        Assert.Contains("m_result/txt_score \"15\"", s.Screen());

        // a new login keeps the progress; with too few leaves a replay shows the tip
        s = app.Start("other");
        app.Login(s, Phone, "secret1");
        s.ClickText("小熊的森林日记"); s.Click("btn_levelDetail");
        sc = s.Screen();
        // 9 right out of the stage's 15 questions gives 60.0%.
        Assert.Contains("m_cell_1(0)/GameObject/m_time/Text (2)/txt_percent \"60.0%\"", sc);
        Assert.Contains("m_cell_1(2)/GameObject/btn_go", sc);
        Assert.DoesNotContain("m_lock", sc);
        Player a = app.Start("admin");
        app.Login(a, "13900000000", "admin123"); a.Click("btn_my"); a.Click("btn_mgr");
        // The account had D leaves from registering and paid R for the replay, leaving D−R; adding
        // 2R−1−D brings it to R−1, which is one short of another replay.
        AddLeaf(a, Phone, 2 * Consts.REPEAT_STAGE_LEAF - 1 - Consts.REGIS_USER_DEFAUL_LEAF);   // one leaf short
        // The short wait lets the pushed leaf change reach the student's client before the replay
        // is tried.
        s.Do("wait 0.1");
        // Replaying the passed stage 1 asks for leaves, and confirming it with too few leaves must
        // show the tip instead of opening the quiz.
        s.Click("m_cell_1(0)"); s.Click("btn_ok");
        Assert.Contains("BookInfo/m_leafNotEnough \"阅芽不足\"", s.Screen());
        Assert.DoesNotContain("Canvas/ChuangGuan/", s.Screen());
    }

    [Fact]
    public void J8_TaskBooksOngoingThenFinishedAndScoreHistory()
    {
        using var app = new App(AdminArgs);
        var (t, _) = Teacher(app, "一年一班");
        Player s = Student(app);
        // The recommended class is the admin's class, the only one this App has.
        s.Click("btn_class"); s.Click("m_cell(1)/m_classList/m_class/btn_apply");   // the recommended class
        Assert.Contains("AlertBox \"" + Consts.TIP_SEND_APPLY_CLASS_SUCCESS, s.Screen());
        Accept(t);
        s.Click("btn_my"); s.Click("btn_task");
        // Before any task exists, the task page shows the no-task hint.
        Assert.Contains("StudentTask/txt_noTaskHint", s.Screen());

        // a task set while she is online lists its books, with the stages left
        TeacherTests.GiveTask(t, "btn_getTask", "第一周", both: true);
        // Leaving and reopening the task page reloads it with the task just given.
        s.Click("StudentTask/btn_return"); s.Click("btn_task");
        string sc = s.Screen();
        // both: true gives two books with 3 stages each, so two ongoing cells show 3.
        Assert.Equal(2, Regex.Matches(sc, "scp_books/m_cell\\(\\d\\)/m_ongoing/txt_snailNum \"3\"").Count);
        Assert.Contains("m_corner/m_spring \"春\"", sc);
        Assert.Contains("m_corner/m_autumn \"秋\"", sc);
        s.ClickText("春");
        Assert.Contains("BookInfo/m_bookInfo/txt_bookName \"小熊的森林日记\"", s.Screen());
        s.Click("btn_levelDetail"); s.Click("btn_go");
        // Stages 11 to 13 are the spring book's three stages; each is passed with every answer
        // right, and after the last one the pass tip shows.
        foreach (int stage in new[] { 11, 12, 13 }) { Answer(s, stage, 15); s.Click("btn_sumbit"); s.Click("btn_nextstage"); }
        Assert.Contains("AlertBox \"" + Consts.TIP_PASS_STAGE, s.Screen());
        s.Click("btn_quit1"); s.Click("BookInfo/btn_return");
        sc = s.Screen();
        // The finished spring book leaves the ongoing list, so only the autumn book stays there,
        // and the spring book shows among the closed tasks.
        Assert.Contains("scp_books/m_cell(0)/m_corner/m_autumn \"秋\"", sc);
        Assert.DoesNotContain("m_cell(1)", sc);
        s.Click("btn_closedTasks");
        sc = s.Screen();
        Assert.Contains("scp_books/m_cell(0)/m_corner/m_spring \"春\"", sc);
        Assert.DoesNotContain("m_ongoing", sc);
        Assert.DoesNotContain("m_cell(1)", sc);

        t.Click("btn_back"); t.Click("btn_my"); t.Click("btn_mgr");
        // The admin takes 2 leaves from the student, and the history lists that newest change
        // first, above the registration gift.
        AddLeaf(t, Phone, -2);
        s.Do("wait 0.1");
        s.Click("StudentTask/btn_return"); s.Click("btn_score");
        sc = s.Screen();
        // The expected total is the registration amount minus 2, since no replay was paid for in
        // this test.
        Assert.Contains("StudentScore/txt_leafNumber \"阅芽 " + (Consts.REGIS_USER_DEFAUL_LEAF - 2) + "\"", sc);
        Assert.Contains("scp_/m_cell(0)/txt_numberRed \"-2\"", sc);
        Assert.Contains("scp_/m_cell(1)/txt_from \"注册赠送\"", sc);
        Assert.Contains("scp_/m_cell(1)/txt_numberGreen \"+" + Consts.REGIS_USER_DEFAUL_LEAF + "\"", sc);
        Assert.DoesNotContain("m_cell(0)/txt_numberGreen", sc);
    }

    [Fact]
    public void J9_SearchApplyJoinLiveThenClassTaskAndDetailAfterLogin()
    {
        using var app = new App(AdminArgs);
        var (t, id) = Teacher(app, "一年一班");
        // The task is set before the student joins, so she receives it on joining.
        TeacherTests.GiveTask(t, "btn_getTask", "第一周");
        Player s = Student(app);
        s.Click("btn_class");
        string sc = s.Screen();
        Assert.Contains("scp_myJoinedClass/m_cell(0)/m_noClassTip", sc);
        Assert.Contains("m_cell(1)/m_head/txt_head \"推荐班级\"", sc);
        Assert.Contains("m_cell(1)/m_classList/m_class/m_className \"一年一班\"", sc);
        // A search for 99 finds nothing, while the id read from CreateClass finds the class.
        s.Click("btn_startSearch"); s.Type("inp_searchClass", "99"); s.Click("btn_search");
        Assert.Contains("m_noResult/txt_noFind", s.Screen());
        s.Type("inp_searchClass", id); s.Click("btn_search");
        Assert.Contains("m_hasResult/txt_className \"一年一班\"", s.Screen());
        s.Click("btn_apply");
        sc = s.Screen();
        Assert.Contains("AlertBox \"" + Consts.TIP_SEND_APPLY_CLASS_SUCCESS, sc);
        // After applying, the result shows the waiting state.
        Assert.Contains("m_hasResult/txt_wait", sc);
        // WaitFor blocks until the teacher's screen shows the pushed red point, then returns that
        // screen for the checks below.
        sc = t.WaitFor("m_redPoint");
        Assert.Contains("TeacherOneClass/btn_mgr/m_redPoint", sc);
        Assert.Contains("AlertBox \"" + Consts.TIP_NEW_APPLIER, sc);

        // The alert is closed before the accept, so the join tip checked next is the new one.
        s.Click("btn_cancel");
        Accept(t);
        sc = s.WaitFor(Consts.TIP_JOIN_CLASS);
        Assert.Contains("AlertBox \"" + Consts.TIP_JOIN_CLASS, sc);
        // 3 is the stage count of the task's one book.
        Assert.Contains("scp_myJoinedClass/m_cell(0)/m_classList/m_class/m_snail/txt_snailCount \"3\"", sc);
        s.Click("btn_my"); s.Click("btn_task");
        Assert.Contains("StudentTask/scp_books/m_cell(0)/m_ongoing/txt_snailNum \"3\"", s.Screen());   // the task's book joined with her

        // the next login brings the class and its task
        s = app.Start("other");
        app.Login(s, Phone, "secret1");
        s.Click("btn_class"); s.Click("scp_myJoinedClass/m_cell(0)");
        sc = s.Screen();
        Assert.Contains("StudentOneClass/txt_name \"一年一班\"", sc);
        Assert.Contains("StudentOneClass/txt_year \" | 一年级\"", sc);   // the admin's class has no school; hers is 广州市第一小学
        Assert.Contains("scp_task/m_cell(0)/txt_taskName \"第一周\"", sc);
        Assert.Contains("scp_task/m_cell(0)/m_snail/txt_taskRemain \"3\"", sc);
        s.Click("btn_detail");
        sc = s.Screen();
        Assert.Contains("TaskDetailPanel/m_all/m_hasTask/txt_totalSnail \"3\"", sc);
        Assert.Contains("scp_detailBookInAll/m_cell(0)/m_ongoing/txt_snailNum \"3\"", sc);
        // Opening the book from the task detail and returning twice must land back on the class
        // page.
        s.Click("scp_detailBookInAll/m_cell(0)");
        Assert.Contains("BookInfo/m_bookInfo/txt_bookName \"月亮上的兔子\"", s.Screen());
        s.Click("BookInfo/btn_return"); s.Click("TaskDetailPanel/btn_return");
        Assert.Contains("StudentOneClass/txt_name", s.Screen());
    }
}
