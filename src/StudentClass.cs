/*
 * Drives the student's class screen: a scrolling list of joined classes followed by recommended
 * ones, plus a search panel that looks up a class by numeric id and sends join applications. Awake
 * binds widgets by position and onInit wires the buttons. Each onShow subscribes to the search,
 * apply, join and recommendation events, clears the lists and asks ClassMgr for recommendations;
 * onHide removes the same subscriptions. UpdateList rebuilds the list whenever recommendations
 * arrive or a join event fires, and FillClass renders each row from allList on demand.
 */
using cfg;
using System;
using System.Collections.Generic;
using UnityEngine;
using cyvalix.cls.msg;

public class StudentClass : View
{
    ClassMgr classMgr = ClassMgr.Ins;

    UIScrollPanel myClassScroll;

    private GameObject m_classPanel,
        txt_noFind,
        scp_myJoinedClass;
    private GStudentClass m_cell;
    private GameObject inp_searchClass,
    btn_search,
    btn_cancel,
    m_findedClass,
    btn_class,
    btn_my,
    btn_levelGo,
    btn_startSearch,
    btn_apply,
    txt_schoolName,
    txt_wait,
    txt_studentCount,
    txt_classId,
    m_hasResult,
    m_noResult,
    txt_className;//最后一栏文字

    /// <summary>
    /// SetUpAllList rebuilds joinedList and allList from ClassMgr.Ins.classList; recommandList
    /// holds the last recommendation reply.
    /// </summary>
    List<cyvalix.cls.msg.Class> joinedList = new List<cyvalix.cls.msg.Class>();
    List<cyvalix.cls.msg.Class> recommandList = new List<cyvalix.cls.msg.Class>();
    List<cyvalix.cls.msg.Class> allList = new List<cyvalix.cls.msg.Class>();

    protected override void onInit()
    {
        myClassScroll = scp_myJoinedClass.GetComponent<UIScrollPanel>();
        myClassScroll.Clear();


        ClickListener.Get(btn_levelGo).onClick = (go) =>
        {
            ViewMgr.Ins.ShowView<ChuangGuanEntry>(null, true);
        };

        ClickListener.Get(btn_my).onClick = (go) =>
        {
            ViewMgr.Ins.ShowView<StudentPersonalCenter>(null, true);
        };

        // Input that is not a whole number sends nothing and leaves the result views as they were.
        ClickListener.Get(btn_search).onClick = (go) =>
        {
            string content = View.GetInputText(inp_searchClass);
            int classId = 0;
            if (content != null && int.TryParse(content, out classId))
            {
                CSearchClass searchClass = new CSearchClass();
                searchClass.classId = classId;
                // The expected reply type SSearchClass is passed with the request; the reply
                // reaches OnSSearchClass through the handler added in onShow.
                Client2Gs.Ins.Send(searchClass, typeof(SSearchClass));
            }
        };

        ClickListener.Get(btn_cancel).onClick = (go) =>
        {
            m_findedClass.SetActive(false);
            m_classPanel.SetActive(true);
        };

        // Opening the search panel clears the input and hides both result views until a reply
        // arrives.
        ClickListener.Get(btn_startSearch).onClick = (go) =>
        {
            View.SetInputText(inp_searchClass, string.Empty);
            m_classPanel.SetActive(false);
            m_findedClass.SetActive(true);
            m_hasResult.SetActive(false);
            m_noResult.SetActive(false);
        };

        ClickListener.Get(btn_apply).onClick = (go) =>
        {
            // The class id is the value OnSSearchClass attached to this button, so it refers to
            // the class last found by a search.
            var classId = UIContext.Get<int>(go);

            var apply = new CApplyClass();
            apply.classId = classId;
            Client2Gs.Ins.Send(apply);
        };
    }

    /**
	 * 搜索班级返回
	 * @param	msg
	 */
	void OnSSearchClass(SSearchClass msg)
	{
		if (msg.find) {
			m_hasResult.SetActive(true);
			m_noResult.SetActive(false);
			View.SetLabelText(txt_schoolName, msg.schoolName);
			View.SetLabelText(txt_classId, msg.classId.ToString());
			View.SetLabelText(txt_className, msg.className);
			View.SetLabelText(txt_studentCount, msg.num.ToString());
			// A class the student has already applied to shows the waiting text instead of the
			// apply button.
			btn_apply.SetActive(!msg.applied);
			txt_wait.SetActive(msg.applied);
			UIContext.Attach(btn_apply, msg.classId);
		}else {
			m_hasResult.SetActive(false);
			m_noResult.SetActive(true);
		}
	}

