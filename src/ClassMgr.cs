/*
 * Keeps the client's cache of classes and per-class tasks in step with server messages. Init
 * subscribes handlers to the message types. Each handler updates classList (kept in descending
 * classId order), classInfoDic (keyed by classId) or classId2Task, then usually raises a
 * TeacherEvent callback so views can redraw. Recommended classes are cached with the time they
 * arrived and fetched again only after REFRESH_TIME seconds. An SCreateUser message empties the
 * class and task caches, and the nested comparers order classes, tasks and students.
 */
using System.Collections.Generic;
using UnityEngine;

public class ClassMgr : Singleton<ClassMgr>
{
    public Dictionary<int, cyvalix.cls.msg.Class> classInfoDic = new Dictionary<int, cyvalix.cls.msg.Class>();
    public List<cyvalix.cls.msg.Class> classList = new List<cyvalix.cls.msg.Class>();
    // Task
    Dictionary<int, cyvalix.cls.msg.SGetClassTask> classId2Task = new Dictionary<int, cyvalix.cls.msg.SGetClassTask>();

	//recommend 
    readonly float REFRESH_TIME = 3600f;  //一小时
    /// <summary>
    /// Time.time when the last recommendation reply arrived; GetRecommandClass compares it against
    /// REFRESH_TIME.
    /// </summary>
    float syncRecommandClassTime = 0;
    cyvalix.cls.msg.SGetRecomandClass sGetRecomandClass = null;

    /// <summary>
    /// Handlers are added with +=, so calling this twice would deliver each message to its handler
    /// twice.
    /// </summary>
    public void Init()
    {
        cyvalix.cls.msg.SAllClass.handler += OnSAllClass;
        cyvalix.cls.msg.SCreateClass.handler += OnSCreateClass;
        cyvalix.cls.msg.SChangeClassInfo.handler += OnSChangeClassInfo;
        cyvalix.cls.msg.SProveJoinClass.handler += OnSProveJoinClass;
        cyvalix.cls.msg.SDenyJoinClass.handler += OnSDenyJoinClass;
        cyvalix.cls.msg.SKickStudent.handler += OnSKickStudent;
        cyvalix.cls.msg.SNewApplier.handler += OnSNewApplier;
        cyvalix.cls.msg.SJoinClass.handler += OnSJoinClass;
        cyvalix.online.msg.SCreateUser.handler += OnSCreateUser;
        cyvalix.cls.msg.SCreateTask.handler += OnSCreateTask;
        cyvalix.cls.msg.SCloseTask.handler += OnCloseTask;
        cyvalix.cls.msg.SDeleteTask.handler += OnSDeleteTask;

        cyvalix.cls.msg.SGetClassTask.handler += OnSGetClassTask;
        cyvalix.cls.msg.SGetRecomandClass.handler += OnSGetRecomandClass;
    }

    void OnSGetRecomandClass(cyvalix.cls.msg.SGetRecomandClass msg)
    {
        // Stamping the time here starts the cache window. The hide hook is removed so the listener
        // is not called a second time when the progress panel closes.
        syncRecommandClassTime = Time.time;
        sGetRecomandClass = msg;
        ViewMgr.Ins.RemoveOnHideEvent("ProgressPanel",OnHideProgressPanel);
        if (TeacherEvent.onGetRecommandClass != null)
        {
            TeacherEvent.onGetRecommandClass(sGetRecomandClass);
        }
    }

