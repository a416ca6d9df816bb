/*
 * Runs a profile-completion screen made of a main panel and several sub-panels (name, sex, region,
 * school, grade), and ActivePanel shows one of them at a time. Awake binds every widget by
 * position from GameObjectData. onInit wires the click handlers once and builds a letter-indexed
 * region list. onShow either clears the form for visitors or fills it read-only from LoginMgr.
 * Each pick is stored in the private fields name, sex, regionId, schoolName or grade, and
 * returning to the main panel copies those fields into its labels. The finish button validates the
 * fields and sends CCompleteInfo, and OnSCompleteInfo shows a student or teacher tip based on the
 * reply.
 */
using System;
using cfg;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using cyvalix.online.msg;
using System.Collections.Generic;

public class InfoPanel : View {
	private UIScrollPanel regionScoll;

	/// <summary>
	/// GradeCfg id picked in the grade list. ClearInfo resets it to 0, and submission checks it
	/// with GradeCfg.Get only when registering a student.
	/// </summary>
	private int grade;

	private GameObject btn_setName;
	private GameObject btn_setSex;
	private GameObject btn_region;
	private GameObject btn_setSchool;
	private GameObject btn_finishAddInfo;
	private GameObject btn_toChooseIdentify;
	private GameObject m_name;
	private GameObject btn_;
	private GameObject m_sex;
	private GameObject m_region;
	private RegionGroup m_cell;
	private GameObject m_school;
	private GameObject m_startTime;
	private GameObject m_class;
	private GameObject m_studentNeedSee;
	private GameObject btn_seStartTime;
	private GameObject btn_return;
	private GameObject btn_finishName;
	private GameObject btn_boy;
	private GameObject btn_girl;
	private GameObject scp_region;
	private GameObject scp_school;
	private GameObject scp_enterYear;
	private GameObject btn_enterClassName;
	private GameObject inp_name;
	private GameObject m_main;
	private GameObject inp_className;
	private GameObject txt_name;
	private GameObject txt_sex;
	private GameObject txt_region;
	private GameObject txt_school;
	private GameObject txt_enterTime;
	private GameObject m_teacherImg;
	private GameObject m_studentImg;
	private GameObject m_regionList;
	private GameObject btn_a;
	private GameObject btn_b;
	private GameObject btn_c;
	private GameObject btn_d;
	private GameObject btn_e;
	private GameObject btn_f;
	private GameObject btn_g;
	private GameObject btn_h;
	private GameObject btn_i;
	private GameObject btn_j;
	private GameObject btn_k;
	private GameObject btn_l;
	private GameObject btn_m;
	private GameObject btn_n;
	private GameObject btn_o;
	private GameObject btn_p;
	private GameObject btn_q;
	private GameObject btn_r;
	private GameObject btn_s;
	private GameObject btn_t;
	private GameObject btn_u;
	private GameObject btn_v;
	private GameObject btn_w;
	private GameObject btn_x;
	private GameObject btn_y;
	private GameObject btn_z;
	private GameObject m_other;
	private GameObject inp_otherSchool;
	private GameObject btn_closeOtherSchool;
	private GameObject btn_confirmOtherSchool;
	private GameObject m_studentTip;
	private GameObject btn_quitStudent;
	private GameObject txt_registerLeafNumber;
	private GameObject m_teacherTip;
	private GameObject btn_startReview;
	private SchoolGroup m_cell_0;
	private EnterYearGroup m_cell_1;
	private GameObject btn_quitTeacher;
	/// <summary>
	/// Maps a lowercase initial to the ids of regions with that initial, in config order. It is
	/// filled once in onInit.
	/// </summary>
	private Dictionary<char, List<int>> shortCut2Cities = new Dictionary<char, List<int>>();
	/// <summary>
	/// Maps each letter a to z to the row index of its header in cityNameList, so a letter button
	/// can scroll straight to that group.
	/// </summary>
	private Dictionary<char, int> shortCut2Index = new Dictionary<char, int>();
	/// <summary>
	/// Flattened rows for the region scroll list: one header row per letter (id -1, uppercase
	/// letter as its name), followed by that letter's regions.
	/// </summary>
	private List<CityName> cityNameList = new List<CityName>();
	private string name = string.Empty;
	private string sex = string.Empty;
	/// <summary>
	/// -1 is the unset value that ClearInfo restores. The school picker and submission only go
	/// ahead when RegionCfg.Get finds a region for this id.
	/// </summary>
	private int regionId = -1;
	private string schoolName = string.Empty;
	/// <summary>
	/// Rows of the school scroll list, rebuilt by ShowSetSchool for the current region and read by
	/// FillSchool by index.
	/// </summary>
	private List<SchoolCfg> schoolList = new List<SchoolCfg>();
	/// <summary>
	/// Grade rows in ascending id order, rebuilt by ShowAllGrade and read by FillGrade by index.
	/// </summary>
	private List<GradeCfg> gradeList = new List<GradeCfg>();
	private GradeCfgComparor comparor = new GradeCfgComparor();

