/*
 * Teacher home screen: lists the classes held by ClassMgr in a scroll panel, and each cell opens
 * TeacherOneClass or, when the class has no reading tasks, TeacherGetTask. While shown it
 * subscribes to TeacherEvent and server messages to refresh applicant red points and the
 * review-denied banner, and onHide removes those subscriptions. The controls shown depend on
 * LoginMgr's user type: for a teacher still in review it asks the server whether the application
 * was denied. Creating a class is allowed only for TEACHER and ADMIN.
 */
using UnityEngine;
using UnityEngine.UI;
using cyvalix.cls.msg;
using cfg;
using cyvalix.online.msg;
public class TeacherMainPanel : View
{
	public UIScrollPanel classScroll;
	/// <summary>
	/// Captures ClassMgr.Ins when the view is constructed; the cells read classList through it.
	/// </summary>
	public ClassMgr classMgr = ClassMgr.Ins;
	private GameObject btn_class;
	private GameObject txt_noClass;
	private GClassCell m_cell;
	private GameObject btn_createClass;
	private GameObject m_classList;
	private GameObject m_bottomBar;
	private GameObject btn_my;
	private GameObject btn_startReview;
	private GameObject txt_inReview;
	private GameObject txt_stillVistor;
	private GameObject btn_levelGo;
	private GameObject m_denied;

	protected override void onInit()
	{
		classScroll = m_classList.GetComponent<UIScrollPanel>();
		// Other user types get a tip instead of the create form.
		ClickListener.Get(btn_createClass).onClick = delegate(GameObject go)
		{
			if (LoginMgr.Ins.loginUserType == UserType.TEACHER || LoginMgr.Ins.loginUserType == UserType.ADMIN)
			{
				ViewMgr.Ins.ShowView<TeacherCreateClassPanel>();
			}
			else
			{
				AlertBox.Show(Consts.TIP_NOT_TEACHER);
			}
		};

		// Does nothing unless the user is still in review.
		ClickListener.Get(btn_startReview).onClick = delegate(GameObject go)
		{
			if (LoginMgr.Ins.loginUserType == UserType.TEACHER_IN_REVIEW)
			{
				ViewMgr.Ins.ShowView<TeacherUploadImg>();
			}
		};

		ClickListener.Get(btn_levelGo).onClick = delegate(GameObject go)
		{
			ViewMgr.Ins.ShowView<ChuangGuanEntry>();
		};

		ClickListener.Get(btn_my).onClick = delegate(GameObject go)
		{
			ViewMgr.Ins.ShowView<TeacherPersonalCenter>();
		};
		ClickListener.Get(btn_levelGo).onClick = delegate(GameObject go)
		{
			ViewMgr.Ins.ShowView<ChuangGuanEntry>();
		};
	}

	/// <summary>
	/// onShow calls this first, then turns back on only what the current user type needs.
	/// </summary>
	private void hideAll()
	{
		m_denied.SetActive(false);
		m_classList.SetActive(false);
		txt_noClass.SetActive(false);
		m_bottomBar.SetActive(false);
		btn_startReview.SetActive(false);
		txt_noClass.SetActive(false);
		txt_inReview.SetActive(false);
		txt_stillVistor.SetActive(false);
	}

	protected override void onShow(object param = null, string childView = null)
	{

		TeacherEvent.onNewApplier += OnNewApplier;
		TeacherEvent.onBecomeTeacher += OnBecomeTeacher;

		SIsTeacherApplyDeny.handler += OnSIsTeacherApplyDeny;
		SUpdateApplier.handler += OnSUpdateApplier;
		hideAll();
		m_bottomBar.SetActive(true);
		m_classList.SetActive(true);
		// Hides the cell template so only cells made by the scroll panel are visible.
		m_cell.gameObject.SetActive(false);


		// Built once per show from classList; a later change to the list is not picked up until
		// the next show, apart from red points.
		classScroll.Reset(classMgr.classList.Count, FillClassScroll);
		txt_noClass.SetActive(classMgr.classList.Count == 0);

		// m_denied stays hidden from hideAll until a denial reply or message arrives. The case
		// matching 4 shows txt_stillVistor; other user types add nothing.
		switch (LoginMgr.Ins.loginUserType)
		{
			case UserType.TEACHER_IN_REVIEW:
				txt_inReview.SetActive(true);
				btn_startReview.SetActive(true);
				// The answer comes back through OnSIsTeacherApplyDeny, subscribed above.
				CIsTeacherApplyDeny cD = new CIsTeacherApplyDeny();
				Client2Gs.Ins.Send(cD);
				break;
			case UserType.TEACHER:
			case UserType.ADMIN:
				txt_inReview.SetActive(false);
				btn_startReview.SetActive(false);
				break;
			case 4:
				txt_stillVistor.SetActive(true);
				break;
		}
	}

