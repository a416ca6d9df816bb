/*
 * Runs the entry screen: a three-banner carousel and a grade dropdown that fills a scrolling grid
 * of books, three per row. onInit records the banner start positions and wires the class and
 * personal buttons by user type. onShow resets the carousel, restarts its coroutine, picks the
 * grade, hooks the dropdown and subscribes the back event that onHide removes. Choosing a grade
 * loads and sorts that grade's books, resets the scroll panel with the row count, and FillBook
 * fills each row when the panel asks for it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ChuangGuanEntry : View
{
    List<cfg.BookCfg> bookCfgs = new List<cfg.BookCfg>();
    UIScrollPanel scpBook;
    List<GameObject> bookGoList = new List<GameObject>();
    cfg.BookCfg curBookCfg;
    int grade;
    /// <summary>
    /// Start positions sit one bannerWidth apart, so the three banners lie side by side left to
    /// right.
    /// </summary>
    Vector3 banner1StartPos;
    Vector3 banner2StartPos;
    Vector3 banner3StartPos;
    float bannerWidth;
    /// <summary>
    /// Selected banner, 0 to 2.
    /// </summary>
    int bannerIndex = 0;
    /// <summary>
    /// moveSpeed is pixels per step and moveTime is the wait between steps.
    /// </summary>
    int moveSpeed = 20;
    float moveTime = 0.001f;
    /// <summary>
    /// Pixels moved in the current slide. A slide ends when shift equals bannerWidth exactly, so
    /// moveSpeed must divide it evenly: 640 / 20 gives 32 steps.
    /// </summary>
    int shift = 0;
    Dropdown bookDropDown;

    GameObject m_levelPanel;
    GEntryBookTop m_cell;
    GameObject m_dropDownBook;
    GameObject m_banner1;
    GameObject m_banner2;
    GameObject btn_class;
    GameObject btn_my;
    GameObject btn_levelGo;
    GameObject m_banner1Select;
    GameObject m_banner1UnSelect;
    GameObject m_banner2Select;
    GameObject m_banner2UnSelect;
    GameObject m_books;
    GameObject scp_books;
    GameObject m_banner3;
    GameObject m_banner3UnSelect;
    GameObject m_banner3Select;

    
    

    /// <summary>
    /// bannerWidth is fixed at 640 rather than read from the layout; banners 2 and 3 start one and
    /// two widths right of banner 1.
    /// </summary>
    protected override void onInit()
    {
        Vector3 banner1pos = m_banner1.GetComponent<RectTransform>().anchoredPosition3D;
        banner1StartPos = new Vector3(banner1pos.x, banner1pos.y, banner1pos.z);
        bannerWidth = 640;
        banner2StartPos = new Vector3(banner1pos.x + bannerWidth, banner1pos.y, banner1pos.z);
        banner3StartPos = new Vector3(banner1pos.x + bannerWidth * 2, banner1pos.y, banner1pos.z);

        scpBook = scp_books.GetComponent<UIScrollPanel>();
        scpBook.Clear();
  

        // STUDENT users open the student views; any other user type opens the teacher views.
        ClickListener.Get(btn_my).onClick = (GameObject go) =>
        {
            if (LoginMgr.Ins.loginUserType == cyvalix.online.msg.UserType.STUDENT)
            {
                ViewMgr.Ins.ShowView<StudentPersonalCenter>();
            }
            else
            {
                ViewMgr.Ins.ShowView<TeacherPersonalCenter>();
            }
        };

        ClickListener.Get(btn_class).onClick = (GameObject go) =>
        {
            if (LoginMgr.Ins.loginUserType == cyvalix.online.msg.UserType.STUDENT)
            {
                ViewMgr.Ins.ShowView<StudentClass>();
            }
            else
            {
                ViewMgr.Ins.ShowView<TeacherMainPanel>();
            }
        };
    }

    /// <summary>
    /// StopAllCoroutines comes first so repeated shows never run two carousels moving the same
    /// banners.
    /// </summary>
    protected override void onShow(object param = null, string childView = null)
    {
        StopAllCoroutines();
        bannerIndex = 0;
        shift = 0;
            
        m_banner1.SetActive(true);
        m_banner2.SetActive(true);
        m_banner3.SetActive(true);
        UpdateBannerSelect();
        Vector3 pos = new Vector3(banner1StartPos.x, banner1StartPos.y, banner1StartPos.z);
        m_banner1.GetComponent<RectTransform>().anchoredPosition3D = pos;
        pos = new Vector3(banner1StartPos.x + bannerWidth, banner1StartPos.y, banner1StartPos.z);
        m_banner2.GetComponent<RectTransform>().anchoredPosition3D = pos;
        pos = new Vector3(banner1StartPos.x + bannerWidth * 2, banner1StartPos.y, banner1StartPos.z);
        m_banner3.GetComponent<RectTransform>().anchoredPosition3D = pos;
        StartCoroutine(AutoScrollBanner());
        
        m_levelPanel.SetActive(true);
        // Falls back to grade 1 when GradeCfg has no entry for the login grade.
        grade = LoginMgr.Ins.grade;
        if (cfg.GradeCfg.Get(grade) == null)
        {
            grade = 1;
        }
        // Must run before the next line, because bookDropDown is assigned there. Unity raises
        // onValueChanged only when the value differs, so reshowing with the same grade keeps the
        // current list; the option index is used directly as the grade.
        UpdateLevelPanel();
        bookDropDown.value = grade;
        Messager.onClickBackEvent += OnClickBack;
    }

    void UpdateBannerSelect()
    {
        if (bannerIndex == 0)
        {
            m_banner1Select.SetActive(true);
            m_banner1UnSelect.SetActive(false);
            m_banner2Select.SetActive(false);
            m_banner2UnSelect.SetActive(true);
            m_banner3Select.SetActive(false);
            m_banner3UnSelect.SetActive(true);
        }else if (bannerIndex == 1)
        {
            m_banner1Select.SetActive(false);
            m_banner1UnSelect.SetActive(true);
            m_banner2Select.SetActive(true);
            m_banner2UnSelect.SetActive(false);
            m_banner3Select.SetActive(false);
            m_banner3UnSelect.SetActive(true);
        }
        else
        {
            m_banner1Select.SetActive(false);
            m_banner1UnSelect.SetActive(true);
            m_banner2Select.SetActive(false);
            m_banner2UnSelect.SetActive(true);
            m_banner3Select.SetActive(true);
            m_banner3UnSelect.SetActive(false);
        }
    }
    
    /// <summary>
    /// Waits 3 seconds, then moves all banners left by moveSpeed per step until one width is
    /// covered, then advances bannerIndex modulo 3. Trace in widths: start 0,1,2, then -1,0,1, then
    /// -2,-1,0. At index 2, banners 1 and 2 jump to 1 and 2, and the next slide gives 0,1,-1. At
    /// index 0, banner 3 jumps back to 2, which restores the start layout.
    /// </summary>
    IEnumerator AutoScrollBanner()
    {
        bool wait = false;
        while (true)
        {
            if (!wait)
            {
                yield return new WaitForSeconds(3);
                wait = true;
            }

            if (shift == bannerWidth)
            {
                wait = false;
                shift = 0;
                bannerIndex = (++bannerIndex) % 3;
                UpdateBannerSelect();
                if (bannerIndex == 2)
                {
                    m_banner1.GetComponent<RectTransform>().anchoredPosition3D =
                        new Vector3(banner2StartPos.x, banner2StartPos.y, banner2StartPos.z);
                    m_banner2.GetComponent<RectTransform>().anchoredPosition3D =
                        new Vector3(banner3StartPos.x, banner3StartPos.y, banner3StartPos.z);
                }
                else if (bannerIndex == 0)
                {
                    m_banner3.GetComponent<RectTransform>().anchoredPosition3D =
                        new Vector3(banner3StartPos.x, banner3StartPos.y, banner3StartPos.z);
                }
            }
            else
            {
                shift += moveSpeed;
                Vector3 pos = m_banner1.GetComponent<RectTransform>().anchoredPosition3D;
                m_banner1.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x - moveSpeed, pos.y, pos.z);
                pos = m_banner2.GetComponent<RectTransform>().anchoredPosition3D;
                m_banner2.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x - moveSpeed, pos.y, pos.z);
                pos = m_banner3.GetComponent<RectTransform>().anchoredPosition3D;
                m_banner3.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x - moveSpeed, pos.y, pos.z);
            }

            yield return new WaitForSeconds(moveTime);
        }
    }
    
    /// <summary>
    /// The listener is removed before it is added, so repeated shows never stack duplicate
    /// handlers.
    /// </summary>
    void UpdateLevelPanel()
    {
        bookDropDown = m_dropDownBook.GetComponent<Dropdown>();
        bookDropDown.template.gameObject.SetActive(false);
        bookDropDown.onValueChanged.RemoveListener(OnBookGradeChanged);
        bookDropDown.onValueChanged.AddListener(OnBookGradeChanged);   
    }

    /// <summary>
    /// Index 10 loads GetEduBooks and any other index loads that grade's books; a null list becomes
    /// empty. Rows are the count divided by 3, rounded up: 7 books give 3 rows.
    /// </summary>
    void OnBookGradeChanged(int index)
    {
        bookCfgs.Clear();
        grade = index;
        if (grade == 10)
        {
            bookCfgs = BookMgr.Ins.GetEduBooks();
        }
        else
        {
            bookCfgs = BookMgr.Ins.GetGradeBooks(index);
        }

        if (bookCfgs == null)
        {
            bookCfgs =  new List<cfg.BookCfg>();
        }
        bookCfgs.Sort(new BookMgr.BookCfgComparor());
        scpBook.Clear();
        int line = bookCfgs.Count / 3;
        if (bookCfgs.Count % 3 != 0)
        {
            line++;
        }
        scpBook.Clear();
        scpBook.Reset(line, FillBook);
        
    }
    
    /// <summary>
    /// Row index maps to books index*3 to index*3+2, and slots past the end are hidden: with 7
    /// books, row 2 shows book 6 and hides two slots. bookCfg is a fresh local per slot, so each
    /// click opens its own book.
    /// </summary>
    void FillBook(GameObject go, int index)
    {
        GEntryBookTop geBookList = go.GetComponent<GEntryBookTop>();

        int startIndex = index * 3;

        for (int i = 0; i < 3; i++)
        {
            int curBookIndex = startIndex + i;
            GameObject bookGo = geBookList.m_bookList[i];
            if (curBookIndex < bookCfgs.Count)
            {
                bookGo.SetActive(true);
                var bookCfg = bookCfgs[curBookIndex];
                GEntryBook geBook = bookGo.GetComponent<GEntryBook>();
                ClickListener.Get(bookGo).onClick = (GameObject obj) =>
                {
                    ViewMgr.Ins.ShowTopView<BookInfo>(bookCfg.id);
                };
                SetBookSprite( geBook.m_bookImage, bookCfg.image);
                SetLabelText(geBook.txt_auther, bookCfg.auther);
                SetLabelText(geBook.txt_name, bookCfg.name);
                float height = geBook.txt_name.GetComponent<Text>().preferredHeight;
                Vector3 pos = geBook.txt_name.GetComponent<RectTransform>().anchoredPosition3D;
                // Places the author below the name by the name's preferred height, so long names
                // push it down.
                geBook.txt_auther.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(pos.x, pos.y - height, pos.z);
                
                SetCorner(geBook.m_corner, bookCfg.id);
            }
            else
            {
                bookGo.SetActive(false);
            }
            
        }
        

    }
    

    protected override void onHide(string childView = null)
    {
        Messager.onClickBackEvent -= OnClickBack;
    }

    protected override void onDestroy()
    {

    }

    /// <summary>
    /// Confirming closes the app; this runs only while the view is shown, between onShow and
    /// onHide.
    /// </summary>
    void OnClickBack()
    {
        MessageBox.Show("是否退出", () =>
        {
            AndroidInterface.Ins.CloseApplication();
        });
    }


    /// <summary>
    /// Fields come from fixed GameObjectData slots whose order must match the prefab.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData gameObjectData = this.gameObject.GetComponent<GameObjectData>();
        m_levelPanel = gameObjectData.GameObjects[0].gameObject;
        m_cell = View.AddComponentIfNotExist<GEntryBookTop>(gameObjectData.GameObjects[1].gameObject);
        m_dropDownBook = gameObjectData.GameObjects[2].gameObject;
        m_banner1 = gameObjectData.GameObjects[3].gameObject;
        m_banner2 = gameObjectData.GameObjects[4].gameObject;
        btn_class = gameObjectData.GameObjects[5].gameObject;
        btn_my = gameObjectData.GameObjects[6].gameObject;
        btn_levelGo = gameObjectData.GameObjects[7].gameObject;
        m_banner1Select = gameObjectData.GameObjects[8].gameObject;
        m_banner1UnSelect = gameObjectData.GameObjects[9].gameObject;
        m_banner2Select = gameObjectData.GameObjects[10].gameObject;
        m_banner2UnSelect = gameObjectData.GameObjects[11].gameObject;
        m_books = gameObjectData.GameObjects[12].gameObject;
        scp_books = gameObjectData.GameObjects[13].gameObject;
        m_banner3 = gameObjectData.GameObjects[14].gameObject;
        m_banner3UnSelect = gameObjectData.GameObjects[15].gameObject;
        m_banner3Select = gameObjectData.GameObjects[16].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
