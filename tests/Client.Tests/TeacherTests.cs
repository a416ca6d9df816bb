/*
 * Drives teacher journeys with the admin account, logged in through Teacher. Helpers click through
 * class creation, task setting and applying as a student, and each ends on a known screen so that
 * the next step's buttons are present. Students are separate Players in the same App, and changes
 * pushed to another Player are awaited with WaitFor. Class ids are read from the creation screen;
 * only J10 relies on the first class getting id 1. Some steps change the App's streaming config on
 * disk and log in a new Player so that the data is read again.
 */
using System.IO;
using System.Text.RegularExpressions;
using cfg;
using Xunit;

/// <summary>J10-J12: a teacher's classes, reading tasks and class management, as the admin (type 5, teacher rights),
/// with students in their own Players.</summary>
public class TeacherTests
{
    const string AdminArgs = "--admin 13900000000:admin123";

    /// <summary>
    /// phone only names the Player, while the login always uses the admin account, so each new name
    /// is a further login of the same teacher.
    /// </summary>
    internal static Player Teacher(App app, string phone = "teacher")
    {
        Player t = app.Start(phone);
        app.Login(t, "13900000000", "admin123");
        return t;
    }

    /// <summary>Creates a class (first grade) from TeacherMainPanel and opens it; gives its id.</summary>
    internal static string CreateClass(Player t, string name)
    {
        // m_cell(0) in the grade list is first grade, and btn_create opens the success view that
        // shows the new id.
        t.Click("btn_createClass"); t.Type("inp_className", name); t.Click("btn_seStartTime"); t.Click("m_cell(0)"); t.Click("btn_create");
        // The id is read from txt_classId1 before btn_confirm closes that view.
        string id = Regex.Match(t.Screen(), "txt_classId1 \"(\\d+)\"").Groups[1].Value;
        t.Click("btn_confirm");
        return id;
    }

    /// <summary>From TeacherOneClass or the task list: a task with the first first-grade book (both books with both = true);
    /// ends on TeacherOneClass.</summary>
    internal static void GiveTask(Player t, string button, string name, bool both = false)
    {
        t.Click(button); t.Type("inp_taskName", name); t.Type("inp_taskInfo", "读一本书"); t.Click("btn_addTask");
        // Level 1 lists the first-grade books; m_cell(0) and m_cell(1) are the first two of them.
        t.Do("choose m_dropDownLevel 1"); t.Click("m_cell(0)/btn_getToggle");
        if (both) t.Click("m_cell(1)/btn_getToggle");
        t.Click("btn_finish");
    }

    /// <summary>A new first-grade student who applies to the class by its id; ends on ChuangGuanEntry.</summary>
    static Player Applicant(App app, string phone, string name, string classId)
    {
        Player s = app.Start(phone);
        app.Register(s, phone, "secret1", name: name);
        s.Click("btn_quitStudent"); s.Click("btn_class"); s.Click("btn_startSearch");
        // The student only applies and is not yet accepted; btn_levelGo then takes her back to
        // ChuangGuanEntry, ready to play.
        s.Type("inp_searchClass", classId); s.Click("btn_search"); s.Click("btn_apply"); s.Click("btn_levelGo");
        return s;
    }

    /// <summary>Plays the first stage of 小熊的森林日记 with the right answers from the data.</summary>
    static void PassFirstStage(Player s)
    {
        s.ClickText("小熊的森林日记"); s.Click("btn_levelDetail"); s.Click("btn_go");
        // Stage 11 is this book's first stage, and 15 right answers pass it.
        StudentTests.Answer(s, 11, 15); s.Click("btn_sumbit");
    }

