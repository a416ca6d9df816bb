/*
 * Shows one book's details and its list of stages, switching between a book tab and a stage tab.
 * onShow takes the book id and fills the book tab from BookCfg. The stage tab rebuilds a scroll
 * list whose cells are filled by FillStage from StageMgr's lock and pass records. While shown, the
 * view listens for finished stages and refreshes the list and the remaining count. Each cell and
 * its go button open the ChuangGuan view for that stage. For students, replaying a stage that
 * already has a record first asks for confirmation, and the leaf balance is checked.
 */
using UnityEngine;
using System;

public class BookInfo : View {
    private cfg.BookCfg bookCfg;
    private UIScrollPanel stageScroll;
    private int bookId;

    /// <summary>
    /// Tab label colours: both labels are set to the grey, then the active one is set to the green.
    /// </summary>
    Color unSelectedColor = new Color(0.4f, 0.4f, 0.4f, 1.0f);
    Color selectedColor = new Color(0.2f, 0.8f, 0.6f, 1.0f);

    /// <summary>
    /// Empties the stage list at start; cells are only built when the stage tab opens or a stage
    /// finishes.
    /// </summary>
    protected override void onInit() {
        stageScroll = scp_levelInfo.GetComponent<UIScrollPanel>();
        stageScroll.Clear();

        ClickListener.Get(btn_return).onClick = (GameObject go)=>{
            Hide();
        };
        ClickListener.Get(btn_quitTip).onClick = (GameObject go)=>{
            m_leafNotEnough.SetActive(false);
        };
        ClickListener.Get(btn_bookDetail).onClick = OnClickBookDetail;
        ClickListener.Get(btn_levelDetail).onClick = OnClickLevelDetail;
    }

    /// <summary>
    /// Greys both tab labels, then recolours the given one, so only the active tab label looks
    /// selected.
    /// </summary>
    void UpdateButtonColor(GameObject go) {
        View.SetLabelColor(txt_bookBtn, unSelectedColor);
        View.SetLabelColor(txt_stageBtn, unSelectedColor);
        View.SetLabelColor(go, selectedColor);
    }

    /// <summary>
    /// The subscription is made on every show and removed in onHide, so it is only live while
    /// visible. param must be a boxed int book id. With null, the previous book's data and tab
    /// state stay as they were.
    /// </summary>
    protected override void onShow(object param = null, string childView = null) {
        m_leafNotEnough.SetActive(false);
        StageEvent.onFinishStage += OnFinishStage;
        if (param != null) {
            bookId = (int)param;

            bookCfg = cfg.BookCfg.Get(bookId);
            FillBookInfo();

            m_bookInfoPanel.SetActive(true);
            m_levelInfoPanel.SetActive(false); 
            View.SetCheckbox(btn_bookDetail, true);  
            UpdateButtonColor(txt_bookBtn);
        }
    }

    /// <summary>
    /// Rebuilds every cell so the lock, pass, score and time shown reflect the finished stage. Only
    /// students get the remaining count refreshed.
    /// </summary>
    void OnFinishStage() {
        stageScroll.Clear();
        stageScroll.Reset(bookCfg.stageIds.Count, FillStage, null);
       
        if (Singleton<LoginMgr>.Ins.loginUserType == cyvalix.online.msg.UserType.STUDENT) {
            int remain = Singleton<StageMgr>.Ins.GetRemainSnail(bookCfg.id);
            View.SetLabelText(txt_snailRemain, remain.ToString());
            m_hasRemain.SetActive(remain > 0);
        }
    }