	protected override void onShow(System.Object param = null, string childView = null)
	{
		View.SetInputText(inp_searchClass, string.Empty);
		m_findedClass.SetActive(false);
		m_classPanel.SetActive(true);
        scp_myJoinedClass.SetActive(true);


		// These subscriptions pair with the removals in onHide, so a hidden view does not react to
		// replies.
		SSearchClass.handler += OnSSearchClass;
		SApplyClass.handler += OnSApplyClass;
		TeacherEvent.onJoinClass += OnJoinClass;
		TeacherEvent.onGetRecommandClass += OnGetRecommandClass;

        myClassScroll.Clear();
        allList.Clear();
        joinedList.Clear();
        recommandList.Clear();
        // The list stays empty until the recommendation reply triggers OnGetRecommandClass and
        // UpdateList.
        ClassMgr.Ins.GetRecommandClass();
	}

    void UpdateList()
    {
        SetUpAllList();

        myClassScroll.Clear();

        // Reset sizes the scroll to allList and fills rows lazily through FillClass.
        myClassScroll.Reset(allList.Count, FillClass);

        myClassScroll.MoveTo(0);
    }

    void SetUpAllList()
    {
        // joinedList is a separate copy of the same classes without the placeholder, so section
        // positions and joined checks see only real classes.
        allList = new List<cyvalix.cls.msg.Class>(ClassMgr.Ins.classList);
        joinedList = new List<Class>(ClassMgr.Ins.classList);

        // With no joined class, a placeholder with classId -1 takes the first row, and FillClass
        // renders it as the empty-section tip. For example, 0 joined and 3 recommended give 4
        // rows, while 2 joined and 3 recommended give 5 rows, with the recommended ones at indexes
        // 2 to 4.
        if (allList.Count == 0)
        {
            Class emptyClass = new Class();
            emptyClass.classId = -1;
            allList.Add(emptyClass);
        }

        foreach (Class recommandClz in recommandList)
        {
            allList.Add(recommandClz);
        }
    }

    bool IsJoin(Class clz)
    {
        foreach (Class joinedClz in joinedList)
        {
            if (joinedClz.classId == clz.classId)
            {
                return true;
            }
        }
        return false;
    }

    bool IsRecomand(Class clz)
    {
        foreach (Class recommandClz in recommandList)
        {
            if (recommandClz.classId == clz.classId)
            {
                return true;
            }
        }
        return false;
    }

    protected override void onHide(string childView = null)
    {
		SSearchClass.handler -= OnSSearchClass;
		SApplyClass.handler -= OnSApplyClass;
		TeacherEvent.onJoinClass -= OnJoinClass;
		TeacherEvent.onGetRecommandClass -= OnGetRecommandClass;
    }

	/**
	 * 班级推荐返回
	 * @param	msg
	 */
	void OnGetRecommandClass(SGetRecomandClass msg)
	{
        // A null message keeps the previous recommendations and still rebuilds the list from the
        // current joined classes.
        if (msg != null)
        {
            recommandList.Clear();
            foreach (Class clz in msg.classSet)
            {
                recommandList.Add(clz);
            }
        }

        UpdateList();
	}

	void OnJoinClass()
	{
        UpdateList();
	}

	void OnSApplyClass(SApplyClass msg)
	{
		// Updates the search panel's apply button and waiting text, not the list rows, whose own
		// buttons also send applications.
		if (msg.success) {
			AlertBox.Show(Consts.TIP_SEND_APPLY_CLASS_SUCCESS);
			btn_apply.SetActive(false);
			txt_wait.SetActive(true);
		}else {
			AlertBox.Show(Consts.TIP_SEND_APPLY_CLASS_FAIL);
			btn_apply.SetActive(true);
			txt_wait.SetActive(false);
		}
	}

    protected override void onDestroy()
    {

    }

