/*
 * Creates a new class: the teacher types a class name, picks a grade on a second sub-panel listing
 * every GradeCfg entry, and sends a CCreateClass request. The new class id comes back through
 * TeacherEvent.onCreateClass and is shown in a success box, whose confirm button opens
 * TeacherOneClass for that id. Awake binds the widgets by fixed index, onInit wires the buttons
 * once, and onShow clears the inputs and subscribes to the event, which onHide removes again.
 * ActivePanel switches between the main form and the grade list.
 */
using UnityEngine;
using UnityEngine.UI;
using cfg;
using cyvalix.cls.msg;

public class TeacherCreateClassPanel : View
{
	/// <summary>
	/// Read from the name input each time create is clicked; an empty value stops the request
	/// before it is sent.
	/// </summary>
	private string createClassName = string.Empty;
	/// <summary>
	/// Stays at 0 until a grade cell is clicked; onShow clears it with the label.
	/// </summary>
	private int grade;
	/// <summary>
	/// Set only by OnSCreateClass from the server's reply and reset to 0 by onShow; the confirm
	/// button passes it to TeacherOneClass.
	/// </summary>
	private int classId;
	private GameObject btn_seStartTime;
	private GameObject txt_enterTime;
	private GameObject btn_create;
	private GameObject inp_className;
	private GameObject m_main;
	private GameObject btn_return;
	private GameObject m_startTime;
	private GameObject scp_enterYear;
	private EnterYearGroup m_cell;
	private GameObject btn_returnGrade;
	private GameObject m_succ;
	private GameObject btn_confirm;
	private GameObject txt_classId1;
	private GameObject txt_classId2;

	protected override void onInit()
	{
		// The grade list is rebuilt every time it is opened, so it follows the current GradeCfg
		// table.
		ClickListener.Get(btn_seStartTime).onClick = delegate(GameObject go)
		{
			ActivePanel(m_startTime);
			ShowEnterYear();
		};

		ClickListener.Get(btn_returnGrade).onClick = delegate(GameObject go)
		{
			ActivePanel(m_main);
		};

		ClickListener.Get(btn_confirm).onClick = delegate(GameObject go)
		{
			m_succ.SetActive(false);
			ViewMgr.Ins.ShowView<TeacherOneClass>(classId);
		};

		// Checks run in order, name first and then grade, and each failure shows its own tip and
		// returns. The grade check passes only when GradeCfg.Get finds an entry for the stored
		// grade.
		ClickListener.Get(btn_create).onClick = delegate(GameObject go)
		{
			createClassName = GetInputText(inp_className);
			if (createClassName.Length <= 0)
			{
				AlertBox.Show(Consts.TIP_CLASS_NAME_IS_EMPTY);
				return;
			}
			GradeCfg gradeCfg = GradeCfg.Get(grade);
			if (gradeCfg == null)
			{
				AlertBox.Show(Consts.TIP_GRADE_IS_EMPTY);
				return;
			}
			CCreateClass cC = new CCreateClass();
			cC.name = createClassName;
			cC.grade = grade;
			// SCreateClass is given as the expected reply type; this panel learns the new id only
			// through TeacherEvent.onCreateClass, subscribed in onShow.
			Client2Gs.Ins.Send(cC, typeof(SCreateClass));
		};
		ClickListener.Get(btn_return).onClick = delegate(GameObject go)
		{
			Hide();
		};
	}
	protected override void onShow(object param = null, string childView = null)
	{
		// Paired with the removal in onHide, so the panel reacts only while it is shown and holds
		// a single subscription per show.
		TeacherEvent.onCreateClass += OnSCreateClass;
		View.SetInputText(inp_className, string.Empty);
		classId = 0;
		m_succ.SetActive(false);
		View.SetLabelText(txt_enterTime, string.Empty);
		grade = 0;
		ActivePanel(m_main);

	}

	protected override void onHide(string childView = null)
	{
		TeacherEvent.onCreateClass -= OnSCreateClass;
	}

	/// <summary>
	/// Both id labels get the same text, and m_succ stays visible until confirm is clicked or the
	/// panel is shown again.
	/// </summary>
	private void OnSCreateClass(int classId)
	{
		this.classId = classId;
		m_succ.SetActive(true);
		View.SetLabelText(txt_classId1, classId.ToString());
		View.SetLabelText(txt_classId2, classId.ToString());
	}

	protected override void onDestroy()
	{
	}


	/// <summary>
	/// The cell count comes from GradeCfg.GetAllList, and FillEnterYear fills each cell.
	/// </summary>
	private void ShowEnterYear()
	{
		UIScrollPanel scp = scp_enterYear.GetComponent<UIScrollPanel>();
		scp.Reset(GradeCfg.GetAllList().Count, FillEnterYear);
	}

	/// <summary>
	/// Cell index maps to grade id index + 1, so the third cell (index 2) shows and stores grade 3.
	/// The click handler is assigned with "=", so filling a cell again replaces its earlier
	/// handler, and the closure keeps that cell's own index and gradeCfg.
	/// </summary>
	void FillEnterYear(GameObject cell, int index)
	{
		EnterYearGroup enterYear = cell.GetComponent<EnterYearGroup>();
		GradeCfg gradeCfg = GradeCfg.Get(index + 1);
		View.SetLabelText(enterYear.txt_enterYear, gradeCfg.grade);
		ClickListener.Get(enterYear.gameObject).onClick = delegate(GameObject go)
		{
			grade = index + 1;
			View.SetLabelText(txt_enterTime, gradeCfg.grade);
			ActivePanel(m_main);
		};
	}



	#region Updata
	/// <summary>
	/// Hides both sub-panels before showing go, so exactly one of them is visible when go is m_main
	/// or m_startTime.
	/// </summary>
	private void ActivePanel(GameObject go)
	{
		m_main.SetActive(false);
		m_startTime.SetActive(false);
		go.SetActive(true);
	}

	/// <summary>
	/// Each index must match the object order stored in the prefab's GameObjectData; a shifted
	/// entry binds the wrong widget. The grade cell template gets an EnterYearGroup if it lacks
	/// one.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		GameObjectData d = gameObject.GetComponent<GameObjectData>();
		btn_seStartTime = d.GameObjects[0].gameObject;
		txt_enterTime = d.GameObjects[1].gameObject;
		btn_create = d.GameObjects[2].gameObject;
		inp_className = d.GameObjects[3].gameObject;
		m_main = d.GameObjects[4].gameObject;
		btn_return = d.GameObjects[5].gameObject;
		m_startTime = d.GameObjects[6].gameObject;
		scp_enterYear = d.GameObjects[7].gameObject;
		m_cell = AddComponentIfNotExist<EnterYearGroup>(d.GameObjects[8].gameObject);
		btn_returnGrade = d.GameObjects[9].gameObject;
		m_succ = d.GameObjects[10].gameObject;
		btn_confirm = d.GameObjects[11].gameObject;
		txt_classId1 = d.GameObjects[12].gameObject;
		txt_classId2 = d.GameObjects[13].gameObject;

		ViewMgr.Ins.addView(this);
	}
	#endregion
}
