/*
 * Shows one class task's reading progress in three tabs: a summary of all students, a per-book
 * view and a per-student view. onShow registers OnSGetTaskDetail and sends a detail request for
 * the stored class and task. The matching reply is kept in sGetTaskDetail and turned into sorted
 * per-book and per-student lists, and the three tabs are filled from them. Scroll panels pull rows
 * through Fill callbacks that read these shared lists and the up/down checkboxes at fill time, so
 * both must be set before Reset is called. onHide removes the handler, so replies are only handled
 * between onShow and onHide.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TaskDetailPanel : View {

    /// <summary>
    /// Last reply accepted for this classId and taskId, null until the first one arrives. onShow
    /// does not clear it, so a later show keeps the previous reply until the new one replaces it.
    /// </summary>
    cyvalix.cls.msg.SGetTaskDetail sGetTaskDetail;
    /// <summary>
    /// classId and taskId come from the ShowArg passed to onShow. When onShow gets no param, the
    /// previous values are reused for the request and for filtering replies.
    /// </summary>
    int classId;
    int taskId;

    /// <summary>
    /// Each scroll panel is filled by Reset with a row count and a fill callback. The panels cover
    /// the all tab's book strip, the book tab's books and students, the person tab rows and the
    /// detail overlay's books.
    /// </summary>
    UIScrollPanel scpBooks;
    UIScrollPanel scpStudents;
    UIScrollPanel scpPerson;
    UIScrollPanel scpPersonBook;
    UIScrollPanel scpTaskInAll;

    /// <summary>
    /// Book currently selected in the book tab. It is the key into bookId2StudentSnail for
    /// FillBookPanelStudent, and it decides which book cell shows the selected marker.
    /// </summary>
    int bookPanelBookId;
    int grade;

    /// <summary>
    /// Task book ids in reply order, feeding the all tab's book strip. They are cleared in onShow
    /// and replaced whenever a reply has books.
    /// </summary>
    List<int> bookIds = new List<int> ();
    /// <summary>
    /// Every student's row for each task book, already sorted by StudentSnailComparor. The book tab
    /// reverses the reading order at fill time instead of sorting again.
    /// </summary>
    Dictionary<int, List<StudentSnail>> bookId2StudentSnail = new Dictionary<int, List<StudentSnail>> ();
    /// <summary>
    /// One entry per student with the remaining total across all task books, sorted by
    /// StudentDetailComparor. The person tab reads it forward or backward.
    /// </summary>
    List<StudentDetail> studentDetailList = new List<StudentDetail> ();
    /// <summary>
    /// Row data for one student on one book: the remaining count, the GetPercent result and GetTime
    /// truncated to an int.
    /// </summary>
    class StudentSnail {
        public string name;
        public int remain;
        public float percent;
        public int time;
    }

    /// <summary>
    /// Orders a book's student rows. For an open task: fewer remaining first, then higher percent,
    /// then shorter time, then name. For a closed task: lower percent first, then longer time, then
    /// name. For example, in an open task two rows with 3 remaining and percents 80 and 60 put the
    /// 80 row first.
    /// </summary>
    class StudentSnailComparor : IComparer<StudentSnail> {
        bool isClose;

        public StudentSnailComparor(bool isClose) {
            this.isClose = isClose;
        }

        public int Compare (StudentSnail x, StudentSnail y) {
            if (!isClose) {
                if (x.remain == y.remain) {
                    // Floats are compared directly, so only exactly equal percentages fall through
                    // to the time check.
                    if (x.percent != y.percent)
                        return x.percent < y.percent ? 1 : -1;
                    if (x.time != y.time)
                        return x.time - y.time;
                    return x.name.CompareTo (y.name);
                } else {
                    return x.remain - y.remain;
                }
            } else {
                if (x.percent == y.percent) {
                    if (x.time == y.time)
                        return x.name.CompareTo (y.name);
                    // y.time - x.time is negative when x has the longer time, so longer times sort
                    // first for a closed task.
                    return y.time - x.time;
                } else {
                    return x.percent > y.percent ? 1 : -1;
                }
            }
        }
    }

    class StudentDetail {
        public string name;
        public int remain;
        public Dictionary<int, cyvalix.cls.msg.ReadStatus> info;
    }

    /// <summary>
    /// Orders the person tab rows. For an open task: fewer total remaining first, then name. For a
    /// closed task it compares each student's averages over books with a non-zero currentStageId:
    /// higher average percent first, then shorter average time, then name.
    /// </summary>
    class StudentDetailComparor : IComparer<StudentDetail> {
        bool isClose;

        public StudentDetailComparor(bool isClose) {
            this.isClose = isClose;
        }

        public int Compare (StudentDetail x, StudentDetail y) {
            if (!isClose) {
                if (x.remain == y.remain) {
                    return x.name.CompareTo (y.name);
                } else {
                    return x.remain - y.remain;
                }
            } else {
                //完成关数，计算正确率和用时
                float xPercent = 0;
                float xTime = 0;
                float yPercent = 0;
                float yTime = 0;
                int xValidBookCount = 0;
                int yValidBookCount = 0;
                // Books whose currentStageId is 0 are skipped, so they lower neither average. A
                // student with no counted book keeps both averages at 0.
                foreach (var rs in x.info.Values) {
                    if (rs.currentStageId != 0) {
                        xPercent += GetPercent (rs);
                        xTime += GetTime (rs);
                        xValidBookCount++;
                    }
                }
                foreach (var rs in y.info.Values) {
                    if (rs.currentStageId != 0) {
                        yPercent += GetPercent (rs);
                        yTime += GetTime (rs);
                        yValidBookCount++;
                    }
                }
                // The guard keeps a student with no counted book at 0 instead of dividing by zero.
                // For example, percents 80 and 60 over two counted books average to 70.
                if (xValidBookCount != 0) {
                    xPercent /= xValidBookCount;
                    xTime /= xValidBookCount;
                }
                if (yValidBookCount != 0) {
                    yPercent /= yValidBookCount;
                    yTime /= yValidBookCount;
                }
                if (xPercent == yPercent) {
                    if (xTime == yTime)
                        return x.name.CompareTo (y.name);
                    // Returns -1 when y took longer, so the shorter average time sorts first.
                    return yTime > xTime ? -1 : 1;
                } else {
                    // Returns 1 when y has the higher average percent, so the higher percentage
                    // sorts first.
                    return yPercent > xPercent ? 1 : -1;
                }
            }
        }
    }

    Color unSelectedColor = new Color (0.4f, 0.4f, 0.4f, 1);
    Color selectedColor = new Color (0.2f, 0.8f, 0.6f, 1);

    /// <summary>
    /// Image of m_slider; FillAllInfo sets its fillAmount to the finished share of the task.
    /// </summary>
    Image image;

    GameObject txt_taskName;
    GameObject btn_return;
    GameObject btn_exportData;
    GameObject btn_all;
    GameObject btn_book;
    GameObject btn_person;
    GameObject m_all;
    GameObject m_hasTask;
    GameObject txt_snipCount;
    GameObject m_slider;
    GameObject txt_persent;
    GameObject txt_alreadyKillSnip;
    GameObject txt_totalSnail;
    GameObject txt_status;
    GameObject m_book;
    GameObject scp_books;
    GTaskDetailPersonalDetailBook m_cell;
    GameObject txt_bookName;
    GameObject scp_students;
    GameObject m_person;
    GameObject scp_person;
    GameObject btn_upPerson;
    GameObject btn_downPerson;
    GameObject btn_bookUp;
    GameObject btn_bookDown;
    GameObject m_personalDetail;
    GameObject btn_returnDetail;
    GameObject scp_detailBook;
    GameObject txt_detail;
    GameObject txt_all;
    GameObject txt_book;
    GameObject txt_person;
    GameObject txt_bookUp;
    GameObject txt_bookDown;
    GameObject txt_personUp;
    GameObject txt_personDown;
    GameObject scp_detailBookInAll;
    GameObject m_chuanguan;
    GTaskDetailBook m_cell_0;
    GTaskDetailStudent m_cell_1;
    GPersonalTaskDetail m_cell_2;
    GTaskDetailPersonalDetailBook m_cell_3;

	/// <summary>
	/// Caches the scroll panels and empties them, then wires every click. Each sort direction is
	/// bound on both its checkbox and its label, so clicking either one switches the order.
	/// </summary>
	protected override void onInit ()
	{
        image = m_slider.GetComponent<Image> ();

        scpTaskInAll = scp_detailBookInAll.GetComponent<UIScrollPanel> ();
        scpTaskInAll.Clear ();

        scpBooks = scp_books.GetComponent<UIScrollPanel> ();
        scpBooks.Clear ();
        scpStudents = scp_students.GetComponent<UIScrollPanel> ();
        scpStudents.Clear ();
        scpPerson = scp_person.GetComponent<UIScrollPanel> ();
        scpPerson.Clear ();
        scpPersonBook = scp_detailBook.GetComponent<UIScrollPanel> ();
        scpPersonBook.Clear ();
        // Returns to the class view that matches the login type, passing classId so that view
        // opens the same class.
        ClickListener.Get (btn_return).onClick = (go) => {
            if (Singleton<LoginMgr>.Ins.loginUserType == cyvalix.online.msg.UserType.STUDENT) {
                ViewMgr.Ins.ShowView<StudentOneClass> (classId);
            } else {
                ViewMgr.Ins.ShowView<TeacherOneClass> (classId);
            }
        };
        ClickListener.Get (btn_returnDetail).onClick = (go) => {
            m_personalDetail.SetActive (false);
        };
        ClickListener.Get (btn_all).onClick = OnClickAll;
        ClickListener.Get (btn_book).onClick = OnClickBook;
        ClickListener.Get (btn_person).onClick = OnClickPerson;
        ClickListener.Get (btn_bookUp).onClick = OnClickBookUp;
        ClickListener.Get (txt_bookUp).onClick = OnClickBookUp;
        ClickListener.Get (btn_bookDown).onClick = OnClickBookDown;
        ClickListener.Get (txt_bookDown).onClick = OnClickBookDown;
        ClickListener.Get (btn_upPerson).onClick = OnClickPersonUp;
        ClickListener.Get (txt_personUp).onClick = OnClickPersonUp;
        ClickListener.Get (btn_downPerson).onClick = OnClickPersonDown;
        ClickListener.Get (txt_personDown).onClick = OnClickPersonDown;
        // Export opens only for non-student logins. It reads its ids from sGetTaskDetail, which an
        // accepted reply must already have set.
        ClickListener.Get (btn_exportData).onClick = (go) => {
            if (!Singleton<LoginMgr>.Ins.IsStudent ()) {
                var a = new ExportData.ShowArg ();
                a.classId = sGetTaskDetail.classId;
                a.taskId = sGetTaskDetail.taskId;
                ViewMgr.Ins.ShowTopView<ExportData> (a);
            }
        };
    }

    /// <summary>
    /// Switches the book tab's students to forward order. FillBookPanelStudent reads the checkbox
    /// on each fill, so clearing and resetting the panel is what redraws the rows. bookPanelBookId
    /// must already be a key in bookId2StudentSnail.
    /// </summary>
    void OnClickBookUp(GameObject go) {
        SetCheckbox (btn_bookUp, true);
        SetCheckbox (btn_bookDown, false);
        scpStudents.Clear ();
        scpStudents.Reset (bookId2StudentSnail [bookPanelBookId].Count, FillBookPanelStudent);
    }

    /// <summary>
    /// Reverse-order counterpart; the two checkboxes are always set to opposite values.
    /// </summary>
    void OnClickBookDown(GameObject go) {
        SetCheckbox (btn_bookDown, true);
        SetCheckbox (btn_bookUp, false);
        scpStudents.Clear ();
        scpStudents.Reset (bookId2StudentSnail [bookPanelBookId].Count, FillBookPanelStudent);
    }

    /// <summary>
    /// Same pattern for the person tab, driven by btn_upPerson, which FillStudentDetailCell reads.
    /// </summary>
    void OnClickPersonUp(GameObject go) {
        SetCheckbox (btn_upPerson, true);
        SetCheckbox (btn_downPerson, false);
        scpPerson.Clear ();
        scpPerson.Reset (studentDetailList.Count, FillStudentDetailCell);
    }

    void OnClickPersonDown(GameObject go) {
        SetCheckbox (btn_upPerson, false);
        SetCheckbox (btn_downPerson, true);
        scpPerson.Clear ();
        scpPerson.Reset (studentDetailList.Count, FillStudentDetailCell);
    }

    /// <summary>
    /// Greys all three tab labels and then colours the given one, so only that label ends up
    /// highlighted.
    /// </summary>
    void UpdateButtonColor(GameObject go) {
        SetLabelColor (txt_all, unSelectedColor);
        SetLabelColor (txt_book, unSelectedColor);
        SetLabelColor (txt_person, unSelectedColor);
        SetLabelColor (go, selectedColor);
    }

    void HideAll() {
        m_all.SetActive (false);
        m_book.SetActive (false);
        m_person.SetActive (false);
    }

    /// <summary>
    /// The checkboxes and label colour change on every click, but the panel switch waits for
    /// sGetTaskDetail, so no tab panel is shown before a reply has been accepted.
    /// </summary>
    void OnClickAll(GameObject go) {
        SetCheckbox (btn_all, true);
        SetCheckbox (btn_book, false);
        SetCheckbox (btn_person, false);
        UpdateButtonColor (txt_all);
        if (sGetTaskDetail != null) {
            HideAll ();
            m_all.SetActive (true);
        }
    }

    void OnClickBook(GameObject go) {
        SetCheckbox (btn_all, false);
        SetCheckbox (btn_book, true);
        SetCheckbox (btn_person, false);
        UpdateButtonColor (txt_book);
        if (sGetTaskDetail != null) {
            HideAll ();
            m_book.SetActive (true);
        }
    }

    void OnClickPerson(GameObject go) {
        SetCheckbox (btn_all, false);
        SetCheckbox (btn_book, false);
        SetCheckbox (btn_person, true);
        UpdateButtonColor (txt_person);
        if (sGetTaskDetail != null) {
            HideAll ();
            m_person.SetActive (true);
        }
    }

	/// <summary>
	/// Resets to the all tab and requests fresh data. The handler is added before the send so the
	/// reply to this request can be handled. A non-null param must be a ShowArg, and its class must
	/// be known to ClassMgr because its grade is read.
	/// </summary>
	protected override void onShow (object param=null, string childView=null)
	{
        btn_exportData.SetActive (!Singleton<LoginMgr>.Ins.IsStudent ());
        HideAll ();
        bookIds.Clear ();
        cyvalix.cls.msg.SGetTaskDetail.handler += OnSGetTaskDetail;
        SetCheckbox (btn_all, true);
        SetCheckbox (btn_book, false);
        SetCheckbox (btn_person, false);
        if (param != null) {
            var a = param as ShowArg;
            classId = a.classId;
            taskId = a.taskId;
            var clazz = Singleton<ClassMgr>.Ins.GetClass (classId);
            grade = clazz.grade;
        }
        // The request carries the same ids that OnSGetTaskDetail filters on, so replies for other
        // tasks are ignored.
        cyvalix.cls.msg.CGetTaskDetail msg = new cyvalix.cls.msg.CGetTaskDetail ();
        msg.taskId = taskId;
        msg.classId = classId;
        Client2Gs.Ins.Send (msg, typeof(cyvalix.cls.msg.SGetTaskDetail));

        UpdateButtonColor (txt_all);
	}

    public class ShowArg {
        public int classId;
        public int taskId;
    }

    /// <summary>
    /// Pairs with the += in onShow, so a handler is not kept once the panel is hidden.
    /// </summary>
    protected override void onHide (string childView=null)
	{
        cyvalix.cls.msg.SGetTaskDetail.handler -= OnSGetTaskDetail;
	}

	protected override void onDestroy ()
	{
	}

    /// <summary>
    /// Fills one book cell in the all tab's strip; clicking it opens BookInfo for the captured
    /// bookId. A student sees their own progress from StageMgr. A missing status counts every
    /// configured stage as remaining, with 0 percent and 0 time. Other users see neither state
    /// marker.
    /// </summary>
    void FillTaskInAllCell(GameObject cell, int index) {
        int bookId = bookIds [index];
        var bookCfg = cfg.BookCfg.Get (bookId);
        var c = cell.GetComponent<GTaskDetailPersonalDetailBook> ();
        SetBookSprite (c.m_bookImage, bookCfg.image);
        SetCorner (c.m_corner, bookCfg.id);
        ClickListener.Get (cell).onClick = (go) => {
            ViewMgr.Ins.ShowTopView<BookInfo> (bookId);
        };
        if (Singleton<LoginMgr>.Ins.IsStudent ()) {
            var rs = Singleton<StageMgr>.Ins.GetBookReadStatus (bookId);
            int remain = 0;
            float percent = 0;
            int time = 0;
            if (rs != null) {
                remain = Singleton<StageMgr>.Ins.GetRemainSnail (rs);
                percent = GetPercent (rs);
                time = (int)GetTime (rs);
            } else {
                remain = bookCfg.stageIds.Count;
            }
            SetLabelText (c.txt_snailNum, remain.ToString ());
            c.m_ongoing.SetActive (!sGetTaskDetail.isClose);
            c.m_closed.SetActive (sGetTaskDetail.isClose);
            SetLabelText (c.txt_percent, string.Format ("{0:0.0}", percent) + "%");
            SetLabelText (c.txt_time, GetTimeStr (time));
        } else {
            c.m_ongoing.SetActive (false);
            c.m_closed.SetActive (false);
        }
    }

    /// <summary>
    /// Ignores replies for another class or task, then rebuilds everything from the accepted reply.
    /// In order it builds the book strip, the per-book student rows, the per-student rows and
    /// finally the three tabs, leaving the all panel active.
    /// </summary>
    void OnSGetTaskDetail(cyvalix.cls.msg.SGetTaskDetail msg) {
        if (msg.classId != classId || msg.taskId != taskId)
            return;
        sGetTaskDetail = msg;
        // With no books the strip and m_chuanguan are hidden, and the loops below build no book
        // rows.
        if (msg.bookIds.Count == 0) {
            scp_detailBookInAll.SetActive (false);
            m_chuanguan.SetActive (false);
            scpTaskInAll.Clear ();
        } else {
            bookIds.Clear();
            bookIds = new List<int> (msg.bookIds);
            scp_detailBookInAll.SetActive (true);
            m_chuanguan.SetActive (true);
            scpTaskInAll.Reset (bookIds.Count, FillTaskInAllCell);
        }
        bookId2StudentSnail.Clear ();
        // For each task book, every student in the reply gets a row. A student without status for
        // that book counts the book's full GetBookSnail as remaining, with 0 percent and 0 time.
        foreach (int bookId in msg.bookIds) {
            var l = new List<StudentSnail> ();
            bookId2StudentSnail [bookId] = l;
            int bookTotalSnail = Singleton<BookMgr>.Ins.GetBookQuestionNumber (bookId);
            var bookCfg = cfg.BookCfg.Get (bookId);
            foreach (var td in sGetTaskDetail.roleId2TaskDetail.Values) {
                int remain = 0;
                int time = 0;
                float percent = 0;
                if (td.bookId2ReadStatus.ContainsKey (bookId)) {
                    var rs = td.bookId2ReadStatus [bookId];
                    remain = Singleton<StageMgr>.Ins.GetRemainSnail (rs);
                    percent = GetPercent (rs);
                    time = (int)GetTime (rs);
                } else {
                    remain = Singleton<BookMgr>.Ins.GetBookSnail (bookId);
                }
                var s = new StudentSnail ();
                s.name = td.name;
                s.remain = remain;
                s.percent = percent;
                s.time = time;
                l.Add (s);
            }
            // Sorted once here in open or closed order; the up/down checkboxes only change the
            // reading direction.
            l.Sort (new StudentSnailComparor (sGetTaskDetail.isClose));
        }

        studentDetailList.Clear ();
        // Sums the remaining count over the task books for each student, again using GetBookSnail
        // for books without status. For example, books of 10 and 5, one with 4 left and one not
        // started, give 4 + 5 = 9.
        foreach (var td in sGetTaskDetail.roleId2TaskDetail.Values) {
            int sum = 0;
            foreach (var bookId in sGetTaskDetail.bookIds) {
                if (td.bookId2ReadStatus.ContainsKey (bookId)) {
                    var rs = td.bookId2ReadStatus [bookId];
                    sum += Singleton<StageMgr>.Ins.GetRemainSnail (rs);
                } else {
                    sum += Singleton<BookMgr>.Ins.GetBookSnail (bookId);
                }
            }
            var detail = new StudentDetail ();
            detail.name = td.name;
            detail.remain = sum;
            // info refers to the reply's own dictionary. The detail overlay copies entries through
            // CopyReadStatus before using them.
            detail.info = td.bookId2ReadStatus;
            studentDetailList.Add (detail);
        }
        studentDetailList.Sort (new StudentDetailComparor (sGetTaskDetail.isClose));

        FillAllInfo ();
        FillBookInfo ();
        FillPersonInfo ();
        m_all.SetActive (true);
    }

    /// <summary>
    /// With no student entries it shows txt_status instead of the figures. Otherwise the total is
    /// the sum of GetBookSnail over the task books times the student count, and the remaining count
    /// is summed per student per book. For example, books of 10 and 5 with 3 students give 45; 30
    /// remaining leaves 15 done, a fillAmount of 0.333 and the label 33.3%.
    /// </summary>
    void FillAllInfo() {
        if (sGetTaskDetail.roleId2TaskDetail.Count == 0) {
            m_hasTask.SetActive (false);
            txt_status.SetActive (true);
        } else {
            int booksSnailCount = 0;
            foreach (int bookId in sGetTaskDetail.bookIds) {
                booksSnailCount += Singleton<BookMgr>.Ins.GetBookSnail (bookId);
            }
            booksSnailCount *= sGetTaskDetail.roleId2TaskDetail.Count;
            int snailCount = 0;
            foreach (var td in sGetTaskDetail.roleId2TaskDetail.Values) {
                foreach (int bookId in sGetTaskDetail.bookIds) {
                    if (td.bookId2ReadStatus.ContainsKey (bookId)) {
                        snailCount += Singleton<StageMgr>.Ins.GetRemainSnail (td.bookId2ReadStatus [bookId]);
                    } else {
                        snailCount += Singleton<BookMgr>.Ins.GetBookSnail (bookId);
                    }
                }
            }
            SetLabelText (txt_totalSnail, booksSnailCount.ToString ());
            SetLabelText (txt_snipCount, snailCount.ToString ());
            SetLabelText (txt_alreadyKillSnip, (booksSnailCount - snailCount).ToString ());
            // Books that add up to 0 would cause a division by zero, so the bar and label are
            // forced to 0.
            if (booksSnailCount == 0) {
                image.fillAmount = 0;
                SetLabelText (txt_persent, "0%");
            } else {
                image.fillAmount = (float)(booksSnailCount - snailCount) / booksSnailCount;
                SetLabelText (txt_persent, string.Empty + string.Format ("{0:0.0}", (booksSnailCount - snailCount) * 100.0f / booksSnailCount) + "%");
            }

            m_hasTask.SetActive (true);
            txt_status.SetActive (false);
        }
    }

    /// <summary>
    /// Selects the first task book by default; a task without books leaves the book tab empty.
    /// </summary>
    void FillBookInfo() {
        if (sGetTaskDetail.bookIds.Count == 0) {
            SetLabelText (txt_bookName, string.Empty);
            scpBooks.Clear ();
            scpStudents.Clear ();
            return;
        }
        // bookPanelBookId must be set before the Reset calls, because both fill callbacks read it.
        bookPanelBookId = sGetTaskDetail.bookIds [0];
        var bookCfg = cfg.BookCfg.Get (bookPanelBookId);
        SetLabelText (txt_bookName, bookCfg.name);
        scpBooks.Clear ();
        scpBooks.Reset (sGetTaskDetail.bookIds.Count, FillBookPanelBook);
        scpStudents.Clear ();
        scpStudents.Reset (bookId2StudentSnail [bookPanelBookId].Count, FillBookPanelStudent);
    }

    /// <summary>
    /// Light refresh after a selection change: it only toggles the selected marker instead of
    /// recomputing the counts as FillBookPanelBook does.
    /// </summary>
    void UpdateBookPanelBook(GameObject cell, int index) {
        var bookCfg = cfg.BookCfg.Get (sGetTaskDetail.bookIds [index]);
        var c = cell.GetComponent<GTaskDetailBook> ();
        c.m_selected.SetActive (bookCfg.id == bookPanelBookId);
    }

    /// <summary>
    /// Sums the remaining count across all students for one book; a student without status adds the
    /// book's configured stage count. For a closed task it shows the mean percent over students
    /// that have status, with no decimals; for example, 80 and 70 show 75%.
    /// </summary>
    void FillBookPanelBook(GameObject cell, int index) {
        var bookCfg = cfg.BookCfg.Get (sGetTaskDetail.bookIds [index]);
        var c = cell.GetComponent<GTaskDetailBook> ();
        SetBookSprite (c.m_bookImg, bookCfg.image);
        SetCorner (c.m_corner, bookCfg.id);
        SetLabelText (c.txt_snail, string.Empty);
        c.m_selected.SetActive (bookCfg.id == bookPanelBookId);
        int snail = 0;
        int validStudent = 0;
        float sumPercent = 0;
        foreach (var studentTaskDetail in sGetTaskDetail.roleId2TaskDetail.Values) {
            if (studentTaskDetail.bookId2ReadStatus.ContainsKey (bookCfg.id)) {
                var readStatus = studentTaskDetail.bookId2ReadStatus [bookCfg.id];
                snail += Singleton<StageMgr>.Ins.GetRemainSnail (readStatus);
                validStudent++;
                sumPercent += GetPercent (readStatus);
            } else {
                snail += bookCfg.stageIds.Count;
            }
        }
        if (!sGetTaskDetail.isClose) {
            c.m_woniu.SetActive (true);
            c.m_finish.SetActive (false);
        } else {
            c.m_woniu.SetActive (false);
            c.m_finish.SetActive (true);
            if (validStudent == 0) {
                SetLabelText (c.txt_correctPersent, "0%");
            } else {
                SetLabelText (c.txt_correctPersent, string.Format ("{0:0}", sumPercent / validStudent) + "%");
            }
        }
        SetLabelText (c.txt_snail, snail.ToString ());
        // Clicking a cell selects its book, refills the student list for that book, then refreshes
        // only the selection markers of the book cells.
        ClickListener.Get (cell).onClick = (go) => {
            bookPanelBookId = bookCfg.id;
            SetLabelText (txt_bookName, bookCfg.name);
            scpStudents.Clear ();
            scpStudents.Reset (bookId2StudentSnail [bookPanelBookId].Count, FillBookPanelStudent);
            scpBooks.UpdateAllCell (UpdateBookPanelBook);
        };
    }

    /// <summary>
    /// Picks the row by checkbox: checked reads the sorted list forward, unchecked reads it
    /// backward. For example, with 5 rows, index 0 shows element 4 when unchecked.
    /// </summary>
    void FillBookPanelStudent(GameObject cell, int index) {
        int count = bookId2StudentSnail [bookPanelBookId].Count;
        var upDown = IsCheckboxChecked (btn_bookUp);
        var stuSnail = upDown ? bookId2StudentSnail [bookPanelBookId] [index] : bookId2StudentSnail [bookPanelBookId] [count - index - 1];
        var c = cell.GetComponent<GTaskDetailStudent> ();
        SetLabelText (c.txt_studentName, stuSnail.name);
        c.txt_studentName.SetActive (true);
        // A closed task shows percent and time; an open task shows the remaining count instead.
        if (sGetTaskDetail.isClose) {
            c.m_hasRemain.SetActive (false);
            c.m_finish.SetActive (true);
            SetLabelText (c.txt_correctPersent, string.Format ("{0:0.0}", stuSnail.percent) + "%");
            SetLabelText (c.txt_useTime, GetTimeStr (stuSnail.time));
        } else {
            c.m_hasRemain.SetActive (true);
            c.m_finish.SetActive (false);
            SetLabelText (c.txt_remain, stuSnail.remain.ToString ());
        }
    }

    /// <summary>
    /// Splits time into whole groups of 60 and a remainder, dropping a part that is zero. For
    /// example, 125 gives 2'5'', 120 gives 2' and 0 gives 0''. A negative value has neither part
    /// above zero and yields an empty string.
    /// </summary>
    string GetTimeStr(int time) {
        if (time == 0)
            return "0''";
        int min = time / 60;
        int ss = time % 60;
        string res = string.Empty;
        if (min > 0) {
            res += min + "'";
        }
        if (ss > 0) {
            res += ss + "''";
        }
        return res;
    }

    /// <summary>
    /// Hides the detail overlay before rebuilding, because it may still show a student from an
    /// earlier reply.
    /// </summary>
    void FillPersonInfo() {
        m_personalDetail.SetActive (false);
        scpPerson.Clear ();
        scpPerson.Reset (studentDetailList.Count, FillStudentDetailCell);
    }

    /// <summary>
    /// Row order follows btn_upPerson, as in the book tab. For a closed task it averages percent
    /// and time over this student's task books that have status with a non-zero currentStageId;
    /// with none, both labels read zero. The click handlers capture studentDetail, so each row
    /// opens its own student.
    /// </summary>
    void FillStudentDetailCell(GameObject cell, int index) {
        int count = studentDetailList.Count;
        var upDown = IsCheckboxChecked (btn_upPerson);
        var studentDetail = upDown ? studentDetailList [index] : studentDetailList [count - index - 1];
        var c = cell.GetComponent<GPersonalTaskDetail> ();
        SetLabelText (c.txt_name, studentDetail.name);
        SetLabelText (c.txt_woniu, studentDetail.remain.ToString ());
        if (sGetTaskDetail.isClose) {
            c.m_finish.SetActive (true);
            c.m_woniu.SetActive (false);
            int validBook = 0;
            float totalTime = 0;
            float totalPercent = 0;
            foreach (int bookId in sGetTaskDetail.bookIds) {
                if (studentDetail.info.ContainsKey (bookId)) {
                    var rs = studentDetail.info [bookId];
                    if (rs.currentStageId != 0) {
                        totalTime += GetTime (rs);
                        totalPercent += GetPercent (rs);
                        validBook++;
                    }
                }
            }
            if (validBook == 0) {
                SetLabelText (c.txt_correctPersent, "0%");
                SetLabelText (c.txt_useTime, "0''");
            } else {
                SetLabelText (c.txt_correctPersent, string.Format ("{0:0.0}", totalPercent / validBook) + "%");
                SetLabelText (c.txt_useTime, GetTimeStr ((int)(totalTime / validBook)));
            }
        } else {
            c.m_finish.SetActive (false);
            c.m_woniu.SetActive (true);
        }
        // The row and its detail button open the overlay the same way. They build one entry per
        // task book in task order, copying existing status and adding a bare placeholder holding
        // only bookId for a missing book, then sort by ReadStatusComparor. readStatusList is
        // shared and rebuilt on each open.
        ClickListener.Get (cell).onClick = (go) => {
            m_personalDetail.SetActive (true);
            readStatusList.Clear ();
            foreach (int bookId in sGetTaskDetail.bookIds) {
                if (studentDetail.info.ContainsKey (bookId)) {
                    var rs = CopyReadStatus (studentDetail.info [bookId]);
                    readStatusList.Add (rs);
                } else {
                    var rs = new cyvalix.cls.msg.ReadStatus ();
                    rs.bookId = bookId;
                    readStatusList.Add (rs);
                }
            }
            readStatusList.Sort (new ReadStatusComparor ());
            scpPersonBook.Clear ();
            scpPersonBook.Reset (readStatusList.Count, FillPersonDetailBook);
            SetLabelText (txt_detail, studentDetail.name + "的读书详情");
        };
        ClickListener.Get (c.btn_detail).onClick = (go) => {
            
            m_personalDetail.SetActive (true);
            readStatusList.Clear ();
            foreach (int bookId in sGetTaskDetail.bookIds) {
                if (studentDetail.info.ContainsKey (bookId)) {
                    var rs = CopyReadStatus (studentDetail.info [bookId]);
                    readStatusList.Add (rs);
                } else {
                    var rs = new cyvalix.cls.msg.ReadStatus ();
                    rs.bookId = bookId;
                    readStatusList.Add (rs);
                }
            }
            readStatusList.Sort (new ReadStatusComparor ());
            scpPersonBook.Clear ();
            scpPersonBook.Reset (readStatusList.Count, FillPersonDetailBook);
            SetLabelText (txt_detail, studentDetail.name + "的读书详情");
        };
    }

    /// <summary>
    /// Reads the list built by the last overlay open; index follows its sorted order.
    /// </summary>
    void FillPersonDetailBook(GameObject cell, int index) {
        var c = cell.GetComponent<GTaskDetailPersonalDetailBook> ();
        var rs = readStatusList [index];
        int remain = Singleton<StageMgr>.Ins.GetRemainSnail (rs);
        SetLabelText (c.txt_snailNum, remain.ToString ());
        c.m_ongoing.SetActive (!sGetTaskDetail.isClose);
        c.m_closed.SetActive (sGetTaskDetail.isClose);
        var bookCfg = cfg.BookCfg.Get (rs.bookId);
        SetBookSprite (c.m_bookImage, bookCfg.image);
        SetCorner (c.m_corner, bookCfg.id);
        float percent = GetPercent (rs);
        SetLabelText (c.txt_percent, string.Format ("{0:0.0}", percent) + "%");
        int time = (int)GetTime (rs);
        SetLabelText (c.txt_time, GetTimeStr (time));
    }

    /// <summary>
    /// Returns the summed stage scores as a percentage of 15 times a stage count. The count is all
    /// configured stages of the book when currentStageId is -1, or the index of currentStageId plus
    /// one when it is positive. For example, a current stage at index 3 gives 60, and scores
    /// summing to 45 give 75. Any other currentStageId, or no played entry, returns 0.
    /// </summary>
    public static float GetPercent(cyvalix.cls.msg.ReadStatus readStatus) {
        int playedStageCount = readStatus.status.Count;
        if (playedStageCount == 0)
            return 0;

        float sumScore = 0;
        int totalScore = 0;
        int stageId = readStatus.currentStageId;
        if (stageId == -1) {
            totalScore = 15 * cfg.BookCfg.Get (readStatus.bookId).stageIds.Count;
        } else if (stageId > 0) {
            totalScore = 15 * (Singleton<BookMgr>.Ins.GetStageIndex (stageId) + 1);
        }

        foreach (var kv in readStatus.status) {
            var stageInfo = kv.Value;
            sumScore += stageInfo.score;
        }
        if (totalScore == 0)
            return 0;
        return sumScore * 100.0f / totalScore;
    }

    /// <summary>
    /// Mean of the time field over the played entries, or 0 when there are none; for example, 30
    /// and 50 give 40.
    /// </summary>
    public static float GetTime(cyvalix.cls.msg.ReadStatus readStatus) {
        int playedStageCount = readStatus.status.Count;
        if (playedStageCount == 0)
            return 0;
        float sumTime = 0;
        foreach (var kv in readStatus.status) {
            var stageInfo = kv.Value;
            sumTime += stageInfo.time;
        }
        // playedStageCount is the count of played stages here, so the division is by entries, not by a
        // stage id.
        return sumTime / playedStageCount;
    }

    /// <summary>
    /// Orders the overlay's books by fewer remaining first, then by ascending bookId.
    /// </summary>
    class ReadStatusComparor : IComparer<cyvalix.cls.msg.ReadStatus> {
        public int Compare (cyvalix.cls.msg.ReadStatus x, cyvalix.cls.msg.ReadStatus y) {
            int xRemain = Singleton<StageMgr>.Ins.GetRemainSnail (x);
            int yRemain = Singleton<StageMgr>.Ins.GetRemainSnail (y);
            if (xRemain == yRemain)
                return x.bookId - y.bookId;
            return xRemain - yRemain;
        }
    }

    /// <summary>
    /// Rows of the personal detail overlay, rebuilt by the row click handlers and read by
    /// FillPersonDetailBook.
    /// </summary>
    List<cyvalix.cls.msg.ReadStatus> readStatusList = new List<cyvalix.cls.msg.ReadStatus> ();

    /// <summary>
    /// Copies by marshalling the status into fresh Octets and unmarshalling them into a new
    /// ReadStatus, so the overlay list does not hold the reply's own objects.
    /// </summary>
    public cyvalix.cls.msg.ReadStatus CopyReadStatus(cyvalix.cls.msg.ReadStatus rd) {
        Share.Octets o = new Share.Octets ();
        rd.marshal (o);
        var c = new cyvalix.cls.msg.ReadStatus ();
        c.unmarshal (o);
        return c;
    }

    /// <summary>
    /// Binds every view field by its position in GameObjectData's list, so the indices must match
    /// that list's order. The cell templates get their components through
    /// View.AddComponentIfNotExist, and the view is then registered with ViewMgr.
    /// </summary>
    protected override void Awake ()
	{
		base.Awake ();
		var ui = gameObject.GetComponent<GameObjectData>();
		txt_taskName = ui.GameObjects[0].gameObject;
		btn_return = ui.GameObjects[1].gameObject;
		btn_exportData = ui.GameObjects[2].gameObject;
		btn_all = ui.GameObjects[3].gameObject;
		btn_book = ui.GameObjects[4].gameObject;
		btn_person = ui.GameObjects[5].gameObject;
		m_all = ui.GameObjects[6].gameObject;
		m_hasTask = ui.GameObjects[7].gameObject;
		txt_snipCount = ui.GameObjects[8].gameObject;
		m_slider = ui.GameObjects[9].gameObject;
		txt_persent = ui.GameObjects[10].gameObject;
		txt_alreadyKillSnip = ui.GameObjects[11].gameObject;
		txt_totalSnail = ui.GameObjects[12].gameObject;
		txt_status = ui.GameObjects[13].gameObject;
		m_book = ui.GameObjects[14].gameObject;
		scp_books = ui.GameObjects[15].gameObject;
		m_cell = View.AddComponentIfNotExist<GTaskDetailPersonalDetailBook>(ui.GameObjects[16].gameObject);
		txt_bookName = ui.GameObjects[17].gameObject;
		scp_students = ui.GameObjects[18].gameObject;
		m_person = ui.GameObjects[19].gameObject;
		scp_person = ui.GameObjects[20].gameObject;
		btn_upPerson = ui.GameObjects[21].gameObject;
		btn_downPerson = ui.GameObjects[22].gameObject;
		btn_bookUp = ui.GameObjects[23].gameObject;
		btn_bookDown = ui.GameObjects[24].gameObject;
		m_personalDetail = ui.GameObjects[25].gameObject;
		btn_returnDetail = ui.GameObjects[26].gameObject;
		scp_detailBook = ui.GameObjects[27].gameObject;
		txt_detail = ui.GameObjects[28].gameObject;
		txt_all = ui.GameObjects[29].gameObject;
		txt_book = ui.GameObjects[30].gameObject;
		txt_person = ui.GameObjects[31].gameObject;
		txt_bookUp = ui.GameObjects[32].gameObject;
		txt_bookDown = ui.GameObjects[33].gameObject;
		txt_personUp = ui.GameObjects[34].gameObject;
		txt_personDown = ui.GameObjects[35].gameObject;
		scp_detailBookInAll = ui.GameObjects[36].gameObject;
		m_chuanguan = ui.GameObjects[37].gameObject;
		m_cell_0 = View.AddComponentIfNotExist<GTaskDetailBook>(ui.GameObjects[38].gameObject);
		m_cell_1 = View.AddComponentIfNotExist<GTaskDetailStudent>(ui.GameObjects[39].gameObject);
		m_cell_2 = View.AddComponentIfNotExist<GPersonalTaskDetail>(ui.GameObjects[40].gameObject);
		m_cell_3 = View.AddComponentIfNotExist<GTaskDetailPersonalDetailBook>(ui.GameObjects[41].gameObject);
		ViewMgr.Ins.addView(this);
	}

}
