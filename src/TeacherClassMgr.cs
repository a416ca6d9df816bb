/*
 * Runs a teacher's management screen for a single class. It shows one panel at a time: main menu,
 * student list, student detail, class-info form, grade picker, task list, task detail and the two
 * task editors. onShow takes the class id, looks up the class in ClassMgr and subscribes the
 * server-reply handlers, and onHide unsubscribes them. Button handlers send requests through
 * Client2Gs. The matching OnS* handlers check success and class id, then update the local students
 * or tasks list and refill the scroll panels. The handlers share the selected task (toChangeTask),
 * the picked grade and the name of the panel currently shown, which drives the back button.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

using cfg;
using cyvalix.cls.msg;
public class TeacherClassMgr : View
{
 
    /// <summary>
    /// Scroll panel for the student list. FillStudentScroll fills it from `students`, so every
    /// Reset must pass the current students.Count.
    /// </summary>
    private UIScrollPanel studentScroll;
    private UIScrollPanel taskScroll;

    /// <summary>
    /// Cached task list. OnSGetClassTask replaces it wholesale; the delete, close, rename and
    /// description replies change entries in place. FillTaskScroll indexes into it by cell index.
    /// </summary>
    private List<Task> tasks = new List<Task>();
    private List<Student> students = new List<Student>();
    /// <summary>
    /// Task whose detail panel was opened last, set by a task cell click. The close, delete, rename
    /// and description requests all take their taskId from it.
    /// </summary>
    private Task toChangeTask;
    /// <summary>
    /// Class record from ClassMgr, set in onShow. Its students and appliers collections drive the
    /// count label and the new-applier marker, separately from the local `students` list.
    /// </summary>
    private Class classInfo;
    int classId;
    /// <summary>
    /// Grade id picked in the grade list (FillGrade). It is reset to 0 on cancel and right after a
    /// submit, and submit sends only when GradeCfg.Get(grade) returns a config.
    /// </summary>
    private int grade;
    private UIScrollPanel scpBook;
    /// <summary>
    /// Copy of the selected task's book ids, indexed by FillBook.
    /// </summary>
    private List<int> bookIds = new List<int>();
    /// <summary>
    /// Used only to render the description counter as "length/100"; nothing in this class stops
    /// longer input.
    /// </summary>
    int MAX_TEXT_LENGTH = 100;
    /// <summary>
    /// GameObject name of the panel last shown by ActivePanel. The btn_return switch compares it
    /// against literal panel names, so those labels must match the scene object names.
    /// </summary>
    string curActivePanelName = string.Empty;
    /// <summary>
    /// Gets and clears the three scroll panels, then wires every button. The delegates read fields
    /// such as classId and toChangeTask when clicked, not when wired, so they act on whatever class
    /// and task are current at that moment.
    /// </summary>
    protected override void onInit()
    {
        studentScroll = scp_students.GetComponent<UIScrollPanel>();
        studentScroll.Clear();

        taskScroll = scp_task.GetComponent<UIScrollPanel>();
        taskScroll.Clear();

        scpBook = scp_books.GetComponent<UIScrollPanel>();
        scpBook.Clear();

        // Closing sends CCloseTask for toChangeTask from inside the callback given to
        // MessageBox.Show. The SCloseTask reply lands in OnSCloseTask.
        ClickListener.Get(btn_closeTask).onClick = delegate (GameObject go)
         {
             MessageBox.Show("是否关闭任务", delegate
             {
                 CCloseTask msg = new CCloseTask();
                 msg.taskId = toChangeTask.taskId;
                 msg.classId = classId;
                 Client2Gs.Ins.Send(msg, typeof(SCloseTask));

             });
         };

        ClickListener.Get(btn_returnChangeStudent).onClick = delegate (GameObject go)
         {
             ActivePanel(m_classStudents);
         };
        ClickListener.Get(btn_returnGrade).onClick = delegate (GameObject go)
         {
             m_gradeInfo.SetActive(false);
             m_changeClassInfo.SetActive(true);
         };
        // Delete is visible only for closed tasks (see FillTaskInfo). Its reply is handled by
        // OnSDeleteTask, which drops the task from the list.
        ClickListener.Get(btn_deleteTask).onClick = delegate (GameObject go)
         {
             MessageBox.Show("是否删除任务", delegate
             {
                 CDeleteTask msg = new CDeleteTask();
                 msg.taskId = toChangeTask.taskId;
                 msg.classId = classId;
                 Client2Gs.Ins.Send(msg, typeof(SDeleteTask));
             });
         };
        ClickListener.Get(btn_quitChangeTaskDesc).onClick = delegate (GameObject go)
         {
             ActivePanel(m_oneTask);
         };
        ClickListener.Get(btn_quitChangeTaskName).onClick = delegate (GameObject go)
         {
             ActivePanel(m_oneTask);
         };
        ClickListener.Get(btn_quitMgrTask).onClick = delegate (GameObject go)
         {
             ActivePanel(m_changeClassTask);
         };
        // Opening the description editor clears the input and resets the counter to "0/100" before
        // showing the panel.
        ClickListener.Get(btn_changeTaskDesc).onClick = delegate (GameObject go)
         {
             txt_numberForDesc.SetLabelText("0/" + MAX_TEXT_LENGTH);
             inp_changeTaskDesc.SetInputText(string.Empty);
             ActivePanel(m_changeTaskDes);
         };
        ClickListener.Get(btn_changeTaskName).onClick = delegate (GameObject go)
         {
             inp_changeTaskName.SetInputText(string.Empty);
             ActivePanel(m_changeTaskName);
         };
        // Every edit of the description input goes through OnValueChange to refresh the counter.
        inp_changeTaskDesc.GetComponent<InputField>().onValueChanged.AddListener(OnValueChange);
        ClickListener.Get(btn_submitChangeTaskDesc).onClick = delegate (GameObject go)
         {
             string desc = inp_changeTaskDesc.GetInputText();
             // An empty description shows a tip and sends nothing. Any non-empty text is sent,
             // with no upper length check here.
             if (desc.Length > 0)
             {
                 CChangeTaskDesc msg = new CChangeTaskDesc();
                 msg.classId = classId;
                 msg.taskId = toChangeTask.taskId;
                 msg.desc = desc;
                 Client2Gs.Ins.Send(msg, typeof(SChangeTaskDesc));
             }
             else
                 AlertBox.Show(cfg.Consts.TIP_TASK_DESC_IS_EMPTY);
         };
        ClickListener.Get(btn_submitChangeTaskName).onClick = delegate (GameObject go)
         {
             string name = inp_changeTaskName.GetInputText();
             if (name.Length > 0)
             {
                 CChangeTaskName msg = new CChangeTaskName();
                 msg.classId = classId;
                 msg.taskId = toChangeTask.taskId;
                 msg.name = name;
                 Client2Gs.Ins.Send(msg, typeof(SChangeTaskName));
             }
             else
                 AlertBox.Show(cfg.Consts.TIP_TASK_NAME_IS_EMPTY);
         };
        // Empties the student scroll before showing the panel, so a stale list is not shown while
        // the request is pending. OnSGetAllStudents refills it when the reply for this classId
        // arrives.
        ClickListener.Get(btn_enterSeeStudent).onClick = delegate (GameObject go)
         {
             UIScrollPanel scp = scp_students.GetComponent<UIScrollPanel>();
             scp.Clear();
             ActivePanel(m_classStudents);
             CGetAllStudents msg = new CGetAllStudents();
             msg.classId = classId;
             Client2Gs.Ins.Send(msg, typeof(SGetAllStudents));
         };
        ClickListener.Get(btn_quitTaskList).onClick = delegate (GameObject go)
         {
             ActivePanel(m_main);
         };
        ClickListener.Get(btn_createTask).onClick = delegate (GameObject go)
         {
             // Task creation leaves this view for TeacherGetTask and passes the class id as the
             // show parameter.
             ViewMgr.Ins.ShowView<TeacherGetTask>(classId);
         };
        // The task list is requested fresh each time the panel opens. OnSGetClassTask sorts the
        // reply and rebuilds the list.
        ClickListener.Get(btn_changeClassTask).onClick = delegate (GameObject go)
         {
             ActivePanel(m_changeClassTask);
             CGetClassTask msg = new CGetClassTask();
             msg.classId = classId;
             Client2Gs.Ins.Send(msg, typeof(SGetClassTask));
         };
        // Resets the class-info form: grade picker hidden, grade button text reset, picked-grade
        // label and name input cleared. It also hides btn_return, and only btn_quitChange shows it
        // again.
        ClickListener.Get(btn_changeClassInfo).onClick = delegate (GameObject go)
         {
             scp_enterYear.SetActive(false);
             btn_changeClassGrade.SetButtonText("请填写");
             btn_return.SetActive(false);
             txt_afterChangeGrade.SetLabelText(string.Empty);
             m_changeClassNameInput.SetInputText(string.Empty);
             ActivePanel(m_changeClassInfo);
         };
        // Swaps the form for the grade list. A grade cell click in FillGrade swaps back.
        ClickListener.Get(btn_changeClassGrade).onClick = delegate (GameObject go)
         {
             m_changeClassInfo.SetActive(false);
             ShowAllGrade();
         };
        ClickListener.Get(btn_quitChange).onClick = delegate (GameObject go)
         {
             // Clearing grade on cancel keeps a grade picked earlier from being submitted the next
             // time the form opens.
             grade = 0;
             ActivePanel(m_main);
             btn_return.SetActive(true);
         };
        ClickListener.Get(btn_submitChange).onClick = delegate (GameObject go)
         {
             string name = m_changeClassNameInput.GetInputText();
             // Checks the name first, then the grade, so an invalid name shows its tip even when
             // no grade was picked.
             if(! Utils.IsClassNameValid(name))
             {
                 AlertBox.Show(cfg.Consts.TIP_CLASS_NAME_IS_EMPTY);
                 return;
             }

             if (GradeCfg.Get(grade) == null)
             {
                 AlertBox.Show(cfg.Consts.TIP_GRADE_IS_EMPTY);
                 return;
             }
             CChangeClassInfo msg = new CChangeClassInfo();
             msg.grade = grade;
             msg.name = name;
             msg.classId = classId;
             Client2Gs.Ins.Send(msg, typeof(SChangeClassInfo));
             // Grade is cleared as soon as the request is sent, before any reply.
             // OnSChangeClassInfo only shows a success or failure tip and does not switch panels.
             grade = 0;        
         };
        ClickListener.Get(btn_return).onClick = delegate (GameObject go)
        {
            // Hides every panel except m_gradeInfo before the switch below picks where to go back
            // to.
            m_main.SetActive(false);
            m_changeClassInfo.SetActive(false);
            m_classStudents.SetActive(false);
            m_changeClassTask.SetActive(false);
            m_oneTask.SetActive(false);
            m_changeTaskName.SetActive(false);
            m_changeTaskDes.SetActive(false);
            m_studentInfo.SetActive(false);

            // Picks the back target from the name recorded by ActivePanel. From m_main it leaves
            // this view for TeacherOneClass.
            switch (curActivePanelName)
            {
                case "m_main":
                    ViewMgr.Ins.ShowView<TeacherOneClass>(classId);
                    break;
                case "m_changeClassInfo":
                    ActivePanel(m_main);
                    break;
                case "m_classStudents":
                    ActivePanel(m_main);
                    break;
                case "m_changeClassTask":
                    ActivePanel(m_main);
                    break;
                // Task detail goes back to the task list, each task editor to the task detail, and
                // student detail to the student list. The other known panels, and any unknown
                // name, go to the main panel.
                case "m_oneTask":
                    ActivePanel(m_changeClassTask);
                    break;
                case "m_changeTaskName":
                    ActivePanel(m_oneTask);
                    break;
                case "m_changeTaskDes":
                    ActivePanel(m_oneTask);
                    break;
                case "m_studentInfo":
                    ActivePanel(m_classStudents);
                    break;
                default:
                    ActivePanel(m_main);
                    break;
            }
        };
    }
    /// <summary>
    /// Counter text is the input length over MAX_TEXT_LENGTH; for example, 37 typed characters give
    /// "37/100". The leading string.Empty makes the + a string concatenation.
    /// </summary>
    void OnValueChange(string text)
    {
        txt_numberForDesc.SetLabelText(string.Empty + text.Length + "/" + MAX_TEXT_LENGTH);
    }
    /// <summary>
    /// Shows the scroll when there are tasks and the "no task" label when there are none. Reset
    /// runs only in the non-empty case, and the scroll is cleared first either way.
    /// </summary>
    void UpdateTaskList()
    {
        taskScroll.Clear();
        if (tasks.Count > 0)
        {
            scp_task.SetActive(true);
            txt_noTask.SetActive(false);
            taskScroll.Reset(tasks.Count, FillTaskScroll);
        }
        else
        {
            scp_task.SetActive(false);
            txt_noTask.SetActive(true);
        }
    }
    /// <summary>
    /// Removes the first student whose roleId matches. The break right after Remove leaves the
    /// foreach before it would step over the modified list. The student panel is then shown and
    /// refilled even if no student matched.
    /// </summary>
    void RemoveStudent(long studentId)
    {
        foreach (Student s in students)
        {
            if (s.roleId == studentId)
            {
                students.Remove(s);
                break;
            }
        }
        ActivePanel(m_classStudents);
        studentScroll.Reset(students.Count, FillStudentScroll);
    }
    /// <summary>
    /// Ignored unless the kick succeeded for this class. The count label is read from
    /// classInfo.students rather than from the local list.
    /// </summary>
    void OnSKickStudent(SKickStudent msg)
    {
        if (msg.success && msg.classId == classId)
        {
            RemoveStudent(msg.studentId);
            SetNewHint();
            txt_studentCount.SetLabelText(classInfo.students.Count.ToString());
        }
    }
    /// <summary>
    /// A denied applicant is dropped from the local list and the new-applier marker is rechecked.
    /// The count label is left as it is.
    /// </summary>
    void OnSDenyJoinClass(SDenyJoinClass msg)
    {
        if (msg.success && msg.classId == classId)
        {
            RemoveStudent(msg.studentId);
            SetNewHint();
        }
    }
    /// <summary>
    /// Marks the matching student as joined. FillStudentScroll then hides the cell's new marker,
    /// and the detail panel shows delete instead of accept and refuse.
    /// </summary>
    void OnSProveJoinClass(SProveJoinClass msg)
    {
        if (msg.success && msg.classId == classId)
        {
            foreach (Student one in students)
            {
                if (one.roleId == msg.studentId)
                {
                    one.join = true;
                    break;
                }
            }
            ActivePanel(m_classStudents);
            studentScroll.Reset(students.Count, FillStudentScroll);
            SetNewHint();
            txt_studentCount.SetLabelText(classInfo.students.Count.ToString());
        }
    }
    /// <summary>
    /// Replaces the local list with a sorted copy of the reply's students. The Clear empties the
    /// old list object before the field points at the new one.
    /// </summary>
    void OnSGetAllStudents(SGetAllStudents msg)
    {
        if (msg.classId == classId)
        {
            students.Clear();
            students = new List<Student>(msg.students);
            students.Sort(new ClassMgr.StudentComparer());
            studentScroll.Clear();
            studentScroll.Reset(students.Count, FillStudentScroll);
            txt_studentCount.SetLabelText(classInfo.students.Count.ToString());
        }
    }

    /// <summary>
    /// Called by the scroll panel once per cell index. The close flag picks between the finished
    /// and ongoing images. The click delegate captures this cell's task, so opening it shows that
    /// task and makes it toChangeTask.
    /// </summary>
    void FillTaskScroll(GameObject cell, int index)
    {
        Task oneTask = tasks[index];
        GTaskMgrCell taskCell = cell.GetComponent<GTaskMgrCell>();
        taskCell.txt_taskName.SetLabelText(oneTask.name);

        taskCell.m_finishImg.SetActive(oneTask.close);
        taskCell.m_ongoingImg.SetActive(!oneTask.close);

        ClickListener.Get(cell.gameObject).onClick = delegate (GameObject go)
        {
            ActivePanel(m_oneTask);
            FillTaskInfo(oneTask);
            toChangeTask = oneTask;
        };

    }
    /// <summary>
    /// Closed tasks offer only delete; open tasks offer rename, edit description and close. For
    /// example, close = true hides both edit buttons and close and shows delete. The book scroll is
    /// rebuilt from a copy of the task's book ids.
    /// </summary>
    void FillTaskInfo(Task task)
    {
        btn_changeTaskDesc.SetActive(!task.close);
        btn_changeTaskName.SetActive(!task.close);
        txt_taskDesc.SetLabelText(task.desc);
        txt_taskName.SetLabelText(task.name);
        btn_closeTask.SetActive(!task.close);
        btn_deleteTask.SetActive(task.close);
        bookIds.Clear();
        bookIds = new List<int>(task.bookIds);
        scpBook.Reset(bookIds.Count, FillBook);
    }
    /// <summary>
    /// Looks up the book config by the id at this index and sets the cell's image and corner from
    /// it.
    /// </summary>
    void FillBook(GameObject go, int index)
    {
        BookCfg bookCfg = BookCfg.Get(bookIds[index]);
        GOneTaskBook bookCell = go.GetComponent<GOneTaskBook>();
        bookCell.m_bookImage.SetBookSprite(bookCfg.image);
        bookCell.m_corner.SetCorner(bookCfg.id);
 
    }
    /// <summary>
    /// The new marker shows for students not yet joined. The click delegate fills the shared detail
    /// panel and reassigns the accept, refuse and delete handlers, so those buttons always act on
    /// the student opened last.
    /// </summary>
    void FillStudentScroll(GameObject cell, int index)
    {
        Student student = students[index];
        GStudent one = cell.GetComponent<GStudent>();
        one.txt_new.SetActive(!student.join);
        one.txt_name.SetLabelText(student.name);
        ClickListener.Get(cell.gameObject).onClick = delegate (GameObject go)
        {
            ActivePanel(m_studentInfo);
            txt_name.SetLabelText(student.name);
            txt_school.SetLabelText(student.schoolName);
            // The sex label is chosen from the male flag.
            txt_sex.SetLabelText(student.male ? "男" : "女");
            // Grade and region labels are resolved through GradeCfg and RegionCfg using the
            // student's grade and provinceId.
            GradeCfg gCfg = GradeCfg.Get(student.grade);
            txt_enterTime.SetLabelText(gCfg.grade);
            RegionCfg proCfg = RegionCfg.Get(student.provinceId);
            txt_region.SetLabelText(proCfg.regionName);
            if (student.join)
            {
                btn_delete.SetActive(true);
                btn_refuse.SetActive(false);
                btn_accept.SetActive(false);
            }
            else
            {
                btn_refuse.SetActive(true);
                btn_accept.SetActive(true);
                btn_delete.SetActive(false);
            }
            // Accept sends CProveJoinClass; the reply is handled by OnSProveJoinClass.
            ClickListener.Get(btn_accept).onClick = delegate (GameObject go1)
            {
                CProveJoinClass sp = new CProveJoinClass();
                sp.classId = classId;
                sp.studentId = student.roleId;
                Client2Gs.Ins.Send(sp, typeof(SProveJoinClass));
            };
            // Refuse sends CDenyJoinClass; the reply is handled by OnSDenyJoinClass.
            ClickListener.Get(btn_refuse).onClick = delegate (GameObject go2)
            {
                CDenyJoinClass dj = new CDenyJoinClass();
                dj.classId = classId;
                dj.studentId = student.roleId;
                Client2Gs.Ins.Send(dj, typeof(SDenyJoinClass));
            };
            // Removal sends CKickStudent inside the MessageBox callback; the reply is handled by
            // OnSKickStudent.
            ClickListener.Get(btn_delete).onClick = delegate (GameObject go3)
            {
                MessageBox.Show("是否移除该学生", delegate
                {
                    CKickStudent ks = new CKickStudent();
                    ks.classId = classId;
                    ks.studentId = student.roleId;
                    Client2Gs.Ins.Send(ks, typeof(SKickStudent));
                });
            };
        };
    }
    /// <summary>
    /// param is the class id as a boxed int. When it is null, the previous classId and classInfo
    /// are kept. Each += below has a matching -= in onHide; dropping one would let a handler run
    /// while hidden, or fire twice after the next show.
    /// </summary>
    protected override void onShow(object param = null, string childView = null)
    {
        txt_numberForDesc.SetLabelText("0/" + MAX_TEXT_LENGTH);
        if (param != null)
        {
            classId = (int)param;
            classInfo = Singleton<ClassMgr>.Ins.GetClass(classId);
        }
        SGetAllStudents.handler += OnSGetAllStudents;
        SProveJoinClass.handler += OnSProveJoinClass;
        SDenyJoinClass.handler += OnSDenyJoinClass;
        SKickStudent.handler += OnSKickStudent;
        SChangeClassInfo.handler += OnSChangeClassInfo;
        SChangeTaskDesc.handler += OnSChangeTaskDesc;
        SChangeTaskName.handler += OnSChangeTaskName;
        SDeleteTask.handler += OnSDeleteTask;
        SCloseTask.handler += OnSCloseTask;   
        TeacherEvent.onNewApplier += OnSNewApplier;
        SGetClassTask.handler += OnSGetClassTask;
        // The m_cell object is hidden when the view is shown.
        m_cell.gameObject.SetActive(false);
        ActivePanel(m_main);
        SetNewHint();
    }
    /// <summary>
    /// The new-applier marker is on while classInfo.appliers is non-empty. It is rechecked on show,
    /// after join, deny and kick replies, and on TeacherEvent.onNewApplier.
    /// </summary>
    void SetNewHint()
    {
       m_haveNew.SetActive( classInfo.appliers.Count > 0);
    }
    /// <summary>
    /// Undoes exactly the subscriptions made in onShow, all eleven of them.
    /// </summary>
    protected override void onHide(string childView = null)
    {
        SGetAllStudents.handler -= OnSGetAllStudents;
        SProveJoinClass.handler -= OnSProveJoinClass;
        SDenyJoinClass.handler -= OnSDenyJoinClass;
        SKickStudent.handler -= OnSKickStudent;
        SChangeClassInfo.handler -= OnSChangeClassInfo;
        SChangeTaskDesc.handler -= OnSChangeTaskDesc;
        SChangeTaskName.handler -= OnSChangeTaskName;
        SDeleteTask.handler -= OnSDeleteTask;
        SCloseTask.handler -= OnSCloseTask;
        SGetClassTask.handler -= OnSGetClassTask;       
        TeacherEvent.onNewApplier -= OnSNewApplier;
    }
    /// <summary>
    /// Only replies for the current class are used. The tasks are copied, sorted with
    /// ClassMgr.TaskComparer and redrawn through UpdateTaskList.
    /// </summary>
    private void OnSGetClassTask(SGetClassTask msg)
    {
        if(msg.classId == classId)
        {
            tasks.Clear();
            tasks = new List<Task>(msg.taskInfo);
            tasks.Sort(new ClassMgr.TaskComparer());
            UpdateTaskList();
        }
    }
    /// <summary>
    /// Raised through TeacherEvent rather than a server reply type. It only refreshes the marker.
    /// </summary>
    void OnSNewApplier()
    {
        SetNewHint();
    }
    /// <summary>
    /// Removes the matching task (break before the list changes under the foreach), returns to the
    /// task list and redraws it. UpdateTaskList switches to the "no task" label when the last task
    /// is gone.
    /// </summary>
    void OnSDeleteTask(SDeleteTask msg)
    {
        if(msg.success && msg.classId == classId)
        {
            foreach(Task one in tasks)
            {
                if(one.taskId == msg.taskId)
                {
                    tasks.Remove(one);
                    break;
                }
            }
            ActivePanel(m_changeClassTask);
            UpdateTaskList();
        }
    }
    /// <summary>
    /// Sets close on the cached task so its cell redraws with the finished image, then returns to
    /// the task list rather than the detail panel.
    /// </summary>
    void OnSCloseTask(SCloseTask msg)
    {
        if(msg.success && msg.classId == classId)
        {
            foreach(Task one in tasks)
            {
                if(one.taskId == msg.taskId)
                {
                    one.close = true;
                    break;
                }
            }
            taskScroll.Reset(tasks.Count, FillTaskScroll);
            ActivePanel(m_changeClassTask);
        }
    }
    /// <summary>
    /// Updates the detail label and the cached task, so reopening the task or redrawing its cell
    /// shows the new description.
    /// </summary>
    void OnSChangeTaskDesc(SChangeTaskDesc msg)
    {
        if(msg.success && msg.classId == classId)
        {
            txt_taskDesc.SetLabelText(msg.desc);
            ActivePanel(m_oneTask);
            foreach(Task one in tasks)
            {
                if(one.taskId == msg.taskId)
                {
                    one.desc = msg.desc;
                    break;
                }
            }
            taskScroll.Reset(tasks.Count, FillTaskScroll);
            ActivePanel(m_oneTask);
        }
    }
    /// <summary>
    /// Same flow as the description reply, applied to the task name label and the cached task's
    /// name.
    /// </summary>
    void OnSChangeTaskName(SChangeTaskName msg)
    {
        if(msg.success && msg.classId == classId)
        {
            txt_taskName.SetLabelText(msg.name);
            ActivePanel(m_oneTask);
            foreach(Task one in tasks)
            {
                if(one.taskId == msg.taskId)
                {
                    one.name = msg.name;
                    break;
                }
            }
            taskScroll.Reset(tasks.Count, FillTaskScroll);
            ActivePanel(m_oneTask);
        }
    }
    /// <summary>
    /// Does not check the class id and does not change classInfo. It only reports the outcome as a
    /// tip.
    /// </summary>
    void OnSChangeClassInfo(SChangeClassInfo sChangeClassInfo)
    {
        if (sChangeClassInfo.success)
        {      
            AlertBox.Show(cfg.Consts.TIP_CHANGE_CLASSINFO_SUCCESS);
        }
        else
            AlertBox.Show(cfg.Consts.TIP_CHANGE_CLASSINFO_FAIL);
    }
    protected override void onDestroy()
    {
    }
    /// <summary>
    /// Hides all nine panels, shows go and records its name for btn_return. Because go is shown
    /// last, passing any of the nine leaves exactly that one visible. Entering the student list
    /// also refreshes the count from classInfo.students.
    /// </summary>
    void ActivePanel(GameObject go)
    {
        m_main.SetActive(false);
        m_gradeInfo.SetActive(false);
        m_changeClassInfo.SetActive(false);
        m_classStudents.SetActive(false);
        m_changeClassTask.SetActive(false);
        m_oneTask.SetActive(false);
        m_changeTaskName.SetActive(false);
        m_changeTaskDes.SetActive(false);
        m_studentInfo.SetActive(false);
        go.SetActive(true);
        curActivePanelName = go.name;
        if (go.name == "m_classStudents")
        {
            txt_studentCount.SetLabelText(classInfo.students.Count.ToString());
        }
    }
    /// <summary>
    /// Shows the grade list and rebuilds it with one cell per entry in GradeCfg.GetAll().
    /// </summary>
    void ShowAllGrade()
    {
        m_gradeInfo.SetActive(true);
        scp_enterYear.SetActive(true);
        UIScrollPanel scrollPanel = scp_enterYear.GetComponent<UIScrollPanel>();
        scrollPanel.Clear();

        scrollPanel.Reset(GradeCfg.GetAll().Count, FillGrade);
    }
    /// <summary>
    /// Cell index i shows the grade config with id i + 1; for example, the third cell (index 2)
    /// shows id 3.
    /// </summary>
    void FillGrade(GameObject cell, int index)
    {
        EnterYearGroup one = cell.GetComponent<EnterYearGroup>();
       GradeCfg gradeCfg =  GradeCfg.Get(index + 1);
        one.txt_enterYear.SetLabelText(gradeCfg.grade);

        // Picking a grade returns to the form, stores the id for submit, shows the grade name and
        // blanks the picker button text.
        ClickListener.Get(one.gameObject).onClick = delegate (GameObject go)
        {
            m_gradeInfo.SetActive(false);
            m_changeClassInfo.SetActive(true);
            grade = gradeCfg.id;
            txt_afterChangeGrade.SetLabelText(gradeCfg.grade);
            btn_changeClassGrade.SetButtonText(string.Empty);
        };
    }

    #region AutoGen
    /// <summary>
    /// Binds every widget field by its fixed position in GameObjectData.GameObjects, so this order
    /// must match the list on the prefab. The three cell templates get their components added if
    /// absent, and the view then registers with ViewMgr.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        GameObjectData data = this.gameObject.GetComponent<GameObjectData>();
        this.btn_return = data.GameObjects[0].gameObject;
        this.btn_enterSeeStudent = data.GameObjects[1].gameObject;
        this.m_haveNew = data.GameObjects[2].gameObject;
        this.m_classStudents = data.GameObjects[3].gameObject;
        this.m_cell = View.AddComponentIfNotExist<EnterYearGroup>(data.GameObjects[4].gameObject);
        this.txt_enterTime = data.GameObjects[5].gameObject;
        this.txt_name = data.GameObjects[6].gameObject;
        this.txt_sex = data.GameObjects[7].gameObject;
        this.txt_region = data.GameObjects[8].gameObject;
        this.txt_school = data.GameObjects[9].gameObject;
        this.m_studentInfo = data.GameObjects[10].gameObject;
        this.btn_delete = data.GameObjects[11].gameObject;
        this.btn_refuse = data.GameObjects[12].gameObject;
        this.btn_accept = data.GameObjects[13].gameObject;
        this.m_main = data.GameObjects[14].gameObject;
        this.btn_changeClassInfo = data.GameObjects[15].gameObject;
        this.btn_changeClassTask = data.GameObjects[16].gameObject;
        this.m_changeClassInfo = data.GameObjects[17].gameObject;
        this.m_changeClassTask = data.GameObjects[18].gameObject;
        this.m_oneTask = data.GameObjects[19].gameObject;
        this.m_changeTaskName = data.GameObjects[20].gameObject;
        this.m_changeTaskDes = data.GameObjects[21].gameObject;
        this.txt_noTask = data.GameObjects[22].gameObject;
        this.scp_task = data.GameObjects[23].gameObject;
        this.txt_studentCount = data.GameObjects[24].gameObject;
        this.btn_quitChange = data.GameObjects[25].gameObject;
        this.btn_submitChange = data.GameObjects[26].gameObject;
        this.m_changeClassNameInput = data.GameObjects[27].gameObject;
        this.btn_changeClassGrade = data.GameObjects[28].gameObject;
        this.txt_afterChangeGrade = data.GameObjects[29].gameObject;
        this.scp_enterYear = data.GameObjects[30].gameObject;
        this.txt_taskName = data.GameObjects[31].gameObject;
        this.btn_changeTaskName = data.GameObjects[32].gameObject;
        this.btn_quitMgrTask = data.GameObjects[33].gameObject;
        this.txt_taskDesc = data.GameObjects[34].gameObject;
        this.btn_changeTaskDesc = data.GameObjects[35].gameObject;
        this.btn_deleteTask = data.GameObjects[36].gameObject;
        this.btn_closeTask = data.GameObjects[37].gameObject;
        this.scp_students = data.GameObjects[38].gameObject;
        this.btn_quitTaskList = data.GameObjects[39].gameObject;
        this.btn_createTask = data.GameObjects[40].gameObject;
        this.btn_submitChangeTaskName = data.GameObjects[41].gameObject;
        this.inp_changeTaskName = data.GameObjects[42].gameObject;
        this.btn_quitChangeTaskName = data.GameObjects[43].gameObject;
        this.btn_submitChangeTaskDesc = data.GameObjects[44].gameObject;
        this.inp_changeTaskDesc = data.GameObjects[45].gameObject;
        this.btn_quitChangeTaskDesc = data.GameObjects[46].gameObject;
        this.scp_books = data.GameObjects[47].gameObject;
        this.btn_returnChangeStudent = data.GameObjects[48].gameObject;
        this.m_gradeInfo = data.GameObjects[49].gameObject;
        this.btn_returnGrade = data.GameObjects[50].gameObject;
        this.txt_numberForDesc = data.GameObjects[51].gameObject;
        this.m_cell_0 = View.AddComponentIfNotExist<GStudent>(data.GameObjects[52].gameObject);
        this.m_cell_1 = View.AddComponentIfNotExist<GTaskMgrCell>(data.GameObjects[53].gameObject);
        this.m_cell_2 = View.AddComponentIfNotExist<GOneTaskBook>(data.GameObjects[54].gameObject);

        
// Registration comes after all fields are bound, so the view is registered with ViewMgr with its
// widgets already in place.
ViewMgr.Ins.addView(this);
    }
    /// <summary>
    /// Widget references assigned in Awake. The nine panels that ActivePanel toggles are among
    /// them, alongside buttons, labels, inputs and scroll roots.
    /// </summary>
    private GameObject btn_return;
    private GameObject btn_enterSeeStudent;
    private GameObject m_haveNew;
    private GameObject m_classStudents;
    private EnterYearGroup m_cell;
    private GameObject txt_enterTime;
    private GameObject txt_name;
    private GameObject txt_sex;
    private GameObject txt_region;
    private GameObject txt_school;
    private GameObject m_studentInfo;
    private GameObject btn_delete;
    private GameObject btn_refuse;
    private GameObject btn_accept;
    private GameObject m_main;
    private GameObject btn_changeClassInfo;
    private GameObject btn_changeClassTask;
    private GameObject m_changeClassInfo;
    private GameObject m_changeClassTask;
    private GameObject m_oneTask;
    private GameObject m_changeTaskName;
    private GameObject m_changeTaskDes;
    private GameObject txt_noTask;
    private GameObject scp_task;
    private GameObject txt_studentCount;
    private GameObject btn_quitChange;
    private GameObject btn_submitChange;
    private GameObject m_changeClassNameInput;
    private GameObject btn_changeClassGrade;
    private GameObject txt_afterChangeGrade;
    private GameObject scp_enterYear;
    private GameObject txt_taskName;
    private GameObject btn_changeTaskName;
    private GameObject btn_quitMgrTask;
    private GameObject txt_taskDesc;
    private GameObject btn_changeTaskDesc;
    private GameObject btn_deleteTask;
    private GameObject btn_closeTask;
    private GameObject scp_students;
    private GameObject btn_quitTaskList;
    private GameObject btn_createTask;
    private GameObject btn_submitChangeTaskName;
    private GameObject inp_changeTaskName;
    private GameObject btn_quitChangeTaskName;
    private GameObject btn_submitChangeTaskDesc;
    private GameObject inp_changeTaskDesc;
    private GameObject btn_quitChangeTaskDesc;
    private GameObject scp_books;
    private GameObject btn_returnChangeStudent;
    private GameObject m_gradeInfo;
    private GameObject btn_returnGrade;
    private GameObject txt_numberForDesc;
    /// <summary>
    /// Component handles on the student, task and book cell templates, attached in Awake.
    /// </summary>
    private GStudent m_cell_0;
    private GTaskMgrCell m_cell_1;
    private GOneTaskBook m_cell_2;
    #endregion
}