    [Fact]
    public void J10_CreateClassShowsItsIdListsItAndOpensIt()
    {
        using var app = new App(AdminArgs);
        Player t = Teacher(app);
        t.Click("btn_createClass"); t.Click("btn_create");
        // Creating with no name gives the empty-name tip first.
        Assert.Contains("AlertBox \"" + Consts.TIP_CLASS_NAME_IS_EMPTY, t.Screen());
        t.Type("inp_className", "三年一班"); t.Click("btn_seStartTime"); t.Click("m_cell(2)");
        Assert.Contains("m_main/txt_enterTime \"三年级\"", t.Screen());
        t.Click("btn_create");
        // In a fresh App the first class gets id 1.
        Assert.Contains("m_succ/txt_classId1 \"1\"", t.Screen());
        t.Click("btn_confirm");
        string s = t.Screen();
        Assert.Contains("TeacherOneClass/txt_name \"三年一班\"", s);
        Assert.Contains("TeacherOneClass/txt_classId \"1\"", s);
        t.Click("btn_back");
        Assert.Contains("m_classList/m_cell(0)/m_className \"三年一班\"", t.Screen());

        // a second visit asks for the grade again
        t.Click("btn_createClass"); t.Type("inp_className", "三年二班"); t.Click("btn_create");
        s = t.Screen();
        // The grade chosen for the first class is not kept, so creating the second without
        // choosing gives the empty-grade tip and no success view.
        Assert.Contains("AlertBox \"" + Consts.TIP_GRADE_IS_EMPTY, s);
        Assert.DoesNotContain("m_succ", s);
        // m_cell(3) is fourth grade, as the class page's year text shows.
        t.Click("btn_seStartTime"); t.Click("m_cell(3)"); t.Click("btn_create"); t.Click("btn_confirm");
        Assert.Contains("TeacherOneClass/txt_year \"|四年级\"", t.Screen());

        // data that no longer names the class's grade: the class still opens
        string grades = Path.Combine(app.Streaming(), "cfg", "GradeCfg.json");
        // Removes grade 4 from this App's streaming copy of GradeCfg.json; Replace only removes it
        // if the file text matches exactly.
        File.WriteAllText(grades, File.ReadAllText(grades).Replace("{\"id\": 4, \"grade\": \"四年级\"},", ""));
        // A new Player reads the changed config, and the fourth-grade class must still open.
        t = Teacher(app, "teacher2");
        t.ClickText("三年二班");
        Assert.Contains("TeacherOneClass/txt_noTaskHint", t.Screen());
    }