    void FillBookInfo() { 
        View.SetLabelText(txt_bookName, bookCfg.name);
        View.SetLabelText(txt_auther, bookCfg.auther.Trim());
        // Formats the count with one decimal and appends a unit character, e.g. 12.34 is shown as
        // "12.3" followed by that character.
        View.SetLabelText(txt_bookFontCount, string.Format("{0:0.0}", bookCfg.number) + "万");
        View.SetLabelText(txt_bookFactory, bookCfg.factory);
        View.SetLabelText(txt_bookSimpleInfo, bookCfg.info);
        View.SetLabelText(txt_recommendReason, bookCfg.recommendReason);

        // Hidden copies of the intro and recommendation text exist only so their preferred heights
        // can be measured.
        View.SetLabelText(txt_bookHide, bookCfg.info);
        View.SetLabelText(txt_recommendHide, bookCfg.recommendReason);

        txt_bookHide.SetActive(false);
        txt_recommendHide.SetActive(false);

        // Sizes each scroll content area to the measured text height, so the full text can be
        // scrolled.
        float height = txt_bookHide.GetComponent<UnityEngine.UI.Text>().preferredHeight;
        m_introContent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        
        height = txt_recommendHide.GetComponent<UnityEngine.UI.Text>().preferredHeight;
        m_recommandContent.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        View.SetBookSprite(m_bookDetailImage, bookCfg.image);
        View.SetLabelText(txt_stageNumber, bookCfg.stageIds.Count);
        View.SetCorner(m_corner, bookCfg.id);

        // The remaining count is only shown to students; for other users the indicator is hidden.
        if (Singleton<LoginMgr>.Ins.loginUserType == cyvalix.online.msg.UserType.STUDENT) {
            int remain = Singleton<StageMgr>.Ins.GetRemainSnail(bookCfg.id);
            View.SetLabelText(txt_snailRemain, remain.ToString());
            m_hasRemain.SetActive(remain > 0);
        } else {
            m_hasRemain.SetActive(false);
        }
    }

    /// <summary>
    /// Balances the += in onShow; without it each later show would add another handler.
    /// </summary>
    protected override void onHide(string childView = null) {
        StageEvent.onFinishStage -= OnFinishStage;
    }

	protected override void onDestroy () {
	}

    void OnClickBookDetail(GameObject go) {
        m_bookInfoPanel.SetActive(true);
        m_levelInfoPanel.SetActive(false);
        go.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        UpdateButtonColor(txt_bookBtn);
    }

    /// <summary>
    /// Rebuilds the list every time the stage tab is opened, with one cell per entry in
    /// bookCfg.stageIds.
    /// </summary>
    void OnClickLevelDetail(GameObject go) {
        m_bookInfoPanel.SetActive(false);
        m_levelInfoPanel.SetActive(true);
        go.GetComponent<UnityEngine.UI.Toggle>().isOn = true;
        UpdateButtonColor(txt_stageBtn);
        stageScroll.Clear();
        stageScroll.Reset(bookCfg.stageIds.Count, FillStage, null);
    }

