/*
 * Shows one class's page for a teacher: header labels filled from the class record kept by
 * ClassMgr, a scrolling list of the class's tasks, and a red dot when the class has appliers.
 * onShow looks up the class from an int id passed as the show parameter, fills the labels, and
 * passes ClassMgr's stored task message to OnSGetClassTask, which copies, sorts and lays out the
 * tasks. The red dot is refreshed through TeacherEvent.onNewApplier only between onShow and
 * onHide, because the handler is added and removed there. onInit wires buttons held in fields that
 * Awake fills from GameObjectData slots.
 */
using UnityEngine;
using System.Collections.Generic;
using cfg;
using DG.Tweening;
using cyvalix.cls.msg;

//班级界面
public class TeacherOneClass:View{
    /// <summary>
    /// Holds the last class shown; onShow replaces it only when a parameter is given, so a later
    /// show without one reuses the same class.
    /// </summary>
    private cyvalix.cls.msg.Class classInfo;
	private UIScrollPanel taskScroll;
    //脚本工具生成的代码
    private GameObject btn_getTask;
    private GameObject btn_mgr;
    private GameObject btn_back;
    private GameObject txt_noTaskHint;
    private GameObject scp_task;
    private GClassTaskCell m_cell;
    private GameObject txt_name;
    private GameObject txt_year;
    private GameObject txt_classId;
    private GameObject txt_studentNumber;
    private GameObject m_redPoint;
    private GameObject txt_task;
    private GameObject txt_mgr;
	private ClassMgr classMgr = Singleton<ClassMgr>.Ins;
    /// <summary>
    /// Sorted list behind the task scroll; FillTaskScroll indexes into it, so it has to be replaced
    /// before taskScroll.Reset is called.
    /// </summary>
    private List<cyvalix.cls.msg.Task> tasks = new List<cyvalix.cls.msg.Task>();
	/// <summary>
	/// btn_getTask and txt_task share one handler, and so do btn_mgr and txt_mgr; the manager
	/// handlers read classInfo when clicked, so they follow whichever class onShow set last.
	/// </summary>
	protected override void onInit(){
		taskScroll = scp_task.GetComponent<UIScrollPanel>();
		ClickListener.Get(btn_getTask).onClick = OnClickGetTask;
        ClickListener.Get(txt_task).onClick = OnClickGetTask;
        ClickListener.Get(btn_back).onClick = (GameObject go) => {
			ViewMgr.Ins.ShowView<TeacherMainPanel>();
		};
		ClickListener.Get(btn_mgr).onClick = (GameObject go) => {
			ViewMgr.Ins.ShowView<TeacherClassMgr>(classInfo.classId);
		};
        ClickListener.Get(txt_mgr).onClick = (GameObject go) =>
        {
            ViewMgr.Ins.ShowView<TeacherClassMgr>(classInfo.classId);
        };
    }
	/// <summary>
	/// param must be a boxed int class id; any other boxed type makes the (int) cast throw
	/// InvalidCastException.
	/// </summary>
	protected override void onShow(object param = null, string childView = null) {
        TeacherEvent.onNewApplier += OnNewApplier;
        if (param != null){
          classInfo = Singleton<ClassMgr>.Ins.GetClass((int)param);
        }
		// Hiding and clearing the scroll first keeps cells from an earlier class out of view while
		// the labels refill; OnSGetClassTask turns it back on.
		scp_task.SetActive(false);
		taskScroll.Clear();
        SetRedPoint();
        SetLabelText(txt_name, classInfo.name);
        SetLabelText(txt_classId, classInfo.classId.ToString());
        SetLabelText(txt_studentNumber, classInfo.students.Count.ToString());
        GradeCfg gradeCfg = GradeCfg.Get(classInfo.grade);
        // Gives the bare school name when GradeCfg has no entry for the grade, otherwise
        // schoolName + "|" + the configured grade text.
        SetLabelText(txt_year, Singleton<LoginMgr>.Ins.schoolName + (gradeCfg != null ? "|" + gradeCfg.grade : string.Empty));
        // This first hint comes from readTasks; OnSGetClassTask below sets it again from the size
        // of the task list.
        txt_noTaskHint.SetActive(classInfo.readTasks.Count == 0);
		this.OnSGetClassTask(classMgr.GetClassTask(classInfo.classId));
	}
	protected override void onHide(string childView = null) {
        TeacherEvent.onNewApplier -= OnNewApplier;
    }
	protected override void onDestroy(){
    }

