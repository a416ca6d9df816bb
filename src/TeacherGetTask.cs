/*
 * Builds a reading task for a class in three steps, each on its own sub-panel: the task name and
 * description, a book list filtered by the grade dropdown, and a detail view of one book.
 * ActivePanel switches the sub-panels and records the visible one's name in curShowPanelName, and
 * the return button uses that name to step back one level. Selected book ids collect in
 * wantAddBookIds across grade changes and detail views. Finish sends CCreateTask, and a successful
 * SCreateTask reply returns to TeacherOneClass for the class id given when the view was shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using cyvalix.cls.msg;
using cfg;

public class TeacherGetTask : View
{
	private string taskName = string.Empty;
	private string taskDesc = string.Empty;

	/// <summary>
	/// Used only in the character counter label; this code does not cut the description to this
	/// length.
	/// </summary>
	private readonly int MAX_TEXT_LENGTH = 100;
	private Dropdown bookGradeDropDown;
	private List<BookCfg> bookCfgs = new List<BookCfg>();
	/// <summary>
	/// Replaced by a new empty set on each show and kept through grade changes, so books picked
	/// under different grades are all sent together.
	/// </summary>
	private HashSet<int> wantAddBookIds;
	private int classId;
	private int currentGrade;

	/// <summary>
	/// Holds the GameObject name of the visible sub-panel; the return button compares it with
	/// literal names, so renaming those objects breaks back navigation.
	/// </summary>
	public string curShowPanelName;
	private UIScrollPanel scpBook;

	private int curBookId;
	private GameObject btn_return;
	private GameObject m_creatTask;
	private GameObject inp_taskName;
	private GameObject btn_addTask;
	private GameObject inp_taskInfo;
	private GameObject txt_fontCount;
	private GameObject m_getBooks;
	private GameObject btn_finish;
	private GameObject txt_bookNum;
	private GameObject m_dropDownLevel;
	private GameObject scp_book;
	private GBookTask m_cell;
	private GameObject m_bookInfo;
	private GameObject txt_bookName;
	private GameObject txt_auther;
	private GameObject txt_bookFactory;
	private GameObject txt_bookFontCount;
	private GameObject btn_addThisBook;
	private GameObject txt_bookSimpleInfo;
	private GameObject txt_recommendReason;
	private GameObject m_bookImage;
	private GameObject m_bookInfoPanel;
	private GameObject txt_topBookName;
	private GameObject[] m_corner;
	private GameObject m_cornerObj;
	private GameObject m_autumn;
	private GameObject m_summer;
	private GameObject m_winter;
	private GameObject m_spring;
	private GameObject scp_intro;
	private GameObject m_introContent;
	private GameObject m_cell_0;
	private GameObject txt_bookHide;
	private GameObject scp_recommand;
	private GameObject m_recommandContent;
	private GameObject m_cell_1;
	private GameObject txt_recommendHide;


	protected override void onInit()
	{
		// Name and description are stored in fields here, and finish checks those stored values
		// rather than reading the inputs again. Setting the dropdown to its first entry lets
		// OnBookGradeChanged load that grade when the value changes.
		ClickListener.Get(btn_addTask).onClick = delegate(GameObject go)
		{
			taskName = GetInputText(inp_taskName);
			if (taskName.Length == 0)
			{
				AlertBox.Show(Consts.TIP_TASK_NAME_IS_EMPTY);
				return;
			}

			taskDesc = GetInputText(inp_taskInfo);
			if (taskDesc.Length == 0)
			{
				AlertBox.Show(Consts.TIP_TASK_DESC_IS_EMPTY);
				return;
			}
			bookGradeDropDown.value = 0;
			ActivePanel(m_getBooks);
		};

		// Steps back one level: from the detail view to the list, refreshing the count; from the
		// list to the form; from the form out to TeacherOneClass.
		ClickListener.Get(btn_return).onClick = delegate(GameObject go)
		{
			if (curShowPanelName == "m_bookInfo")
			{
				ActivePanel(m_getBooks);
				View.SetLabelText(txt_bookNum, wantAddBookIds.Count);
			}
			else if (curShowPanelName == "m_getBooks")
			{
				ActivePanel(m_creatTask);
			}
			else if(curShowPanelName == "m_creatTask")
			{
				ViewMgr.Ins.ShowView<TeacherOneClass>(classId);
			}
		};

		// An id already in the set is ignored and the detail view stays open. A new id returns to
		// the list with updateCell set, so every cell's toggle is redrawn to match the set.
		ClickListener.Get(btn_addThisBook).onClick = delegate(GameObject go)
		{
			if (!wantAddBookIds.Contains(curBookId))
			{
				wantAddBookIds.Add(curBookId);
				ActivePanel(m_getBooks, true);
			}
			View.SetLabelText(txt_bookNum, wantAddBookIds.Count);
		};


		// Checks run in order: name, description, then at least one selected book.
		ClickListener.Get(btn_finish).onClick = delegate(GameObject go)
		{
			if (taskName.Length == 0)
			{
				AlertBox.Show(Consts.TIP_TASK_NAME_IS_EMPTY);
				return;
			}
			if (taskDesc.Length == 0)
			{
				AlertBox.Show(Consts.TIP_TASK_DESC_IS_EMPTY);
				return;
			}

			if (wantAddBookIds.Count == 0)
			{
				AlertBox.Show(Consts.TIP_NO_BOOK_SELECTED);
				return;
			}
			CCreateTask cCreateTask = new CCreateTask();
			// The set object itself is assigned to the message.
			cCreateTask.bookIds = wantAddBookIds;
			cCreateTask.classId = classId;
			cCreateTask.desc = taskDesc;
			cCreateTask.name = taskName;
			Client2Gs.Ins.Send(cCreateTask, typeof(SCreateTask));
		};

		// Updates the counter on every edit; for example, 42 typed characters show "42/100".
		inp_taskInfo.GetComponent<InputField>().onValueChanged.AddListener(OnValueChange);


		// Added once in onInit, so repeated shows do not stack extra dropdown listeners.
		scpBook = scp_book.GetComponent<UIScrollPanel>();
		scpBook.Clear();
		bookGradeDropDown = m_dropDownLevel.GetComponent<Dropdown>();
		bookGradeDropDown.template.gameObject.SetActive(false);
		bookGradeDropDown.onValueChanged.AddListener(OnBookGradeChanged);
	}

	private void OnValueChange(string text)
	{
		View.SetLabelText(txt_fontCount, string.Empty + text.Length + "/" + MAX_TEXT_LENGTH);
	
	}

	protected override void onShow(object param = null, string childView = null)
	{
		SCreateTask.handler += OnSCreateTask;

		// With a null parameter, the class id from the previous show is kept.
		if (param != null)
		{
			classId = (int)param;
		}
		
		this.wantAddBookIds = new HashSet<int>();
		
		m_cell.gameObject.SetActive(false);
		ActivePanel(m_creatTask);

		Reset();
	}

	/// <summary>
	/// Clears both inputs and the cached strings; onHide also calls it, so a later finish cannot
	/// reuse an old name or description.
	/// </summary>
	private void Reset()
	{
		SetInput(inp_taskInfo, string.Empty);
		SetInput(inp_taskName, string.Empty);
		taskName = string.Empty;
		taskDesc = string.Empty;
	}

	protected override void onHide(string childView = null)
	{
		Reset();
		SCreateTask.handler -= OnSCreateTask;
	}
	protected override void onDestroy()
	{
	}



	/// <summary>
	/// updateCell has an effect only for m_getBooks: all cells are redrawn through UpdateBookView
	/// and the count label is refreshed.
	/// </summary>
	private void ActivePanel(GameObject go,bool updateCell = false)
	{
		m_creatTask.SetActive(false);
		m_getBooks.SetActive(false);
		m_bookInfo.SetActive(false);
		go.SetActive(true);
		if (go.name == "m_getBooks" && updateCell)
		{
			scpBook.UpdateAllCell(UpdateBookView);
			View.SetLabelText(txt_bookNum, wantAddBookIds.Count);

		}
		curShowPanelName = go.name;

	}
	
	
	#region About SCreateTask
	/// <summary>
	/// On failure the view stays where it is and nothing is shown here.
	/// </summary>
	void OnSCreateTask(SCreateTask msg)
	{
		if (msg.success)
		{
			ViewMgr.Ins.ShowView<TeacherOneClass>(classId);
		}
	}
	#endregion


	#region About Book
	/// <summary>
	/// Receives the dropdown index, which is passed straight to BookMgr.GetGradeBooks. The list is
	/// sorted, then the scroll panel is cleared and rebuilt with one cell per book. The count label
	/// shows the whole set, including books picked under other grades.
	/// </summary>
	void OnBookGradeChanged(int grade)
	{
		currentGrade = grade;
		bookCfgs = BookMgr.Ins.GetGradeBooks(grade);
		bookCfgs.Sort(new BookMgr.BookCfgComparor());
		scpBook.Clear();
		scpBook.Reset(bookCfgs.Count, UpdateBookView);
		View.SetLabelText(txt_bookNum, wantAddBookIds.Count);

	}

	/// <summary>
	/// A book flagged by IsBookAutoSelect is added to the set every time its cell is drawn, so
	/// deselecting it lasts only until the next redraw. Toggle state and images then follow set
	/// membership.
	/// </summary>
	void UpdateBookView(GameObject cell, int index)
	{
		BookCfg book = bookCfgs[index];
		GBookTask gBook = cell.GetComponent<GBookTask>();
		View.SetBookSprite(gBook.m_bookImage, book.image);
		View.SetCorner(gBook.m_corner, book.id);
		// The book is attached to the see button so its handler reads whichever book this cell was
		// last filled with.
		UIContext.Attach(gBook.btn_see, book);
		Toggle toggle = gBook.btn_getToggle.GetComponent<Toggle>();
		bool add = BookMgr.Ins.IsBookAutoSelect(book.id);
		if (add)
		{
			wantAddBookIds.Add(book.id);
		}
		if (wantAddBookIds.Contains(book.id))
		{
			toggle.isOn = true;
			gBook.m_selectImg.SetActive(true);
			gBook.m_unselectImg.SetActive(false);
		}
		else
		{
			toggle.isOn = false;
			gBook.m_selectImg.SetActive(false);
			gBook.m_unselectImg.SetActive(true);
		}


		// Each click flips membership and swaps the images; assigning with "=" replaces the
		// handler from an earlier fill of this cell.
		ClickListener.Get(gBook.btn_getToggle).onClick = delegate(GameObject go)
		{
			if (!wantAddBookIds.Contains(book.id))
			{
				wantAddBookIds.Add(book.id);
				gBook.m_selectImg.SetActive(true);
				gBook.m_unselectImg.SetActive(false);
			}
			else
			{
				wantAddBookIds.Remove(book.id);
				gBook.m_selectImg.SetActive(false);
				gBook.m_unselectImg.SetActive(true);
			}
			View.SetLabelText(txt_bookNum, wantAddBookIds.Count);
		};
		ClickListener.Get(gBook.btn_see).onClick = delegate(GameObject go)
		{
			BookCfg shownBook = UIContext.Get(go) as BookCfg;
	
			ActivePanel(m_bookInfo);
			curBookId = shownBook.id;
			View.SetLabelText(txt_topBookName, shownBook.name);
			View.SetBookSprite(m_bookImage, shownBook.image);
			View.SetCorner(m_corner, shownBook.id);
			View.SetLabelText(txt_bookName, shownBook.name);
			View.SetLabelText(txt_auther, shownBook.auther.Trim());
			// shownBook.number is shown with one decimal and a 万 suffix, e.g. 12.34 shows as "12.3万".
			View.SetLabelText(txt_bookFontCount, string.Format("{0:0.0}", shownBook.number) + "万");
			View.SetLabelText(txt_bookFactory, shownBook.factory);
			View.SetLabelText(txt_bookSimpleInfo, shownBook.info);
			View.SetLabelText(txt_recommendReason, shownBook.recommendReason);

			// Hidden copies of the two long texts are measured by preferredHeight, and the scroll
			// content rects are resized to those heights so the scroll areas fit the text.
			View.SetLabelText(txt_bookHide, shownBook.info);
			View.SetLabelText(txt_recommendHide, shownBook.recommendReason);
			txt_bookHide.SetActive(false);
			txt_recommendHide.SetActive(false);
			float h = txt_bookHide.GetComponent<Text>().preferredHeight;
			m_introContent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);

			h = txt_recommendHide.GetComponent<Text>().preferredHeight;
			m_recommandContent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
		};
	}

	#endregion


	#region Updata
	/// <summary>
	/// Indices must follow the prefab's GameObjectData order; entry 23 provides both the corner
	/// object list and its holder object.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		GameObjectData d = gameObject.GetComponent<GameObjectData>();
		btn_return = d.GameObjects[0].gameObject;
		m_creatTask = d.GameObjects[1].gameObject;
		inp_taskName = d.GameObjects[2].gameObject;
		btn_addTask = d.GameObjects[3].gameObject;
		inp_taskInfo = d.GameObjects[4].gameObject;
		txt_fontCount = d.GameObjects[5].gameObject;
		m_getBooks = d.GameObjects[6].gameObject;
		btn_finish = d.GameObjects[7].gameObject;
		txt_bookNum = d.GameObjects[8].gameObject;
		m_dropDownLevel = d.GameObjects[9].gameObject;
		scp_book = d.GameObjects[10].gameObject;
		m_cell = AddComponentIfNotExist<GBookTask>(d.GameObjects[11].gameObject);
		m_bookInfo = d.GameObjects[12].gameObject;
		txt_bookName = d.GameObjects[13].gameObject;
		txt_auther = d.GameObjects[14].gameObject;
		txt_bookFactory = d.GameObjects[15].gameObject;
		txt_bookFontCount = d.GameObjects[16].gameObject;
		btn_addThisBook = d.GameObjects[17].gameObject;
		txt_bookSimpleInfo = d.GameObjects[18].gameObject;
		txt_recommendReason = d.GameObjects[19].gameObject;
		m_bookImage = d.GameObjects[20].gameObject;
		m_bookInfoPanel = d.GameObjects[21].gameObject;
		txt_topBookName = d.GameObjects[22].gameObject;
		m_corner = d.GameObjects[23].gameObject.GetComponent<UIGameObjectList>().objects;
		m_cornerObj = d.GameObjects[23].gameObject;
		m_autumn = d.GameObjects[24].gameObject;
		m_summer = d.GameObjects[25].gameObject;
		m_winter = d.GameObjects[26].gameObject;
		m_spring = d.GameObjects[27].gameObject;
		scp_intro = d.GameObjects[28].gameObject;
		m_introContent = d.GameObjects[29].gameObject;
		m_cell_0 = d.GameObjects[30].gameObject;
		txt_bookHide = d.GameObjects[31].gameObject;
		scp_recommand = d.GameObjects[32].gameObject;
		m_recommandContent = d.GameObjects[33].gameObject;
		m_cell_1 = d.GameObjects[34].gameObject;
		txt_recommendHide = d.GameObjects[35].gameObject;
		ViewMgr.Ins.addView(this);
	}
	#endregion
}
