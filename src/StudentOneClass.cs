/*
 * Shows one class's details and its reading tasks; it is opened from the class list with a class
 * id and returns there through the back button. onShow looks up the class in ClassMgr and fills
 * the header labels. It then takes the task reply from ClassMgr.GetClassTask at once and hands it
 * to OnSGetClassTask, which sorts the tasks with ClassMgr.TaskComparer and resets the scroll.
 * FillTaskScroll then draws each row on demand.
 */
using cfg;
using System;
using System.Collections.Generic;
using UnityEngine;
using cyvalix.cls.msg;

public class StudentOneClass : View
{
    Class classInfo;

    ClassMgr classMgr = ClassMgr.Ins;

    private GameObject btn_back;
    private GameObject scp_task;
    private GClassTaskCell m_cell;
    private GameObject txt_name,
        txt_year,
        txt_noTaskHint,
        txt_classId,
        txt_studentNumber; 

    UIScrollPanel taskScroll;
    List<Task> tasks = new List<Task>();

    ClassMgr.TaskComparer taskComparer = new ClassMgr.TaskComparer();

    protected override void onInit()
    {
        taskScroll = scp_task.GetComponent<UIScrollPanel>();

        ClickListener.Get(btn_back).onClick = (go) =>
        {
            ViewMgr.Ins.ShowView<StudentClass>();
        };
    }

    protected override void onShow(System.Object param = null, string childView = null)
    {
        // A null parameter keeps the class shown last time, so the first show needs a class id or
        // classInfo stays unset.
        if (param != null)
        {
        	classInfo = ClassMgr.Ins.GetClass((int)param);
        }

        View.SetLabelText(txt_name, classInfo.name);
        View.SetLabelText(txt_classId, classInfo.classId.ToString());
        View.SetLabelText(txt_studentNumber, classInfo.students.Count.ToString());
        GradeCfg gradeCfg = GradeCfg.Get(classInfo.grade);
        // With no GradeCfg entry for the class's grade, the line shows only the school name;
        // otherwise " | " and the grade follow it.
        View.SetLabelText(txt_year, classInfo.schoolName + (gradeCfg != null ? " | " + gradeCfg.grade : string.Empty));
        scp_task.SetActive(false);
        m_cell.gameObject.SetActive(false);
        // The no-task hint starts from classInfo.readTasks; OnSGetClassTask then sets it from the
        // list itself, which comes from GetClassTask.
        txt_noTaskHint.SetActive(classInfo.readTasks.Count == 0);

		OnSGetClassTask(classMgr.GetClassTask(classInfo.classId));
    }

    protected override void onHide(string childView = null)
    {

    }

    protected override void onDestroy()
    {

    }

    void OnSGetClassTask(cyvalix.cls.msg.SGetClassTask msg)
    {
        tasks.Clear();
        // The sorted list is a new copy, so sorting does not reorder the message's own task list.
        tasks = new List<Task>(msg.taskInfo);
        tasks.Sort(taskComparer);
        scp_task.SetActive(true);
        taskScroll.Clear();
        // With no tasks, the scroll is only cleared and the hint shows.
        if (tasks.Count != 0) {
            taskScroll.Reset(tasks.Count, FillTaskScroll);
        }
        txt_noTaskHint.SetActive(tasks.Count == 0);
    }

    void FillTaskScroll(GameObject cell, int index)
    {
        Task task = tasks[index];
        GClassTaskCell comp = cell.GetComponent<GClassTaskCell>();
        View.SetLabelText(comp.txt_taskName, task.name);
        View.SetLabelText(comp.txt_desc, task.desc);
        View.SetLabelText(comp.txt_taskRemain, task.snailCount);
        if (task.close)
        {
            comp.txt_finish.SetActive(true);
            comp.txt_taskRemain.SetActive(false);
        }
        else
        {
            comp.txt_finish.SetActive(false);
            comp.txt_taskRemain.SetActive(true);
            View.SetLabelText(comp.txt_taskRemain, task.snailCount);
        }

        // These lines set the final state: a closed task shows the finish label and hides the
        // snail icon and remaining count, while an open one shows the count as text.
        comp.txt_finish.SetActive(task.close);
        comp.m_snail.SetActive(!task.close);
        comp.txt_taskRemain.SetActive(!task.close);
        View.SetLabelText(comp.txt_taskRemain, task.snailCount.ToString());

        // The handler captures this row's task, so each detail button opens the panel for its own
        // class and task id.
        ClickListener.Get(comp.btn_detail).onClick = delegate(GameObject go)
        {
            TaskDetailPanel.ShowArg arg = new TaskDetailPanel.ShowArg();
            arg.classId = classInfo.classId;
            arg.taskId = task.taskId;

            ViewMgr.Ins.ShowView<TaskDetailPanel>(arg);
        };
    }

    protected override void Awake()
    {
        base.Awake();
        GameObjectData data = gameObject.GetComponent<GameObjectData>();
        // Entries are read by position, so the GameObjectData order must match these indexes.
        btn_back = data.GameObjects[0].gameObject;
        scp_task = data.GameObjects[1].gameObject;
        m_cell = View.AddComponentIfNotExist<GClassTaskCell>(data.GameObjects[2].gameObject);
        txt_name = data.GameObjects[3].gameObject;
        txt_year = data.GameObjects[4].gameObject;
        txt_noTaskHint = data.GameObjects[5].gameObject;
        txt_classId = data.GameObjects[6].gameObject;
        txt_studentNumber = data.GameObjects[7].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
