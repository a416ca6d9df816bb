/*
 * Lists the student's reading tasks under two tabs. onShow loads the ongoing and closed lists from
 * StageMgr and starts on the ongoing tab. Each tab button and its label call ShowBookStatus, which
 * stores the chosen tab in showClosed, toggles the empty-list hints and rebuilds the scroll panel.
 * FillCell then reads showClosed to pick which list each cell comes from.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class StudentTask : View
{
    /// <summary>
    /// Shared by ShowBookStatus and FillCell; it decides which list the cells are filled from.
    /// </summary>
    private bool showClosed = false;
    private UIScrollPanel scpTask;
    private List<cyvalix.cls.msg.ReadStatus> onGoingTasks = new List<cyvalix.cls.msg.ReadStatus>();
    private List<cyvalix.cls.msg.ReadStatus> closedTasks = new List<cyvalix.cls.msg.ReadStatus>();
    private GameObject btn_ongoingTasks;
    private GameObject btn_closedTasks;
    private GameObject btn_return;
    private GameObject txt_noTaskHint;
    private GameObject txt_noFinishTask;
    private GameObject scp_books;
    private GStudentTask m_cell;
    private GameObject txt_ongoing;
    private GameObject txt_finish;
    Color c = new Color(51f, 204f, 153f, 255f);


    protected override void onInit()
    {
        scpTask = scp_books.GetComponent<UIScrollPanel>();
        scpTask.Clear();

        ClickListener.Get(btn_return).onClick = (GameObject go) =>
        {
            Hide();
        };

        // Each tab button and its text label share one handler, so clicking either toggles the
        // same checkboxes.
        ClickListener.Get(btn_closedTasks).onClick = OnClickFinish;
        ClickListener.Get(txt_finish).onClick = OnClickFinish;
        ClickListener.Get(btn_ongoingTasks).onClick = OnClickOnGoing;        
        ClickListener.Get(txt_ongoing).onClick = OnClickOnGoing;

    }

    void OnClickFinish(GameObject go)
    {
        View.SetCheckbox(btn_closedTasks, true);
        View.SetCheckbox(btn_ongoingTasks, false);
        ShowBookStatus(true);
    }

    void OnClickOnGoing(GameObject go)
    {
        View.SetCheckbox(btn_closedTasks, false);
        View.SetCheckbox(btn_ongoingTasks, true);
        ShowBookStatus(false);
    }

    protected override void onShow(object param = null, string childView = null)
    {
        View.SetCheckbox(btn_ongoingTasks, true);
        View.SetCheckbox(btn_closedTasks, false);
        txt_ongoing.GetComponent<Selectable>().Select();
        // Reloaded on every show: GetReadTask(true) feeds the ongoing list and GetReadTask(false)
        // feeds the closed list.
        onGoingTasks = Singleton<StageMgr>.Ins.GetReadTask(true);
        closedTasks = Singleton<StageMgr>.Ins.GetReadTask(false);
        ShowBookStatus(false);
    }

    protected override void onHide(string childView = null)
    {

    }

    protected override void onDestroy()
    {

    }

    void ShowBookStatus(bool closed)
    {
        // Set before Reset because FillCell reads it for every cell it fills.
        showClosed = closed;
        if (showClosed)
        {
            // Only the current tab's hint can be visible, and it shows when that tab's list is
            // empty.
            txt_noFinishTask.SetActive(closedTasks.Count == 0);
            txt_noTaskHint.SetActive(false);
        }
        else
        {
            txt_noFinishTask.SetActive(false);
            txt_noTaskHint.SetActive(onGoingTasks.Count == 0);
        }

        scpTask.Clear();
        int count = showClosed ? closedTasks.Count : onGoingTasks.Count;
        scpTask.Reset(count, FillCell);
    }

    void FillCell(GameObject go, int index)
    {
        cyvalix.cls.msg.ReadStatus rs = showClosed ? closedTasks[index] : onGoingTasks[index];
        GStudentTask g = go.GetComponent<GStudentTask>();
        cfg.BookCfg bookCfg = cfg.BookCfg.Get(rs.bookId);
        View.SetBookSprite(g.m_bookImage, bookCfg.image);
        View.SetCorner(g.m_corner, bookCfg.id);
        // Assigning onClick replaces any earlier handler, so a cell that is filled again opens
        // only its current book.
        ClickListener.Get(g.gameObject).onClick = (GameObject obj) => {
            ViewMgr.Ins.ShowView<BookInfo>(bookCfg.id);
        };
        if (showClosed)
        {
            g.m_ongoing.SetActive(false);
            g.m_closed.SetActive(true);
        }
        else
        {
            g.m_ongoing.SetActive(true);
            g.m_closed.SetActive(false);
            // Only ongoing cells show a count, taken from StageMgr.GetRemainSnail for the cell's
            // book.
            View.SetLabelText(g.txt_snailNum, Singleton<StageMgr>.Ins.GetRemainSnail(bookCfg.id).ToString());
        }
    }


    protected override void Awake()
    {
        base.Awake();
        GameObjectData gd = gameObject.GetComponent<GameObjectData>();

        // These indices must follow the order of the GameObjectData list.
        btn_ongoingTasks = gd.GameObjects[0].gameObject;
        btn_closedTasks = gd.GameObjects[1].gameObject;
        btn_return = gd.GameObjects[2].gameObject;
        txt_noTaskHint = gd.GameObjects[3].gameObject;
        txt_noFinishTask = gd.GameObjects[4].gameObject;
        scp_books = gd.GameObjects[5].gameObject;
        m_cell = View.AddComponentIfNotExist<GStudentTask>(gd.GameObjects[6].gameObject);
        txt_ongoing = gd.GameObjects[7].gameObject;
        txt_finish= gd.GameObjects[8].gameObject;
        ViewMgr.Ins.addView(this);
    }

}