    /// <summary>
    /// Called by the scroll panel for each visible cell; index selects the stage id from
    /// bookCfg.stageIds.
    /// </summary>
    private void FillStage(GameObject cell, int index) {
        int stageId = bookCfg.stageIds[index];
        cfg.StageCfg stageCfg = cfg.StageCfg.Get(stageId);
        GStageInfo stageInfo = cell.GetComponent<GStageInfo>();

        View.SetLabelText(stageInfo.txt_stageDes, stageCfg.des);
        // BookMgr's index is zero-based, so 1 is added for display, e.g. 0 is shown as "1".
        View.SetLabelText(stageInfo.txt_stageIndex, string.Empty + (Singleton<BookMgr>.Ins.GetStageIndex(stageId) + 1));

        // Locked stages show the lock images and no go button. Unlocked stages with no record, or
        // a record that is not passed, show the go button. Passed stages show score and time
        // instead.
        if (Singleton<StageMgr>.Ins.IsStageLocked(stageId)) {
            stageInfo.m_lock.SetActive(true);
            stageInfo.btn_go.SetActive(false);
            stageInfo.m_lockImg.SetActive(true);
            stageInfo.m_unlockImg.SetActive(false);
        } else {
            stageInfo.m_lock.SetActive(false);
            stageInfo.m_lockImg.SetActive(false);
            stageInfo.m_unlockImg.SetActive(true);
            cyvalix.cls.msg.StageInfo userStageInfo = Singleton<StageMgr>.Ins.GetStageInfo(stageId);
            if (userStageInfo == null || !userStageInfo.pass) {
                stageInfo.btn_go.SetActive(true);
                stageInfo.m_time.SetActive(false);
            } else {
                stageInfo.btn_go.SetActive(false);
                stageInfo.m_time.SetActive(true);
                // Score as a share of the stage's question count, e.g. 8 of 10 gives 80.0%. Values
                // above 100 are capped, e.g. 12 of 10 shows 100.0%.
                float percent = userStageInfo.score * 100.0f / stageCfg.questionIds.Count;
                if (percent > 100) {
                    percent = 100;
                }
                View.SetLabelText(stageInfo.txt_percent, string.Empty + string.Format("{0:0.0}", percent) + "%");
                View.SetLabelText(stageInfo.txt_time, GetTimeStr(userStageInfo.time));
            }
        }

        // Non-students go straight to the stage. For students, a locked stage does nothing. Any
        // existing record, passed or not, triggers a replay prompt costing REPEAT_STAGE_LEAF
        // leaves. The balance is only compared when the prompt is confirmed; if it is too low, the
        // leaf tip is shown instead of opening the stage.
        ClickListener.Get(cell).onClick = (GameObject go) => {
            if (Singleton<LoginMgr>.Ins.IsStudent()) {
                cyvalix.cls.msg.StageInfo userStageInfo = Singleton<StageMgr>.Ins.GetStageInfo(stageId);
                if (Singleton<StageMgr>.Ins.IsStageLocked(stageId)) {
                    return;
                }

                if (userStageInfo != null) {
                    MessageBox.Show("是否消耗" + cfg.Consts.REPEAT_STAGE_LEAF + "片阅芽重新闯关", () => {
                        if (Singleton<LoginMgr>.Ins.leaf >= cfg.Consts.REPEAT_STAGE_LEAF) {
                            ViewMgr.Ins.ShowTopView<ChuangGuan>(stageId);
                        } else {
                            m_leafNotEnough.SetActive(true);
                        } 
                    }, null);
                } else {
                    ViewMgr.Ins.ShowTopView<ChuangGuan>(stageId);
                }
            } else {
                ViewMgr.Ins.ShowTopView<ChuangGuan>(stageId);
            }
        };

        // The go button skips the replay prompt; it is only active on unlocked stages that are not
        // passed.
        ClickListener.Get(stageInfo.btn_go).onClick = (GameObject go) => {
            if (Singleton<LoginMgr>.Ins.IsStudent()) {
                cyvalix.cls.msg.StageInfo userStageInfo = Singleton<StageMgr>.Ins.GetStageInfo(stageId);
                if (Singleton<StageMgr>.Ins.IsStageLocked(stageId)) {
                    return;
                }

                ViewMgr.Ins.ShowTopView<ChuangGuan>(stageId);
            } else {
                ViewMgr.Ins.ShowTopView<ChuangGuan>(stageId);
            }
        };
    }

    /// <summary>
    /// Splits seconds into minutes and seconds, omitting zero parts: 125 gives "2'5''", 60 gives
    /// "1'", and 0 gives an empty string.
    /// </summary>
    string GetTimeStr(int time) {
        int min = time / 60;
        int second = time % 60;

        string ret = string.Empty;
        if (min > 0) {
            ret += min + "'";
        }
        if (second > 0) {
            ret += second + "''";
        }

        return ret;
    }

    /// <summary>
    /// UI references, all bound in Awake by their position in the GameObjectData list.
    /// </summary>
    GameObject m_bookInfo;

    GameObject btn_return;

    GameObject txt_bookName;
    GameObject btn_bookDetail;
    GameObject m_bookDetailImage;
    GameObject txt_auther;
    GameObject txt_bookFactory;
    GameObject txt_bookFontCount;