	protected override void onHide(string childView = null)
	{
		TeacherEvent.onNewApplier -= OnNewApplier;
		TeacherEvent.onBecomeTeacher -= OnBecomeTeacher;
		SIsTeacherApplyDeny.handler -= OnSIsTeacherApplyDeny;
		SUpdateApplier.handler -= OnSUpdateApplier;
	}

	/// <summary>
	/// Only a rejection aimed at this user's own role id shows the banner; approvals and other
	/// appliers are ignored here.
	/// </summary>
	private void OnSUpdateApplier(SUpdateApplier msg)
	{
		if (!msg.approve && msg.applierId == LoginMgr.Ins.roleId)
		{
			m_denied.SetActive(true);
		}
	}

	void OnSIsTeacherApplyDeny(SIsTeacherApplyDeny msg)
	{
		if (msg.deny)
		{
			m_denied.SetActive(true);
		}
		else
		{
			m_denied.SetActive(false);
		}
	}

	/// <summary>
	/// Clears the review controls and banner; the class list is not rebuilt.
	/// </summary>
	void OnBecomeTeacher()
	{
		txt_inReview.SetActive(false);
		btn_startReview.SetActive(false);
		m_denied.SetActive(false);
	}
	protected override void onDestroy()
	{
	}

	/// <summary>
	/// Refreshes only each cell's red point through UpdateAllCell, leaving its labels as they are.
	/// </summary>
	void OnNewApplier()
	{
		classScroll.UpdateAllCell(UpdateClassScroll);
	}

	void UpdateClassScroll(GameObject cell,int index)
	{
		GClassCell gCell = cell.GetComponent<GClassCell>();
		Class c = classMgr.classList[index];
		gCell.m_redPoint.SetActive(c.appliers.Count > 0);
	}

	/// <summary>
	/// The school label adds the grade name when GradeCfg has the class's grade, otherwise it shows
	/// the school name alone. A class with no reading tasks shows the get-task button instead of
	/// the snail icon. The click closures capture this cell's class, so each cell opens its own
	/// class id.
	/// </summary>
	void FillClassScroll(GameObject cell, int index)
	{
		GClassCell gCell = cell.GetComponent<GClassCell>();
		Class c = classMgr.classList[index];
		View.SetLabelText(gCell.m_className, c.name);
		GradeCfg g = GradeCfg.Get(c.grade);
		if (g != null)
		{
			View.SetLabelText(gCell.txt_schoolName,LoginMgr.Ins.schoolName + " | " +  g.grade);
		}
		else
		{
			View.SetLabelText(gCell.txt_schoolName, LoginMgr.Ins.schoolName);
		}
		View.SetLabelText(gCell.txt_studentCount, c.students.Count.ToString());
		View.SetLabelText(gCell.txt_classId, c.classId);
		View.SetLabelText(gCell.txt_snailCount, c.snail.ToString());

		gCell.m_redPoint.SetActive(c.appliers.Count > 0);

		if (c.readTasks.Count == 0)
		{
			gCell.btn_get.SetActive(true);
			gCell.m_snail.SetActive(false);
		}
		else
		{
			gCell.btn_get.SetActive(false);
			gCell.m_snail.SetActive(true);
		}

		ClickListener.Get(cell.gameObject).onClick = delegate(GameObject go)
		{
			ViewMgr.Ins.ShowView<TeacherOneClass>(c.classId);
		};

		ClickListener.Get(gCell.btn_get).onClick = delegate(GameObject go)
		{
			ViewMgr.Ins.ShowView<TeacherGetTask>(c.classId);
		};
	}

	/// <summary>
	/// Indices must follow the prefab's GameObjectData order; the class cell template gets a
	/// GClassCell if it lacks one, and the view registers itself with ViewMgr.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		GameObjectData d = gameObject.GetComponent<GameObjectData>();
		btn_class = d.GameObjects[0].gameObject;
		txt_noClass = d.GameObjects[1].gameObject;
		m_cell = AddComponentIfNotExist<GClassCell>(d.GameObjects[2].gameObject);
		btn_createClass = d.GameObjects[3].gameObject;
		m_classList = d.GameObjects[4].gameObject;
		m_bottomBar = d.GameObjects[5].gameObject;
		btn_my = d.GameObjects[6].gameObject;
		btn_startReview = d.GameObjects[7].gameObject;
		txt_inReview = d.GameObjects[8].gameObject;
		txt_stillVistor = d.GameObjects[9].gameObject;
		btn_levelGo = d.GameObjects[10].gameObject;
		m_denied = d.GameObjects[11].gameObject;
		ViewMgr.Ins.addView(this);
	}
}