	/// <summary>
	/// One row of the region list. id is -1 for a letter header row and a RegionCfg id for a
	/// selectable region.
	/// </summary>
	private class CityName {
		public int id;
		
		public string name;
	}
	
	/// <summary>
	/// Orders grades by ascending id using the difference of the two ids, so the grade list follows
	/// config id order.
	/// </summary>
	private class GradeCfgComparor:IComparer<GradeCfg>
	{
		public int Compare(GradeCfg x, GradeCfg y)
		{
			return x.id - y.id;
		}
	}

	/// <summary>
	/// Uses the fields bound in Awake to attach each handler and to build the region rows that
	/// ShowSetRegion later displays.
	/// </summary>
	protected override void onInit() {
		regionScoll = scp_region.GetComponent<UIScrollPanel>();
		regionScoll.Clear();
		btn_.SetActive(false);
		ClickListener.Get(btn_startReview).onClick = delegate (GameObject go) {
			ViewMgr.Ins.ShowView<TeacherUploadImg>(null, true);
		};
		ClickListener.Get(btn_quitTeacher).onClick = delegate(GameObject go) {
			ViewMgr.Ins.ShowView<TeacherMainPanel>(null, true);
		};
		ClickListener.Get(btn_quitStudent).onClick = delegate(GameObject go) {
			ViewMgr.Ins.ShowView<ChuangGuanEntry>(null, true);
		};
		// Visitors go back to the identity choice on the login view, while an already registered
		// user just closes this panel.
		ClickListener.Get(btn_toChooseIdentify).onClick = delegate(GameObject go) {
			if (Singleton<LoginMgr>.Ins.loginUserType == UserType.VISTOR)
			{
				ViewMgr.Ins.ShowView<LoginPanel>("chooseIdentify", true);
			}
			else
			{
				Hide();
			}
		};
		// Checks name, sex, region, school and then grade, stopping at the first missing one with
		// its own alert. Grade is required only when the registration type is student.
		ClickListener.Get(btn_finishAddInfo).onClick = delegate(GameObject go)
		{
			if (string.IsNullOrEmpty(name))
			{
				AlertBox.Show(Consts.TIP_NAME_IS_EMPTY);
				return;
			}
			if (string.IsNullOrEmpty(sex))
			{
				AlertBox.Show(Consts.TIP_SEX_IS_EMPTY);
				return;
			}
			if (RegionCfg.Get(regionId) == null)
			{
				AlertBox.Show(Consts.TIP_REGION_IS_EMPTY);
				return;
			}
			if (string.IsNullOrEmpty(schoolName))
			{
				AlertBox.Show(Consts.TIP_SCHOOL_IS_EMPTY);
				return;
			}
			if (Singleton<LoginMgr>.Ins.regiserUserType == UserType.STUDENT && GradeCfg.Get(grade) == null)
			{
				AlertBox.Show(Consts.TIP_GRADE_IS_EMPTY);
				return;
			}
			// The request carries the registration type, not the login type. Its SCompleteInfo
			// reply is handled both by OnSCompleteInfo here and by LoginMgr.
			CCompleteInfo ccompleteInfo = new CCompleteInfo();
			ccompleteInfo.name = name;
			// male is true only when sex holds the exact string the boy button sets; any other
			// value counts as not male.
			ccompleteInfo.male = sex.Equals("男") ? true : false;
			ccompleteInfo.provinceId = regionId;
			ccompleteInfo.schoolName = schoolName;
			ccompleteInfo.userType = Singleton<LoginMgr>.Ins.regiserUserType;
			ccompleteInfo.grade = grade;
			Client2Gs.Ins.Send(ccompleteInfo, typeof(SCompleteInfo));
		};
		ClickListener.Get(btn_return).onClick = delegate(GameObject go) {
			ActivePanel(m_main);
		};
		// Stores the typed name and clears the button's placeholder text. The name itself appears
		// in txt_name once ActivePanel returns to the main panel and calls UpdateMainInfoPanel.
		ClickListener.Get(btn_finishName).onClick = delegate(GameObject go) {
			name = GetInputText(inp_name);
			SetButtonText(btn_setName, string.Empty);
			ActivePanel(m_main);
		};
		ClickListener.Get(btn_boy).onClick = delegate(GameObject go) {
			sex = "男";
			SetButtonText(btn_setSex, string.Empty);
			ActivePanel(m_main);
		};
		ClickListener.Get(btn_girl).onClick = delegate(GameObject go) {
			sex = "女";
			SetButtonText(btn_setSex, string.Empty);
			ActivePanel(m_main);
		};
		ClickListener.Get(btn_setName).onClick = delegate(GameObject go) {
			// Clears the input so each edit starts from an empty field.
			SetInputText(inp_name, string.Empty);
			ActivePanel(m_name);
		};
		ClickListener.Get(btn_setSex).onClick = delegate(GameObject go) {
			ActivePanel(m_sex);
		};
		// The school list comes from the chosen region's school ids, so a region must be resolved
		// before the school panel opens.
		ClickListener.Get(btn_setSchool).onClick = delegate(GameObject go) {
			RegionCfg regionCfg = RegionCfg.Get(regionId);
			if (regionCfg != null)
			{
				ActivePanel(m_school);
				ShowSetSchool();
			}
			else
			{
				AlertBox.Show(Consts.TIP_REGION_IS_EMPTY);
			}
		};
		ClickListener.Get(btn_seStartTime).onClick = delegate(GameObject go) {
			ActivePanel(m_startTime);
			ShowAllGrade();
		};
		ClickListener.Get(btn_region).onClick = delegate(GameObject go) {
			ActivePanel(m_region);
			ShowSetRegion();
		};
		ClickListener.Get(btn_closeOtherSchool).onClick = delegate(GameObject go) {
			m_other.SetActive(false);
		};
		// Handles the free-text school overlay. Empty input leaves the overlay open and shows an
		// alert; otherwise the typed name replaces schoolName and the view returns to the main
		// panel.
		ClickListener.Get(btn_confirmOtherSchool).onClick = delegate(GameObject go) {
			string inputText = GetInputText(inp_otherSchool);
			if (string.IsNullOrEmpty(inputText))
			{
				AlertBox.Show(Consts.TIP_SCHOOL_IS_EMPTY);
			}
			else
			{
				schoolName = inputText;
				m_other.SetActive(false);
				SetButtonText(btn_setSchool, string.Empty);
				ActivePanel(m_main);
			}
		};
		// All 26 letter buttons share one handler, which reads the letter from the clicked
		// button's label rather than from the field it came from.
		ClickListener.Get(btn_a).onClick = OnClickRegionButton;
		ClickListener.Get(btn_b).onClick = OnClickRegionButton;
		ClickListener.Get(btn_c).onClick = OnClickRegionButton;
		ClickListener.Get(btn_d).onClick = OnClickRegionButton;
		ClickListener.Get(btn_e).onClick = OnClickRegionButton;
		ClickListener.Get(btn_f).onClick = OnClickRegionButton;
		ClickListener.Get(btn_g).onClick = OnClickRegionButton;
		ClickListener.Get(btn_h).onClick = OnClickRegionButton;
		ClickListener.Get(btn_i).onClick = OnClickRegionButton;
		ClickListener.Get(btn_j).onClick = OnClickRegionButton;
		ClickListener.Get(btn_k).onClick = OnClickRegionButton;
		ClickListener.Get(btn_l).onClick = OnClickRegionButton;
		ClickListener.Get(btn_m).onClick = OnClickRegionButton;
		ClickListener.Get(btn_n).onClick = OnClickRegionButton;
		ClickListener.Get(btn_o).onClick = OnClickRegionButton;
		ClickListener.Get(btn_p).onClick = OnClickRegionButton;
		ClickListener.Get(btn_q).onClick = OnClickRegionButton;
		ClickListener.Get(btn_r).onClick = OnClickRegionButton;
		ClickListener.Get(btn_s).onClick = OnClickRegionButton;
		ClickListener.Get(btn_t).onClick = OnClickRegionButton;
		ClickListener.Get(btn_u).onClick = OnClickRegionButton;
		ClickListener.Get(btn_v).onClick = OnClickRegionButton;
		ClickListener.Get(btn_w).onClick = OnClickRegionButton;
		ClickListener.Get(btn_x).onClick = OnClickRegionButton;
		ClickListener.Get(btn_y).onClick = OnClickRegionButton;
		ClickListener.Get(btn_z).onClick = OnClickRegionButton;
		// Groups regions by the lowercased first character of firstCharacter. Rows with a blank
		// initial, or whose id equals their fatherId, are left out.
		List<RegionCfg> allList = RegionCfg.GetAllList();
		using (List<RegionCfg>.Enumerator enumerator = allList.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				RegionCfg current = enumerator.Current;
				string initial = current.firstCharacter.Trim().ToLower();
				if (!string.IsNullOrEmpty(initial) && current.id != current.fatherId)
				{
					char key = initial[0];
					List<int> list = null;
					if (shortCut2Cities.ContainsKey(key))
					{
						list = shortCut2Cities[key];
					}
					else
					{
						list = new List<int>();
						shortCut2Cities[key] = list;
					}
					list.Add(current.id);
				}
			}
		}
		// Builds cityNameList letter by letter and records where each header lands. Example: if a
		// has 2 regions, b none and c 1, the rows are A(0), two regions (1, 2), B(3), C(4), one
		// region (5), D(6), so shortCut2Index gives a=0, b=3, c=4, d=6.
		int index = 0;
		// Only a to z are walked, so a region whose initial is any other character is grouped in
		// shortCut2Cities but never gets a row.
		for (char c = 'a'; c <= 'z'; c++)
		{
			CityName cityName = new CityName();
			cityName.id = -1;
			cityName.name = (string.Empty + c).ToUpper();
			cityNameList.Add(cityName);
			shortCut2Index[c] = index;
			index++;
			if (shortCut2Cities.ContainsKey(c))
			{
				List<int> cityIds = shortCut2Cities[c];
				// Moves index past this letter's region rows so the next header's recorded
				// position matches its place in cityNameList.
				index += cityIds.Count;
				foreach (int cityId in cityIds)
				{
					RegionCfg regionCfg = RegionCfg.Get(cityId);
					cityName = new CityName();
					cityName.id = regionCfg.id;
					cityName.name = regionCfg.regionName;
					cityNameList.Add(cityName);
				}
			}
		}
		// Shows the constant default leaf count, the same value LoginMgr assigns when an account
		// is created.
		SetLabelText(txt_registerLeafNumber, Consts.REGIS_USER_DEFAUL_LEAF.ToString());
	}

	/// <summary>
	/// Takes the first character of the clicked button's trimmed, lowercased label and scrolls the
	/// region list to that letter's header row. Nothing happens without a Text child or for a
	/// letter that has no index.
	/// </summary>
	private void OnClickRegionButton(GameObject go)
	{
		Text label = go.GetComponentInChildren<Text>();
		if (label)
		{
			char key = label.text.ToLower().Trim()[0];
			if (shortCut2Index.ContainsKey(key))
			{
				int index = shortCut2Index[key];
				regionScoll.MoveTo(index);
			}
		}
	}

	/// <summary>
	/// Acts only on success. A student reply shows the student tip, a teacher or teacher-in-review
	/// reply shows the teacher tip, and any other type shows nothing. The next ActivePanel call
	/// hides both tips again.
	/// </summary>
	private void OnSCompleteInfo(SCompleteInfo msg)
	{
		if (msg.success)
		{
			if (msg.userType == UserType.STUDENT)
			{
				m_studentTip.SetActive(true);
			}
			else if (msg.userType == UserType.TEACHER || msg.userType == UserType.TEACHER_IN_REVIEW)
			{
				m_teacherTip.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Rebuilds the scroll list with one cell per cityNameList row, and FillRegion renders each
	/// cell by its row index.
	/// </summary>
	private void ShowSetRegion()
	{
		regionScoll.Clear();
		regionScoll.Reset(cityNameList.Count, FillRegion);
	}

	/// <summary>
	/// Renders one region row. Headers show the letter with the m_isFather marker and are not
	/// clickable; region rows set regionId and return to the main panel.
	/// </summary>
	private void FillRegion(GameObject cell, int index)
	{
		RegionGroup regionGroup = cell.GetComponent<RegionGroup>();
		CityName cityName = cityNameList[index];
		cell.SetActive(true);
		SetLabelText(regionGroup.m_regionName, cityName.name);
		if (cityName.id < 0)
		{
			// Setting the handler to null makes a header do nothing, even if the same cell object
			// held a region's handler before.
			ClickListener.Get(regionGroup.gameObject).onClick = null;
			regionGroup.m_isFather.SetActive(true);
		}
		else
		{
			// The delegate captures this row's cityName, so a click picks the region the cell was
			// filled with.
			ClickListener.Get(regionGroup.gameObject).onClick = delegate(GameObject go)
			{
				regionId = cityName.id;
				SetButtonText(btn_region, string.Empty);
				ActivePanel(m_main);
			};
			regionGroup.m_isFather.SetActive(false);
		}
	}

	/// <summary>
	/// Lists the chosen region's schools in config order and appends the id -1 entry, which
	/// FillSchool treats as the free-text option. RegionCfg.Get(regionId) is used unchecked, so
	/// callers must make sure it resolves.
	/// </summary>
	private void ShowSetSchool()
	{
		UIScrollPanel scroll = scp_school.GetComponent<UIScrollPanel>();
		List<int> schoolId = RegionCfg.Get(regionId).SchoolId;
		schoolList.Clear();
		// Hides any free-text overlay left open from an earlier visit.
		m_other.SetActive(false);
		using (List<int>.Enumerator enumerator = schoolId.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				int current = enumerator.Current;
				SchoolCfg schoolCfg = SchoolCfg.Get(current);
				schoolList.Add(schoolCfg);
			}
		}
		SchoolCfg otherSchool = SchoolCfg.Get(-1);
		schoolList.Add(otherSchool);
		scroll.Clear();
		scroll.Reset(schoolList.Count, FillSchool);
	}

	private void FillSchool(GameObject cell, int index)
	{
		SchoolGroup schoolGroup = cell.GetComponent<SchoolGroup>();
		SchoolCfg schoolCfg = schoolList[index];
		cell.SetActive(true);
		SetLabelText(schoolGroup.txt_schoolName, schoolCfg.name);
		ClickListener.Get(schoolGroup.gameObject).onClick = delegate(GameObject go)
		{
			// The id -1 entry opens the free-text overlay with an empty input instead of choosing
			// a school.
			if (schoolCfg.id != -1)
			{
				schoolName = schoolCfg.name;
				SetButtonText(btn_setSchool, string.Empty);
				ActivePanel(m_main);
			}
			else
			{
				m_other.SetActive(true);
				SetInputText(inp_otherSchool, string.Empty);
			}
		};
	}

	/// <summary>
	/// Copies every GradeCfg and sorts the copy by id each time the grade panel opens, then
	/// rebuilds the scroll with one cell per grade.
	/// </summary>
	private void ShowAllGrade()
	{
		gradeList.Clear();
		using (List<GradeCfg>.Enumerator enumerator = GradeCfg.GetAllList().GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GradeCfg current = enumerator.Current;
				gradeList.Add(current);
			}
		}
		gradeList.Sort(comparor);
		UIScrollPanel scroll = scp_enterYear.GetComponent<UIScrollPanel>();
		scroll.Clear();
		scroll.Reset(gradeList.Count, FillGrade);
	}

	/// <summary>
	/// Shows the grade's text, but a click stores the GradeCfg id in grade, not the text.
	/// </summary>
	private void FillGrade(GameObject cell, int index)
	{
		EnterYearGroup enterYearGroup = cell.GetComponent<EnterYearGroup>();
		GradeCfg gradeCfg = gradeList[index];
		SetLabelText(enterYearGroup.txt_enterYear, gradeCfg.grade);
		ClickListener.Get(enterYearGroup.gameObject).onClick = delegate(GameObject go)
		{
			grade = gradeCfg.id;
			SetButtonText(btn_seStartTime, string.Empty);
			ActivePanel(m_main);
		};
	}

	/// <summary>
	/// Copies the picked values into the main labels. Region and grade are resolved through config
	/// and left blank when the lookup fails, for example regionId -1 after ClearInfo.
	/// </summary>
	private void UpdateMainInfoPanel()
	{
		SetLabelText(txt_name, name);
		SetLabelText(txt_sex, sex);
		RegionCfg regionCfg = RegionCfg.Get(regionId);
		if (regionCfg != null)
		{
			SetLabelText(txt_region, regionCfg.regionName);
		}
		else
		{
			SetLabelText(txt_region, string.Empty);
		}
		SetLabelText(txt_school, schoolName);
		GradeCfg gradeCfg = GradeCfg.Get(grade);
		if (gradeCfg != null)
		{
			SetLabelText(txt_enterTime, gradeCfg.grade);
		}
		else
		{
			SetLabelText(txt_enterTime, string.Empty);
		}
	}

	/// <summary>
	/// Used for visitors, who may edit every field and submit.
	/// </summary>
	private void EnableButtons()
	{
		btn_finishAddInfo.SetActive(true);
		btn_setName.SetActive(true);
		btn_setSex.SetActive(true);
		btn_setSchool.SetActive(true);
		btn_seStartTime.SetActive(true);
		btn_region.SetActive(true);
	}

	/// <summary>
	/// Used for registered users, whose profile is shown read-only with every editing and submit
	/// button hidden.
	/// </summary>
	private void DisableButtons()
	{
		btn_finishAddInfo.SetActive(false);
		btn_setName.SetActive(false);
		btn_setSex.SetActive(false);
		btn_setSchool.SetActive(false);
		btn_seStartTime.SetActive(false);
		btn_region.SetActive(false);
	}

	/// <summary>
	/// Subscribes to the reply on each show, paired with the unsubscribe in onHide, so the handler
	/// stays registered only once. ActivePanel first fills the labels from the fields left over
	/// from before, and ClearInfo or FillInfo then overwrites them.
	/// </summary>
	protected override void onShow(object param = null, string childView = null) {
		SCompleteInfo.handler+=OnSCompleteInfo;
		ActivePanel(m_main);
		m_class.SetActive(false);
		if (Singleton<LoginMgr>.Ins.loginUserType == UserType.VISTOR)
		{
			EnableButtons();
			ClearInfo();
		}
		else
		{
			DisableButtons();
			FillInfo();
		}
	}

	/// <summary>
	/// Resets the inputs and labels, puts placeholder text back on each editor button, and sets the
	/// fields to their unset values (regionId -1, grade 0).
	/// </summary>
	private void ClearInfo()
	{
		SetInputText(inp_className, string.Empty);
		SetInputText(inp_name, string.Empty);
		SetInputText(inp_otherSchool, string.Empty);
		SetLabelText(txt_enterTime, string.Empty);
		SetLabelText(txt_name, string.Empty);
		SetLabelText(txt_region, string.Empty);
		SetLabelText(txt_school, string.Empty);
		SetLabelText(txt_sex, string.Empty);
		SetButtonText(btn_setName, "请填写");
		SetButtonText(btn_setSchool, "请填写");
		SetButtonText(btn_setSex, "请填写");
		SetButtonText(btn_seStartTime, "请填写");
		SetButtonText(btn_region, "请填写");
		name = string.Empty;
		sex = string.Empty;
		regionId = -1;
		schoolName = string.Empty;
		grade = 0;
	}

	protected override void onHide(string childView = null) {
		SCompleteInfo.handler-=OnSCompleteInfo;
	}

	protected override void onDestroy() {
	}

	/// <summary>
	/// Reads the profile from LoginMgr rather than from the panel's fields. The sex label comes
	/// from the male flag, and the student or teacher image follows IsStudent, overriding what
	/// ActivePanel set just before.
	/// </summary>
	private void FillInfo()
	{
		SetLabelText(txt_name, Singleton<LoginMgr>.Ins.name);
		SetLabelText(txt_sex, (!Singleton<LoginMgr>.Ins.male) ? "女" : "男");
		SetLabelText(txt_school, Singleton<LoginMgr>.Ins.schoolName);
		GradeCfg gradeCfg = GradeCfg.Get(Singleton<LoginMgr>.Ins.grade);
		m_studentImg.SetActive(Singleton<LoginMgr>.Ins.IsStudent());
		m_teacherImg.SetActive(!Singleton<LoginMgr>.Ins.IsStudent());
		if (gradeCfg != null)
		{
			SetLabelText(txt_enterTime, gradeCfg.grade);
		}
		else
		{
			SetLabelText(txt_enterTime, string.Empty);
		}
		RegionCfg regionCfg = RegionCfg.Get(Singleton<LoginMgr>.Ins.provinceId);
		if (regionCfg != null)
		{
			SetLabelText(txt_region, regionCfg.regionName);
		}
		else
		{
			SetLabelText(txt_region, string.Empty);
		}
	}

	/// <summary>
	/// Hides every sub-panel and tip, then shows go. When go is the main panel, it refreshes the
	/// labels and the student or teacher visuals.
	/// </summary>
	private void ActivePanel(GameObject go)
	{
		m_main.SetActive(false);
		m_name.SetActive(false);
		m_sex.SetActive(false);
		m_region.SetActive(false);
		m_school.SetActive(false);
		m_startTime.SetActive(false);
		m_class.SetActive(false);
		m_teacherTip.SetActive(false);
		m_studentTip.SetActive(false);
		go.SetActive(true);
		if (m_main.activeSelf)
		{
			UpdateMainInfoPanel();
			// The student layout shows when either the login type or the registration type is
			// student, and only then is m_studentNeedSee visible.
			if (Singleton<LoginMgr>.Ins.loginUserType == UserType.STUDENT || Singleton<LoginMgr>.Ins.regiserUserType == UserType.STUDENT)
			{
				m_studentNeedSee.SetActive(true);
				m_studentImg.SetActive(true);
				m_teacherImg.SetActive(false);
			}
			else
			{
				m_studentNeedSee.SetActive(false);
				m_studentImg.SetActive(false);
				m_teacherImg.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Binds each field by fixed position in the GameObjectData list, so the positions must match
	/// that list's order or the fields point at the wrong objects. Three positions get components
	/// added if missing, and the view then registers itself with ViewMgr.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		GameObjectData gameObjectData = base.gameObject.GetComponent<GameObjectData>();
		btn_setName = gameObjectData.GameObjects[0].gameObject;
		btn_setSex = gameObjectData.GameObjects[1].gameObject;
		btn_region = gameObjectData.GameObjects[2].gameObject;
		btn_setSchool = gameObjectData.GameObjects[3].gameObject;
		btn_finishAddInfo = gameObjectData.GameObjects[4].gameObject;
		btn_toChooseIdentify = gameObjectData.GameObjects[5].gameObject;
		m_name = gameObjectData.GameObjects[6].gameObject;
		btn_ = gameObjectData.GameObjects[7].gameObject;
		m_sex = gameObjectData.GameObjects[8].gameObject;
		m_region = gameObjectData.GameObjects[9].gameObject;
		m_cell = AddComponentIfNotExist<RegionGroup>(gameObjectData.GameObjects[10].gameObject);
		m_school = gameObjectData.GameObjects[11].gameObject;
		m_startTime = gameObjectData.GameObjects[12].gameObject;
		m_class = gameObjectData.GameObjects[13].gameObject;
		m_studentNeedSee = gameObjectData.GameObjects[14].gameObject;
		btn_seStartTime = gameObjectData.GameObjects[15].gameObject;
		btn_return = gameObjectData.GameObjects[16].gameObject;
		btn_finishName = gameObjectData.GameObjects[17].gameObject;
		btn_boy = gameObjectData.GameObjects[18].gameObject;
		btn_girl = gameObjectData.GameObjects[19].gameObject;
		scp_region = gameObjectData.GameObjects[20].gameObject;
		scp_school = gameObjectData.GameObjects[21].gameObject;
		scp_enterYear = gameObjectData.GameObjects[22].gameObject;
		btn_enterClassName = gameObjectData.GameObjects[23].gameObject;
		inp_name = gameObjectData.GameObjects[24].gameObject;
		m_main = gameObjectData.GameObjects[25].gameObject;
		inp_className = gameObjectData.GameObjects[26].gameObject;
		txt_name = gameObjectData.GameObjects[27].gameObject;
		txt_sex = gameObjectData.GameObjects[28].gameObject;
		txt_region = gameObjectData.GameObjects[29].gameObject;
		txt_school = gameObjectData.GameObjects[30].gameObject;
		txt_enterTime = gameObjectData.GameObjects[31].gameObject;
		m_teacherImg = gameObjectData.GameObjects[32].gameObject;
		m_studentImg = gameObjectData.GameObjects[33].gameObject;
		m_regionList = gameObjectData.GameObjects[34].gameObject;
		btn_a = gameObjectData.GameObjects[35].gameObject;
		btn_b = gameObjectData.GameObjects[36].gameObject;
		btn_c = gameObjectData.GameObjects[37].gameObject;
		btn_d = gameObjectData.GameObjects[38].gameObject;
		btn_e = gameObjectData.GameObjects[39].gameObject;
		btn_f = gameObjectData.GameObjects[40].gameObject;
		btn_g = gameObjectData.GameObjects[41].gameObject;
		btn_h = gameObjectData.GameObjects[42].gameObject;
		btn_i = gameObjectData.GameObjects[43].gameObject;
		btn_j = gameObjectData.GameObjects[44].gameObject;
		btn_k = gameObjectData.GameObjects[45].gameObject;
		btn_l = gameObjectData.GameObjects[46].gameObject;
		btn_m = gameObjectData.GameObjects[47].gameObject;
		btn_n = gameObjectData.GameObjects[48].gameObject;
		btn_o = gameObjectData.GameObjects[49].gameObject;
		btn_p = gameObjectData.GameObjects[50].gameObject;
		btn_q = gameObjectData.GameObjects[51].gameObject;
		btn_r = gameObjectData.GameObjects[52].gameObject;
		btn_s = gameObjectData.GameObjects[53].gameObject;
		btn_t = gameObjectData.GameObjects[54].gameObject;
		btn_u = gameObjectData.GameObjects[55].gameObject;
		btn_v = gameObjectData.GameObjects[56].gameObject;
		btn_w = gameObjectData.GameObjects[57].gameObject;
		btn_x = gameObjectData.GameObjects[58].gameObject;
		btn_y = gameObjectData.GameObjects[59].gameObject;
		btn_z = gameObjectData.GameObjects[60].gameObject;
		m_other = gameObjectData.GameObjects[61].gameObject;
		inp_otherSchool = gameObjectData.GameObjects[62].gameObject;
		btn_closeOtherSchool = gameObjectData.GameObjects[63].gameObject;
		btn_confirmOtherSchool = gameObjectData.GameObjects[64].gameObject;
		m_studentTip = gameObjectData.GameObjects[65].gameObject;
		btn_quitStudent = gameObjectData.GameObjects[66].gameObject;
		txt_registerLeafNumber = gameObjectData.GameObjects[67].gameObject;
		m_teacherTip = gameObjectData.GameObjects[68].gameObject;
		btn_startReview = gameObjectData.GameObjects[69].gameObject;
		m_cell_0 = AddComponentIfNotExist<SchoolGroup>(gameObjectData.GameObjects[70].gameObject);
		m_cell_1 = AddComponentIfNotExist<EnterYearGroup>(gameObjectData.GameObjects[71].gameObject);
		btn_quitTeacher = gameObjectData.GameObjects[72].gameObject;
		ViewMgr.Ins.addView(this);
	}
}