    GameObject btn_levelDetail;
    GameObject m_bookInfoPanel;
    GameObject txt_recommendReason;
    GameObject txt_bookSimpleInfo;
    GameObject m_levelInfoPanel;
    GameObject scp_levelInfo;
    GameObject m_cell;
    GameObject m_hasRemain;
    GameObject txt_snailRemain;
    GameObject txt_stageNumber;
    GameObject[] m_corner;
    GameObject m_cornerObj;
    GameObject m_autumn;
    GameObject m_summer;
    GameObject m_winter;
    GameObject m_spring;
    GameObject m_leafNotEnough;
    GameObject btn_quitTip;
    GameObject txt_bookBtn;
    GameObject txt_stageBtn;
    GameObject scp_intro;
    GameObject m_introContent;
    GameObject scp_recommand;
    GameObject m_recommandContent;
    GameObject txt_bookHide;
    GameObject m_cell_0;
    GameObject txt_recommendHide;
    GStageInfo m_cell_1;

    /// <summary>
    /// Each index must match the order of the object list in GameObjectData. Index 18 provides both
    /// the corner object list and its own object. Index 34 gets a GStageInfo component added if it
    /// has none. The view then registers with ViewMgr.
    /// </summary>
    protected override void Awake () {
        base.Awake ();
        GameObjectData Tdata = this.gameObject.GetComponent<GameObjectData>();

        m_bookInfo = Tdata.GameObjects[0].gameObject;
        btn_return = Tdata.GameObjects[1].gameObject;
        txt_bookName = Tdata.GameObjects[2].gameObject;
        btn_bookDetail = Tdata.GameObjects[3].gameObject;
        m_bookDetailImage = Tdata.GameObjects[4].gameObject;
        txt_auther = Tdata.GameObjects[5].gameObject;
        txt_bookFactory = Tdata.GameObjects[6].gameObject;
        txt_bookFontCount = Tdata.GameObjects[7].gameObject;
        btn_levelDetail = Tdata.GameObjects[8].gameObject;
        m_bookInfoPanel = Tdata.GameObjects[9].gameObject;
        txt_recommendReason = Tdata.GameObjects[10].gameObject;
        txt_bookSimpleInfo = Tdata.GameObjects[11].gameObject;
        m_levelInfoPanel = Tdata.GameObjects[12].gameObject;
        scp_levelInfo = Tdata.GameObjects[13].gameObject;
        m_cell = Tdata.GameObjects[14].gameObject;
        m_hasRemain = Tdata.GameObjects[15].gameObject;
        txt_snailRemain = Tdata.GameObjects[16].gameObject;
        txt_stageNumber = Tdata.GameObjects[17].gameObject;
        m_corner = Tdata.GameObjects[18].gameObject.GetComponent<UIGameObjectList>().objects;
        m_cornerObj = Tdata.GameObjects[18].gameObject;
        m_autumn = Tdata.GameObjects[19].gameObject;
        m_summer = Tdata.GameObjects[20].gameObject;
        m_winter = Tdata.GameObjects[21].gameObject;
        m_spring = Tdata.GameObjects[22].gameObject;
        m_leafNotEnough = Tdata.GameObjects[23].gameObject;
        btn_quitTip = Tdata.GameObjects[24].gameObject;
        txt_bookBtn = Tdata.GameObjects[25].gameObject;
        txt_stageBtn = Tdata.GameObjects[26].gameObject;
        scp_intro = Tdata.GameObjects[27].gameObject;
        m_introContent = Tdata.GameObjects[28].gameObject;
        scp_recommand = Tdata.GameObjects[29].gameObject;
        m_recommandContent = Tdata.GameObjects[30].gameObject;
        txt_bookHide = Tdata.GameObjects[31].gameObject;
        m_cell_0 = Tdata.GameObjects[32].gameObject;
        txt_recommendHide = Tdata.GameObjects[33].gameObject;
        m_cell_1 = View.AddComponentIfNotExist<GStageInfo>(Tdata.GameObjects[34].gameObject);

        ViewMgr.Ins.addView(this);
    }
}