    private void OnNewApplier()
    {
        SetRedPoint();
    }

    private void SetRedPoint()
    {
        m_redPoint.SetActive(classInfo.appliers.Count > 0);
    }

    /// <summary>
    /// new List copies msg.taskInfo, so sorting with ClassMgr.TaskComparer does not reorder the
    /// message's own list; Reset then asks FillTaskScroll to fill each cell by index.
    /// </summary>
    private void OnSGetClassTask(cyvalix.cls.msg.SGetClassTask msg)
    {
        tasks.Clear();
        tasks = new List<cyvalix.cls.msg.Task>(msg.taskInfo);
        tasks.Sort(new ClassMgr.TaskComparer());
        scp_task.SetActive(true);
        taskScroll.Clear();
        taskScroll.Reset(tasks.Count, FillTaskScroll);
        txt_noTaskHint.SetActive(tasks.Count == 0);
    }

    /// <summary>
    /// Stops at the first task whose close flag is false; an empty list returns false.
    /// </summary>
    private bool HasRemainTask()
    {
        bool found = false;
        foreach (var t in tasks)
        {
            if (!t.close)
            {
                found = true;
                break;
            }
        }
        return found;
    }

    /// <summary>
    /// With no open task it opens TeacherGetTask for this class; otherwise it looks at the first
    /// task in sorted order, and a snailCount of 0 or more shows the unfinished-task tip.
    /// </summary>
    private void OnClickGetTask(GameObject go)
    {
        if (!HasRemainTask())
        {
            ViewMgr.Ins.ShowView<TeacherGetTask>(classInfo.classId);
        }else
        {
            if (tasks[0].snailCount >= 0)
            {
                AlertBox.Show(Consts.TIP_HAS_NON_FINISH_TASK);
                return;
            }
           
        }
    }

    /// <summary>
    /// Cells are reused, so every visible part is set again for each index: a closed task shows
    /// txt_finish and hides the snail icon and remaining count. Assigning onClick replaces the
    /// reused cell's old handler; the new one captures this task's id.
    /// </summary>
    private void FillTaskScroll(GameObject cell, int index)
    {
        var vo = tasks[index];
        GClassTaskCell item = cell.GetComponent<GClassTaskCell>();
        SetLabelText(item.txt_taskName, vo.name);
        SetLabelText(item.txt_desc, vo.desc);
        SetLabelText(item.txt_taskRemain, vo.snailCount);
        if (vo.close)
        {
            item.txt_finish.SetActive(true);
            item.txt_taskRemain.SetActive(false);
        }
        else
        {
            item.txt_finish.SetActive(false);
            item.txt_taskRemain.SetActive(true);
            SetLabelText(item.txt_taskRemain, vo.snailCount);
        }
        item.txt_finish.SetActive(vo.close);
        item.m_snail.SetActive(!vo.close);
        item.txt_taskRemain.SetActive(!vo.close);
        SetLabelText(item.txt_taskRemain, vo.snailCount.ToString());
        ClickListener.Get(item.btn_detail).onClick = (GameObject go) =>
        {
            TaskDetailPanel.ShowArg arg = new TaskDetailPanel.ShowArg();
            arg.classId = classInfo.classId;
            arg.taskId = vo.taskId;
            ViewMgr.Ins.ShowView<TaskDetailPanel>(arg);
        };
    }

    /// <summary>
    /// The GameObjects slots 0–12 must match the order used here. GClassTaskCell is added to slot 5
    /// if it is missing, and the view then registers with ViewMgr.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData godata = gameObject.GetComponent<GameObjectData>();
        btn_getTask = godata.GameObjects[0].gameObject;
        btn_mgr = godata.GameObjects[1].gameObject;
        btn_back = godata.GameObjects[2].gameObject;
        txt_noTaskHint = godata.GameObjects[3].gameObject;
        scp_task = godata.GameObjects[4].gameObject;
        m_cell = View.AddComponentIfNotExist<GClassTaskCell>(godata.GameObjects[5].gameObject);
        txt_name = godata.GameObjects[6].gameObject;
        txt_year = godata.GameObjects[7].gameObject;
        txt_classId = godata.GameObjects[8].gameObject;
        txt_studentNumber = godata.GameObjects[9].gameObject;
        m_redPoint = godata.GameObjects[10].gameObject;
        txt_task = godata.GameObjects[11].gameObject;
        txt_mgr = godata.GameObjects[12].gameObject;
        ViewMgr.Ins.addView(this);
    }

}