    [Fact]
    public void J11_TaskWithBooksDetailByBookAndStudentSortAndExport()
    {
        using var app = new App(AdminArgs);
        Player t = Teacher(app);
        string id = CreateClass(t, "一年一班");
        Player a = Applicant(app, "13800000011", "小红", id);
        Applicant(app, "13800000012", "小刚", id);
        t.Click("btn_mgr"); t.Click("btn_enterSeeStudent");
        // Both applicants are accepted, in list order.
        foreach (string cell in new[] { "m_cell_0(0)", "m_cell_0(1)" }) { t.Click(cell); t.Click("btn_accept"); }
        t.Click("btn_return"); t.Click("btn_return");
        // The first student passes stage 1 before the task exists, so the task counts one stage as
        // already done.
        PassFirstStage(a);

        t.Click("btn_getTask"); t.Type("inp_taskName", "寒假阅读"); t.Type("inp_taskInfo", "读完两本书"); t.Click("btn_addTask"); t.Click("btn_finish");
        // Finishing with no book chosen gives the no-book tip.
        Assert.Contains("AlertBox \"" + Consts.TIP_NO_BOOK_SELECTED, t.Screen());
        // btn_see on m_cell(1) opens the book's info, and btn_addThisBook adds it; the toggle on
        // m_cell(0) adds the other book, making 2.
        t.Do("choose m_dropDownLevel 1"); t.Click("m_cell(1)/btn_see");
        Assert.Contains("m_bookInfo/txt_topBookName \"小熊的森林日记\"", t.Screen());
        t.Click("btn_addThisBook"); t.Click("m_cell(0)/btn_getToggle");
        Assert.Contains("txt_bookNum \"2\"", t.Screen());
        t.Click("btn_finish");
        string s = t.Screen();
        Assert.Contains("TeacherOneClass/scp_task/m_cell(0)/txt_taskName \"寒假阅读\"", s);
        Assert.Contains("m_cell(0)/m_snail/txt_taskRemain \"11\"", s);   // 2 students x 6 stages, one passed
        t.Click("btn_getTask");
        // A new task cannot be started while this one is open.
        Assert.Contains("AlertBox \"" + Consts.TIP_HAS_NON_FINISH_TASK, t.Screen());

        t.Click("btn_detail");
        s = t.Screen();
        // 12 stages in all, 1 passed and 11 left: 1/12 is 8.3%.
        foreach (string shown in new[] { "txt_totalSnail \"12\"", "txt_alreadyKillSnip \"1\"", "txt_snipCount \"11\"", "txt_persent \"8.3%\"" })
            Assert.Contains("TaskDetailPanel/m_all/m_hasTask/" + shown, s);
        t.Click("scp_detailBookInAll/m_cell(0)");
        Assert.Contains("BookInfo/m_bookInfo/txt_bookName \"小熊的森林日记\"", t.Screen());
        t.Click("BookInfo/btn_return");
        t.Click("btn_book");
        s = t.Screen();
        Assert.Contains("m_book/txt_bookName \"小熊的森林日记\"", s);
        // 3 stages × 2 students gives 6 for this book, and minus the passed one that leaves 5.
        Assert.Contains("scp_books/m_cell_0(0)/m_woniu/txt_snail \"5\"", s);
        Assert.Contains("scp_students/m_cell_1(0)/txt_studentName \"小红\"", s);
        // The first student has 2 of the book's 3 stages left.
        Assert.Contains("scp_students/m_cell_1(0)/m_hasRemain/txt_remain \"2\"", s);
        t.Click("btn_bookDown");
        // btn_bookDown reorders the students, so the other one comes first.
        Assert.Contains("scp_students/m_cell_1(0)/txt_studentName \"小刚\"", t.Screen());
        t.Click("btn_person");
        s = t.Screen();
        Assert.Contains("scp_person/m_cell_2(0)/GameObject/txt_name \"小红\"", s);
        Assert.Contains("scp_person/m_cell_2(0)/GameObject/m_woniu/txt_woniu \"5\"", s);
        // Each student has 6 stages in the task: 5 are left for the one who passed a stage, and 6
        // for the other.
        Assert.Contains("scp_person/m_cell_2(1)/GameObject/m_woniu/txt_woniu \"6\"", s);
        t.Click("m_cell_2(0)/GameObject/btn_detail");
        s = t.Screen();
        Assert.Contains("m_personalDetail/txt_detail \"小红的读书详情\"", s);
        // That student's first book still has 2 stages left.
        Assert.Contains("scp_detailBook/m_cell_3(0)/m_ongoing/txt_snailNum \"2\"", s);

        t.Click("btn_exportData"); t.Click("btn_submit");
        Assert.Contains("AlertBox \"" + Consts.TIP_EMAIL_IS_EMPTY, t.Screen());
        t.Type("inp_email", "teacher@school.cn"); t.Click("btn_submit");
        Assert.Contains("AlertBox \"" + Consts.TIP_SEND_EMAIL_SUCCESS, t.Screen());
        // app.Server.WaitFor waits for a line that matches ^EXPORT, and the test expects the
        // email, the class id and 1, in that order.
        Assert.Equal("EXPORT teacher@school.cn " + id + " 1", app.Server.WaitFor("^EXPORT.*").Value);
    }