    void FillClass(GameObject cell, int index)
    {
        Class clz = allList[index];
        GStudentClass comp = cell.GetComponent<GStudentClass>();

        // The placeholder row shows the joined-class heading and the no-class tip and hides every
        // class widget; clearing onClick stops a reused cell from keeping an earlier row's
        // handler.
        if (clz.classId < 0)
        {
            View.SetLabelText(comp.txt_head, "我加入的班级");
            comp.m_head.SetActive(true);
            comp.m_noClassTip.SetActive(true);

            foreach (GameObject obj in comp.m_classList)
            {
                obj.SetActive(false);
            }

            ClickListener.Get(cell).onClick = null;
        }
        else
        {
            int headIndex = 0;
            bool isJoin = IsJoin(clz);
            bool isRecommand = IsRecomand(clz);

            GameObject objView = null;
            // The recommended check comes first, so a class present in both lists is drawn as a
            // recommended row with no click-through.
            if (!isRecommand)
            {
                // A headIndex of 0 marks the first row of its section, the only row whose heading
                // is shown.
                headIndex = joinedList.IndexOf(clz);

                if (headIndex == 0)
                {
                    View.SetLabelText(comp.txt_head, "我加入的班级");
                }

                ClickListener.Get(cell).onClick = delegate(GameObject obj)
                {
                    // Opens the class page with the class id, which StudentOneClass reads as its
                    // show parameter.
                    ViewMgr.Ins.ShowView<StudentOneClass>(clz.classId);
                };
            }
            else
            {
                headIndex = recommandList.IndexOf(clz);
                if (headIndex == 0)
                {
                    View.SetLabelText(comp.txt_head, "推荐班级");
                }

                ClickListener.Get(cell).onClick = null;
            }

            comp.m_noClassTip.SetActive(false);
            comp.m_head.SetActive(headIndex == 0);
            objView = comp.m_classList[0];
            objView.SetActive(true);

            GStudentCllassDetailCell objComp = objView.GetComponent<GStudentCllassDetailCell>();
            View.SetLabelText(objComp.txt_classId, clz.classId.ToString());
            View.SetLabelText(objComp.txt_schoolName, clz.schoolName);
            View.SetLabelText(objComp.txt_snailCount, clz.snail.ToString());
            View.SetLabelText(objComp.txt_studentCount, clz.students.Count.ToString());
            View.SetLabelText(objComp.m_className, clz.name);
            // The snail count shows only for rows inside the joined section; with the placeholder,
            // joinedList is empty, so no row shows it.
            objComp.m_snail.SetActive(index < joinedList.Count);
            objComp.btn_apply.SetActive(!isJoin);
            objComp.txt_wait.SetActive(false);

            if (!isJoin)
            {
                // Each apply button sends CApplyClass with the class id of its own row, captured
                // in the closure.
                ClickListener.Get(objComp.btn_apply).onClick = delegate(GameObject obj)
                {
                    CApplyClass msg = new CApplyClass();
                    msg.classId = clz.classId;
                    Client2Gs.Ins.Send(msg);
                };      
            }
        }
    }

    protected override void Awake()
    {
        base.Awake();
        // GameObjectData entries are read by fixed position, so their order must match the indexes
        // below.
        GameObjectData data = gameObject.GetComponent<GameObjectData>();
        m_classPanel = data.GameObjects[0].gameObject;
        txt_noFind = data.GameObjects[1].gameObject;
        scp_myJoinedClass = data.GameObjects[2].gameObject;
        m_cell = View.AddComponentIfNotExist<GStudentClass>(data.GameObjects[3].gameObject);
        inp_searchClass = data.GameObjects[4].gameObject;
        btn_search = data.GameObjects[5].gameObject;
        btn_cancel = data.GameObjects[6].gameObject;
        m_findedClass = data.GameObjects[7].gameObject;
        btn_class = data.GameObjects[8].gameObject;
        btn_my = data.GameObjects[9].gameObject;
        btn_levelGo = data.GameObjects[10].gameObject;
        btn_startSearch = data.GameObjects[11].gameObject;
        btn_apply = data.GameObjects[12].gameObject;
        txt_schoolName = data.GameObjects[13].gameObject;
        txt_wait = data.GameObjects[14].gameObject;
        txt_studentCount = data.GameObjects[15].gameObject;
        txt_classId = data.GameObjects[16].gameObject;
        m_hasResult = data.GameObjects[17].gameObject;
        m_noResult = data.GameObjects[18].gameObject;
        txt_className = data.GameObjects[19].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