    /// <summary>
    /// Serves the cached reply when one exists and is under REFRESH_TIME old, otherwise asks the
    /// server. Example: a reply stored at Time.time 100 is reused by a call at 3000 (2900 &lt;
    /// 3600), and a call at 3800 (3700 &gt;= 3600) sends a new request.
    /// </summary>
    public void GetRecommandClass()
    {
        if (null == sGetRecomandClass
            || (Time.time - syncRecommandClassTime) >= REFRESH_TIME)
        {
            // If the progress panel hides before the reply arrives, OnHideProgressPanel still
            // calls the listener with whatever is cached, which is null on the first fetch.
            ViewMgr.Ins.AddOnHideEvent<ProgressPanel>(OnHideProgressPanel);
            cyvalix.cls.msg.CGetRecomandClass cmsg = new cyvalix.cls.msg.CGetRecomandClass();
            Client2Gs.Ins.Send(cmsg, typeof(cyvalix.cls.msg.SGetRecomandClass));
        }
        else
        {
            if (TeacherEvent.onGetRecommandClass != null)
            {
                TeacherEvent.onGetRecommandClass(sGetRecomandClass);
            }
        }
    }

	/// <summary>
	/// Unhooks itself first, so the listener fires once per panel hide.
	/// </summary>
	void OnHideProgressPanel()
    {
        ViewMgr.Ins.RemoveOnHideEvent("ProgressPanel", OnHideProgressPanel);
        if (TeacherEvent.onGetRecommandClass != null)
        {
            TeacherEvent.onGetRecommandClass(sGetRecomandClass);
        }
    }

    /// <summary>
    /// A new user starts with empty caches; sGetRecomandClass and its timestamp are kept.
    /// </summary>
    void OnSCreateUser(cyvalix.online.msg.SCreateUser msg)
    {
        classInfoDic.Clear();
        classList.Clear();
        classId2Task.Clear();
    }

    void OnSDeleteTask(cyvalix.cls.msg.SDeleteTask msg)
    {
        if (msg.success)
        {
            if (classId2Task.ContainsKey(msg.classId))
            {
                cyvalix.cls.msg.SGetClassTask sTask = classId2Task[msg.classId];
                // The break right after Remove is required, because continuing a foreach over a
                // list that has changed would throw.
                foreach (cyvalix.cls.msg.Task task in sTask.taskInfo)
                {
                    if (task.taskId == msg.taskId)
                    {
                        sTask.taskInfo.Remove(task);
                        break;
                    }
                }
            }
        }
    }


    void OnSGetClassTask(cyvalix.cls.msg.SGetClassTask msg)
    {
        // Replaces the whole cached task list for the class with the server's copy.
        classId2Task[msg.classId] = msg;
    }

    /// <summary>
    /// When nothing is cached, a fresh empty instance is returned but not stored, so changes made
    /// to it are not kept.
    /// </summary>
    public cyvalix.cls.msg.SGetClassTask GetClassTask(int classId)
    {
        if (classId2Task.ContainsKey(classId))
            return classId2Task[classId];
        else
        {
            return new cyvalix.cls.msg.SGetClassTask(); 
        }
    }