    [Fact]
    public void J12_ClassMgrStudentsTasksAndClassInfoSurviveRelogin()
    {
        using var app = new App(AdminArgs);
        Player t = Teacher(app);
        string id = CreateClass(t, "一年一班");
        // The task is set before anyone applies.
        GiveTask(t, "btn_getTask", "第一周");
        Applicant(app, "13800000011", "小红", id);
        Applicant(app, "13800000012", "小刚", id);
        Player c = Applicant(app, "13800000013", "小丽", id);
        // Three applications push the red point to the teacher.
        Assert.Contains("btn_mgr/m_redPoint \"新\"", t.WaitFor("m_redPoint"));

        t.Click("btn_mgr"); t.Click("btn_enterSeeStudent");
        string s = t.Screen();
        // All three show as new applications.
        Assert.Equal(3, Regex.Matches(s, "m_cell_0\\(\\d\\)/txt_new \"新申请\"").Count);
        t.ClickText("小红"); t.Click("btn_accept");
        t.ClickText("小刚"); t.Click("btn_refuse");
        t.ClickText("小丽"); t.Click("btn_accept");
        // A student who was just accepted can be removed, after a confirming dialog.
        t.ClickText("小丽"); t.Click("btn_delete");
        Assert.Contains("MessageBox/txt_content \"是否移除该学生\"", t.Screen());
        t.Click("btn_ok");
        s = t.Screen();
        // After accept, refuse, accept and remove, one student is left and no application shows as
        // new.
        Assert.Contains("m_classStudents/txt_studentCount \"1\"", s);
        Assert.Contains("m_cell_0(0)/txt_name \"小红\"", s);
        Assert.DoesNotContain("txt_new", s);
        Assert.DoesNotContain("小刚", s);
        Assert.DoesNotContain("小丽", s);
        c.Click("btn_class");
        Assert.Contains("m_noClassTip", c.Screen());   // the removal was pushed to her
        // A new Player for the remaining student is logged in now, before the task is closed and
        // deleted.
        Player a = app.Start("a2");
        app.Login(a, "13800000011", "secret1");

        t.Click("btn_return"); t.Click("btn_changeClassTask"); t.Click("m_cell_1(0)"); t.Click("btn_closeTask");
        Assert.Contains("MessageBox/txt_content \"是否关闭任务\"", t.Screen());
        t.Click("btn_ok");
        // Closing needs confirmation, after which the task shows as ended.
        Assert.Contains("m_cell_1(0)/m_finishImg \"已结束\"", t.Screen());
        t.Click("m_cell_1(0)"); t.Click("btn_deleteTask"); t.Click("btn_ok");
        // An ended task can be deleted, which empties the list.
        Assert.Contains("m_changeClassTask/txt_noTask", t.Screen());
        // 小红 logged in while 第一周 was set, so her list still shows it: its detail still has its books
        a.Click("btn_class"); a.Click("scp_myJoinedClass/m_cell(0)"); a.Click("btn_detail");
        Assert.Contains("TaskDetailPanel/m_all/scp_detailBookInAll/m_cell(0)", a.Screen());

        GiveTask(t, "btn_createTask", "第二周");
        // GiveTask ends on TeacherOneClass, so btn_mgr and btn_changeClassTask reopen the task
        // list to edit the new task.
        t.Click("btn_mgr"); t.Click("btn_changeClassTask"); t.Click("m_cell_1(0)");
        t.Click("btn_changeTaskName"); t.Type("inp_changeTaskName", "暑假阅读"); t.Click("btn_submitChangeTaskName");
        t.Click("btn_changeTaskDesc"); t.Type("inp_changeTaskDesc", "每天读一章"); t.Click("btn_submitChangeTaskDesc");
        s = t.Screen();
        Assert.Contains("m_oneTask/txt_taskName \"暑假阅读\"", s);
        Assert.Contains("m_oneTask/txt_taskDesc \"每天读一章\"", s);
        t.Click("btn_return");
        Assert.Contains("m_changeClassTask/scp_task/m_cell_1(0)/txt_taskName \"暑假阅读\"", t.Screen());
        // The renamed task is closed here, so after relogin it shows as ended.
        t.Click("m_cell_1(0)"); t.Click("btn_closeTask"); t.Click("btn_ok");

        t.Click("btn_quitTaskList"); t.Click("btn_changeClassInfo"); t.Type("m_changeClassNameInput", "五年二班");
        // m_cell(4) in the grade list is fifth grade, which the relogin shows.
        t.Click("btn_changeClassGrade"); t.Click("m_gradeInfo/scp_enterYear/m_cell(4)"); t.Click("btn_submitChange");
        Assert.Contains("AlertBox \"" + Consts.TIP_CHANGE_CLASSINFO_SUCCESS, t.Screen());

        // A fresh login checks that the name, grade, student count and task edits all come back
        // from the server.
        t = Teacher(app, "teacher2");
        Assert.Contains("m_classList/m_cell(0)/txt_schoolName \" | 五年级\"", t.Screen());
        t.ClickText("五年二班");
        s = t.Screen();
        Assert.Contains("TeacherOneClass/txt_studentNumber \"1\"", s);
        Assert.Contains("scp_task/m_cell(0)/txt_taskName \"暑假阅读\"", s);
        Assert.Contains("scp_task/m_cell(0)/txt_desc \"每天读一章\"", s);
        Assert.Contains("scp_task/m_cell(0)/txt_finish \"已结束\"", s);
        // The deleted first task is gone, so only one task cell shows.
        Assert.DoesNotContain("m_cell(1)", s);
        t.Click("btn_mgr"); t.Click("btn_enterSeeStudent");
        s = t.Screen();
        Assert.Contains("m_cell_0(0)/txt_name \"小红\"", s);
        // Only the accepted student remains, and the refused and removed ones are gone.
        Assert.DoesNotContain("m_cell_0(1)", s);
    }
}