    void OnSChangeClassInfo(cyvalix.cls.msg.SChangeClassInfo sChangeClassInfo)
    {
        if (sChangeClassInfo.success)
        {
            cyvalix.cls.msg.Class c = classInfoDic[sChangeClassInfo.classId];
            c.name = sChangeClassInfo.name;
            c.grade = sChangeClassInfo.grade;
            foreach (cyvalix.cls.msg.Class cc in classList)
            {
                if (cc.classId == sChangeClassInfo.classId)
                {
                    cc.name = sChangeClassInfo.name;
                    cc.grade = sChangeClassInfo.grade;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Unions the readTasks of every class, and the set drops duplicates. Example: classes with
    /// {1,2} and {2,3} give {1,2,3}.
    /// </summary>
    public HashSet<int> GetAllTaskBookIds()
    {
        HashSet<int> result = new HashSet<int>();
        foreach (var clz in classList)
        {
            foreach (var id in clz.readTasks)
            {
                result.Add(id);
            }
        }
        return result;
    }

    /// <summary>
    /// Empties the class's readTasks in both caches and flags the matching task closed, which makes
    /// TaskComparer place it behind the open tasks.
    /// </summary>
    void OnCloseTask(cyvalix.cls.msg.SCloseTask msg)
    {
        if (msg.success)
        {
            if (classInfoDic.ContainsKey(msg.classId))
            {
                cyvalix.cls.msg.Class cc = classInfoDic[msg.classId];
                cc.readTasks.Clear();
            }
            foreach (cyvalix.cls.msg.Class cc in classList)
            {
                if (cc.classId == msg.classId)
                {
                    cc.readTasks.Clear();
                    break;
                }
            }
            //task
            if (classId2Task.ContainsKey(msg.classId))
            {
                cyvalix.cls.msg.SGetClassTask sTask = classId2Task[msg.classId];
                foreach(cyvalix.cls.msg.Task task in sTask.taskInfo)
                {
                    if (task.taskId == msg.taskId)
                    {
                        task.close = true;
                        break;
                    }
                }
            }
            //refresh
            if (TeacherEvent.onRefreshMainPanel != null)
            {
                TeacherEvent.onRefreshMainPanel();
            }
        }
    }

    /// <summary>
    /// Copies msg.bookIds into new sets so the class and the task record do not share one
    /// collection. It also creates and stores the class's task list when none has been fetched yet.
    /// </summary>
    void OnSCreateTask(cyvalix.cls.msg.SCreateTask msg)
    {
        if (msg.success)
        {
            if (classInfoDic.ContainsKey(msg.classId))
            {
                cyvalix.cls.msg.Class cc = classInfoDic[msg.classId];
                cc.readTasks = new HashSet<int>(msg.bookIds);
                cc.snail = msg.snail;
            }
            foreach (cyvalix.cls.msg.Class cc in classList)
            {
                if (cc.classId == msg.classId)
                {
                    cc.readTasks = new HashSet<int>(msg.bookIds);
                    cc.snail = msg.snail;
                    break;
                }
            }
            //task
            cyvalix.cls.msg.SGetClassTask sTask = null;
            if (classId2Task.ContainsKey(msg.classId))
            {
                sTask = classId2Task[msg.classId];
            }
            else
            {
                sTask = new cyvalix.cls.msg.SGetClassTask();
                classId2Task[msg.classId] = sTask;
            }
            cyvalix.cls.msg.Task task = new cyvalix.cls.msg.Task();
            task.taskId = msg.taskId;
            task.name = msg.name;
            task.desc = msg.desc;
            task.snailCount = msg.snail;
            task.close = false;
            task.bookIds = new HashSet<int>(msg.bookIds);
            sTask.taskInfo.Add(task);
            //Refresh
            if (TeacherEvent.onRefreshMainPanel != null)
            {
                TeacherEvent.onRefreshMainPanel();
            }
        }
    }

    void OnSJoinClass(cyvalix.cls.msg.SJoinClass sJoinClass)
    {
        // Sorting after each Add keeps the list in descending classId order. The dictionary
        // indexer overwrites an existing entry, but the list Add does not check for one.
        AlertBox.Show(cfg.Consts.TIP_JOIN_CLASS);
        classList.Add(sJoinClass.clz);
        classList.Sort(new ComPairClassId());
        classInfoDic[sJoinClass.clz.classId] = sJoinClass.clz;
        if (TeacherEvent.onJoinClass != null)
        {
            TeacherEvent.onJoinClass();
        }
    }

    void OnSCreateClass(cyvalix.cls.msg.SCreateClass msg)
    {
        if (msg.success)
        {
            // The new class carries only id, grade and name from the reply, and the same instance
            // goes into both the list and the dictionary.
            cyvalix.cls.msg.Class clz = new cyvalix.cls.msg.Class();
            clz.classId = msg.classId;
            clz.grade = msg.grade;
            clz.name = msg.name;
            classList.Add(clz);
            classList.Sort(new ComPairClassId());
            classInfoDic[msg.classId] = clz;
            if (TeacherEvent.onCreateClass != null)
            {
                TeacherEvent.onCreateClass(msg.classId);
            }
        }
        else
        {
            AlertBox.Show("创建班级失败");
        }
    }


    public cyvalix.cls.msg.Class GetClass(int classId)
    {
        if (classInfoDic.ContainsKey(classId))
        {
            return classInfoDic[classId];
        }
        else
        {
            return null;
        }
    }

    void OnSAllClass(cyvalix.cls.msg.SAllClass msg)
    {
        // Clear empties the old list object before the field points at a copy of msg.classes, so
        // code still holding the old list sees it empty. The dictionary is rebuilt from the sorted
        // list, and a repeated classId keeps the last entry.
        classList.Clear();
        classList = new List<cyvalix.cls.msg.Class>(msg.classes);
        classList.Sort(new ComPairClassId());
        classInfoDic.Clear();
        foreach (cyvalix.cls.msg.Class clz in classList)
        {
            classInfoDic[clz.classId] = clz;
        }
    }

    void OnSDenyJoinClass(cyvalix.cls.msg.SDenyJoinClass msg)
    {
        if (msg.success)
        {
            cyvalix.cls.msg.Class cc = GetClass(msg.classId);
            if (cc != null)
            {
                cc.appliers.Remove(msg.studentId);
            }
        }
    }

    void OnSKickStudent(cyvalix.cls.msg.SKickStudent msg)
    {
        if (msg.success)
        {
            cyvalix.cls.msg.Class cc = GetClass(msg.classId);
            if (cc != null)
            {
                cc.students.Remove(msg.studentId);
                // When the removed student is the logged-in role, the class is dropped from both
                // caches.
                if (msg.studentId == Singleton<LoginMgr>.Ins.roleId)
                {
                    classList.Remove(cc);
                    classInfoDic.Remove(cc.classId);
                }
            }
        }
    }

    void OnSProveJoinClass(cyvalix.cls.msg.SProveJoinClass msg)
    {
        if (msg.success)
        {
            // Class ids that are not cached are ignored.
            cyvalix.cls.msg.Class cc = GetClass(msg.classId);
            if (cc != null)
            {
                cc.appliers.Remove(msg.studentId);
                cc.students.Add(msg.studentId);
            }
        }
    }

    void OnSNewApplier(cyvalix.cls.msg.SNewApplier msg)
    {
        // The tip shows for every message, but the applier is recorded and onNewApplier is raised
        // only if the class is cached.
        AlertBox.Show(cfg.Consts.TIP_NEW_APPLIER);
        cyvalix.cls.msg.Class cc = GetClass(msg.classId);
        if (cc != null)
        {
            cc.appliers.Add(msg.roleId);
            if (TeacherEvent.onNewApplier != null)
            {
                TeacherEvent.onNewApplier();
            }
        }
    }


    public class ComPairClassId : IComparer<cyvalix.cls.msg.Class>
    {
        public int Compare(cyvalix.cls.msg.Class x, cyvalix.cls.msg.Class y)
        {
            // Returns y minus x, which gives descending classId. Example: Compare(5, 9) returns 4,
            // so 9 is placed before 5.
            return y.classId - x.classId;
        }
    }



    public class TaskComparer : IComparer<cyvalix.cls.msg.Task>
    {
        public int Compare(cyvalix.cls.msg.Task x, cyvalix.cls.msg.Task y)
        {
            // Open tasks sort before closed ones, and within the same state the higher taskId
            // comes first. Example: x closed and y open returns 1, so x goes after y.
            if (x.close == y.close)
            {
                return y.taskId - x.taskId;
            }
            else
            {
                return (x.close) ? (1) : (-1);
            }
        }
    }

    public class StudentComparer : IComparer<cyvalix.cls.msg.Student>
    {
        public int Compare(cyvalix.cls.msg.Student x, cyvalix.cls.msg.Student y)
        {
            // Equal roleIds compare as 0. Otherwise students with join false come before those
            // with join true, and within one group the higher roleId comes first.
            if (x.roleId == y.roleId)
            {
                return 0;
            }
            if (x.join == y.join)
            {
                return (x.roleId - y.roleId > 0) ? (-1) : (1);
            }
            else
            {
                return (x.join) ? (1) : (-1);
            }
        }
    }
}
