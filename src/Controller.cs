/*
 * Drives a back-office panel with a main menu and sub-panels: adding leaf counts to a phone
 * number, reviewing applicants, reading feedback, and viewing add-leaf and review history. Each
 * button sends a request through Client2Gs and shows its panel. The matching server reply arrives
 * through a static handler subscribed in onShow and removed in onHide, so replies are only handled
 * while the view is shown. Each reply is stored in a field and fed to a UIScrollPanel, whose Fill
 * callback maps a cell index back to a record. The second partial part binds the serialized fields
 * from GameObjectData by fixed index in Awake, before onInit uses them.
 */
using System.Collections.Generic;
using UnityEngine;
#pragma warning disable 0109
public partial class Controller : View
{
    /// <summary>
    /// Applicants currently in the teacher list, indexed directly by FillTeacher. It is replaced
    /// wholesale on each SGetAppliers reply and shrunk one entry at a time by OnSUpdateApplier.
    /// </summary>
    List<cyvalix.online.msg.ApplierInfo> list = new List<cyvalix.online.msg.ApplierInfo>();
    /// <summary>
    /// Copy of the last feedback reply. FillFeedback reads it in reverse order.
    /// </summary>
    List<cyvalix.online.msg.Feedback> feedbackList = new List<cyvalix.online.msg.Feedback>();

    protected override void onInit()
    {
        // Each scroll panel component is fetched once and cleared here. The click handlers below
        // clear them again before every new request, so rows from a previous visit never mix with
        // a fresh reply.
        scrollFeedback = scp_feedback.GetComponent<UIScrollPanel>();
        scrollFeedback.Clear();
        scrollAddLeaf = scp_addleafRecord.GetComponent<UIScrollPanel>();
        scrollAddLeaf.Clear();
        scrollReviewRecord = scp_reviewRecord.GetComponent<UIScrollPanel>();
        scrollReviewRecord.Clear();
        uiScrollPanel = scp_teacher.GetComponent<UIScrollPanel>();
        uiScrollPanel.Clear();

        image = m_userimg.GetComponent<UnityEngine.UI.Image>();

        ClickListener.Get(btn_back).onClick = OnClickBack;

        ClickListener.Get(btn_mgrleaf).onClick = delegate(GameObject go)
        {
            ActivePanel(m_leaf);
            SetInputText(inp_phonenumber, string.Empty);
            SetInputText(inp_leafnumber, string.Empty);
        };

        // Resets to the list view, with the detail hidden, before requesting. The rows appear only
        // when OnSGetAppliers runs.
        ClickListener.Get(btn_mgrteacher).onClick = delegate(GameObject go)
        {
            ActivePanel(m_teacher);
            uiScrollPanel.Clear();
            scp_teacher.SetActive(true);
            m_detail.SetActive(false);

            cyvalix.online.msg.CGetAppliers msg = new cyvalix.online.msg.CGetAppliers();
            Client2Gs.Ins.Send(msg, typeof(cyvalix.online.msg.SGetAppliers));
        };

        // Both approve and deny act on selectedApplier, which is set only when a row in the
        // teacher list is clicked. The reply is handled in OnSUpdateApplier.
        ClickListener.Get(btn_prove).onClick = delegate(GameObject go)
        {
            cyvalix.online.msg.CUpdateApplier msg = new cyvalix.online.msg.CUpdateApplier();
            msg.applierId = selectedApplier.roleId;
            msg.approve = true;
            Client2Gs.Ins.Send(msg, typeof(cyvalix.online.msg.SUpdateApplier));
        };

        ClickListener.Get(btn_deny).onClick = delegate(GameObject go)
        {
            cyvalix.online.msg.CUpdateApplier msg = new cyvalix.online.msg.CUpdateApplier();
            msg.applierId = selectedApplier.roleId;
            msg.approve = false;
            Client2Gs.Ins.Send(msg, typeof(cyvalix.online.msg.SUpdateApplier));
        };

        // Unlike the other buttons, this one switches panels by hand rather than through
        // ActivePanel. It also resets the feedback panel to its list state, with the detail
        // closed.
        ClickListener.Get(btn_feedback).onClick = delegate(GameObject go)
        {
            m_main.SetActive(false);
            m_feedback.SetActive(true);
            scp_feedback.SetActive(true);
            m_feedbackDetail.SetActive(false);
            scrollFeedback.Clear();

            cyvalix.online.msg.CGetAllFeedback msg = new cyvalix.online.msg.CGetAllFeedback();
            Client2Gs.Ins.Send(msg, typeof(cyvalix.online.msg.SGetAllFeedback));
        };

        ClickListener.Get(btn_addleafrerord).onClick = delegate(GameObject go)
        {
            ActivePanel(m_addLeafRecord);
            scrollAddLeaf.Clear();

            cyvalix.online.msg.CGetAddLeafRecord msg = new cyvalix.online.msg.CGetAddLeafRecord();
            Client2Gs.Ins.Send(msg, typeof(cyvalix.online.msg.SGetAddLeafRecord));
        };

        ClickListener.Get(btn_reviewRecord).onClick = delegate(GameObject go)
        {
            ActivePanel(m_reviewRecord);
            scrollReviewRecord.Clear();

            cyvalix.online.msg.CGetReviewHistory msg = new cyvalix.online.msg.CGetReviewHistory();
            Client2Gs.Ins.Send(msg, typeof(cyvalix.online.msg.SGetReviewHistory));
        };

        // Validation is ordered: phone number first, then an empty leaf field, then the number
        // format. The first failure stops the handler, and only the first two failures show
        // nothing beyond what their checks display.
        ClickListener.Get(btn_submit).onClick = delegate(GameObject go)
        {
            string phoneNumber = GetInputText(inp_phonenumber);
            if (!Utils.CheckPhoneNum(phoneNumber, true))
            {
                return;
            }

            string strLeaf = GetInputText(inp_leafnumber);
            if (string.IsNullOrEmpty(strLeaf))
            {
                AlertBox.Show(cfg.Consts.TIP_LEAF_IS_EMPTY);
                return;
            }

            int leaf = 0;
            // TryParse rejects both non-numeric text and values beyond int range. For example,
            // "12a" and "99999999999" each fall to the format-error tip.
            if (int.TryParse(strLeaf, out leaf))
            {
                // The send is deferred into the callback given to MessageBox.Show, so no CAddLeaf
                // request is built until that callback runs. phoneNumber and leaf are captured by
                // the closure.
                MessageBox.Show("是否添加阅芽", delegate()
                    {
                        cyvalix.gm.msg.CAddLeaf C = new cyvalix.gm.msg.CAddLeaf();
                        C.phoneNumber = phoneNumber;
                        C.number = leaf;
                        Client2Gs.Ins.Send(C, typeof(cyvalix.gm.msg.SAddLeaf));
                    }, null, null);
            }
            else
            {
                AlertBox.Show(cfg.Consts.TIP_LEAF_FORMAT_ERROR);
            }
        };
    }

    void OnSGetReviewHistory(cyvalix.online.msg.SGetReviewHistory msg)
    {
        // The reply is kept in a field because FillReviewHistory runs per cell after this method
        // returns and needs the list.
        sGetReviewHistory = msg;
        scrollReviewRecord.Clear();
        scrollReviewRecord.Reset(sGetReviewHistory.reviewList.Count, FillReviewHistory, null);
    }

    void FillReviewHistory(GameObject cell, int index)
    {
        // Rows are shown newest-last-in-list first. With 3 records, cell index 0 reads element 2
        // and index 2 reads element 0.
        cyvalix.online.msg.ReviewRecord review = sGetReviewHistory.reviewList[sGetReviewHistory.reviewList.Count - 1 - index];
        GReviewRecord g = cell.GetComponent<GReviewRecord>();
        SetLabelText(g.txt_phoneNumber, review.phoneNumber);
        SetLabelText(g.txt_time, Utils.ConvertJavaTime(review.time));
        SetLabelText(g.txt_name, review.name);
        SetLabelText(g.txt_reviewerName, review.reviewerName);
        SetLabelText(g.txt_status, review.approve ? "通过" : "拒绝");
    }

    void OnSGetAddLeafRecord(cyvalix.online.msg.SGetAddLeafRecord msg)
    {
        sGetAddLeafRecord = msg;
        scrollAddLeaf.Clear();
        scrollAddLeaf.Reset(sGetAddLeafRecord.addLeafList.Count, FillAddLeaf, null);
    }

    void FillAddLeaf(GameObject cell, int index)
    {
        // Same reversed mapping as the review history: index 0 shows the final entry of
        // addLeafList.
        cyvalix.online.msg.AddLeafRecord addLeaf = sGetAddLeafRecord.addLeafList[sGetAddLeafRecord.addLeafList.Count - 1 - index];
        GAddLeafRecord g = cell.GetComponent<GAddLeafRecord>();
        SetLabelText(g.txt_phoneNumber, addLeaf.phoneNumber);
        SetLabelText(g.txt_time, Utils.ConvertJavaTime(addLeaf.time));
        SetLabelText(g.txt_leafNumber, addLeaf.number.ToString());
        SetLabelText(g.txt_reviewerName, addLeaf.reviewerName);
    }

    /// <summary>
    /// Handlers are added here and removed in onHide with the same six entries. Keeping the two
    /// lists paired stops a reply being handled twice after the view is shown again.
    /// </summary>
    protected override void onShow(object param = null, string childView = null)
    {
        cyvalix.online.msg.SGetAppliers.handler += OnSGetAppliers;
        cyvalix.gm.msg.SAddLeaf.handler += OnSAddLeaf;
        cyvalix.online.msg.SUpdateApplier.handler += OnSUpdateApplier;
        cyvalix.online.msg.SGetAllFeedback.handler += OnSGetAllFeedback;
        cyvalix.online.msg.SGetReviewHistory.handler += OnSGetReviewHistory;
        cyvalix.online.msg.SGetAddLeafRecord.handler += OnSGetAddLeafRecord;

        // Every visit starts from the main panel, whatever sub-panel was open when the view was
        // last hidden.
        ActivePanel(m_main);
    }

    protected override void onHide(string childView = null)
    {
        cyvalix.online.msg.SGetAppliers.handler -= OnSGetAppliers;
        cyvalix.gm.msg.SAddLeaf.handler -= OnSAddLeaf;
        cyvalix.online.msg.SUpdateApplier.handler -= OnSUpdateApplier;
        cyvalix.online.msg.SGetAllFeedback.handler -= OnSGetAllFeedback;
        cyvalix.online.msg.SGetReviewHistory.handler -= OnSGetReviewHistory;
        cyvalix.online.msg.SGetAddLeafRecord.handler -= OnSGetAddLeafRecord;
    }

    protected override void onDestroy()
    {
    }

    void OnSGetAllFeedback(cyvalix.online.msg.SGetAllFeedback msg)
    {
        feedbackList.Clear();
        // Builds a new list from the reply's collection, so the rows shown no longer depend on the
        // message object.
        feedbackList = new List<cyvalix.online.msg.Feedback>(msg.feedbackList);
        scrollFeedback.Clear();
        scrollFeedback.Reset(feedbackList.Count, FillFeedback, null);
    }

    void FillFeedback(GameObject cell, int index)
    {
        // Reversed like the other history lists: the last feedback in the reply is drawn in the
        // first cell.
        cyvalix.online.msg.Feedback feedback = feedbackList[feedbackList.Count - 1 - index];
        GFeeback g = cell.GetComponent<GFeeback>();
        SetLabelText(g.txt_phoneNumber, feedback.phoneNumber);
        SetLabelText(g.txt_time, Utils.ConvertJavaTime(feedback.time));
        // Assigning onClick with = replaces any handler left from an earlier use of this cell. The
        // closure captures this row's feedback, so the detail shows the row actually clicked.
        ClickListener.Get(cell).onClick = delegate(GameObject go)
        {
            scp_feedback.SetActive(false);
            m_feedbackDetail.SetActive(true);
            SetLabelText(txt_feedbackPhoneNumber, feedback.phoneNumber);
            SetLabelText(txt_feedbackDetail, feedback.content);
        };
    }

    void OnSUpdateApplier(cyvalix.online.msg.SUpdateApplier msg)
    {
        if (msg.approve)
        {
            AlertBox.Show(cfg.Consts.TIP_PROVE);
        }
        else
        {
            AlertBox.Show(cfg.Consts.TIP_DENY);
        }

        // The break directly after Remove matters. Continuing a foreach over a List after changing
        // it would throw on the next iteration.
        foreach (cyvalix.online.msg.ApplierInfo info in list)
        {
            if (info.roleId == msg.applierId)
            {
                list.Remove(info);
                break;
            }
        }

        // The local list is redrawn without a new request: the handled applier is gone, and the
        // view returns from detail to the list.
        uiScrollPanel.Clear();
        uiScrollPanel.Reset(list.Count, FillTeacher, null);
        m_detail.SetActive(false);
        scp_teacher.SetActive(true);
    }

    void OnSAddLeaf(cyvalix.gm.msg.SAddLeaf msg)
    {
        if (msg.success)
        {
            AlertBox.Show(cfg.Consts.TIP_ADD_LEAF_SUCCESS);
        }
        else
        {
            // On failure the server-supplied reason text is shown as is.
            AlertBox.Show(msg.reason);
        }
    }

    void OnSGetAppliers(cyvalix.online.msg.SGetAppliers msg)
    {
        list.Clear();
        // A copy is taken so later removals in OnSUpdateApplier change only this list, not
        // msg.appliers.
        list = new List<cyvalix.online.msg.ApplierInfo>(msg.appliers);
        uiScrollPanel.Clear();
        uiScrollPanel.Reset(list.Count, FillTeacher, null);
    }

    void FillTeacher(GameObject go, int index)
    {
        // Unlike the history lists, applicants are shown in reply order: index 0 is the first
        // applier.
        cyvalix.online.msg.ApplierInfo info = list[index];
        GTeacherInReview m = go.GetComponent<GTeacherInReview>();

        SetLabelText(m.txt_name, info.name);
        SetLabelText(m.txt_phoneNumber, info.phoneNumber);
        ClickListener.Get(go).onClick = delegate(GameObject obj)
        {
            m_detail.SetActive(true);
            scp_teacher.SetActive(false);
            // Recording the clicked row here makes it the target of approve and deny. It is also
            // what the image callback compares against to discard stale downloads.
            selectedApplier = info;
            SetLabelText(txt_detailName, info.name);
            SetLabelText(txt_detailPhoneNumber, info.phoneNumber);
            SetLabelText(txt_detailSchoolName, info.schoolName);
            SetLabelText(txt_detailProvince, cfg.RegionCfg.Get(info.provinceId).regionName);
            SetLabelText(txt_detailSex, info.male ? "男" : "女");
            // The photo and hint are reset before any new load, so a previous applicant's image or
            // message never shows for this one.
            m_userimg.SetActive(false);
            SetLabelText(txt_hint, string.Empty);
            if (!info.uploadimg)
            {
                SetLabelText(txt_hint, "用户还未上传证件照");
            }
            else
            {
                // The ID photo is fetched over HTTPS by roleId, separately from the game
                // server connection; the answer arrives later in OnLoadImg, unless another row
                // has been opened since.
                string url = "https://www.appserver.example/user_img/" + info.roleId + ".png";
                m_userimg.SetActive(false);
                HttpUtil.Get(url, delegate(byte[] response) { if (selectedApplier == info) OnLoadImg(response); });
            }
        };
    }

    void OnLoadImg(byte[] response)
    {
        // A null response is treated as a failed download: only the hint changes, and the image
        // stays hidden.
        if (response == null)
        {
            SetLabelText(txt_hint, "加载图片出错");
            return;
        }

        m_userimg.SetActive(true);
        int width = 300;
        int height = 300;
        // The 300x300 size is only initial. LoadImage resizes the texture to the decoded image,
        // which is why the sprite rect below reads texture.width and height.
        Texture2D texture = new Texture2D(width, height);
        texture.LoadImage(response);
        // A pivot of (0.5, 0.5) centres the sprite.
        Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));

        image.sprite = sp;
    }

    /// <summary>
    /// Hides all six top-level panels and then shows the one given, so exactly one of them is
    /// active afterwards. m_detail and m_feedbackDetail are not touched here.
    /// </summary>
    void ActivePanel(GameObject go)
    {
        m_main.SetActive(false);
        m_leaf.SetActive(false);
        m_teacher.SetActive(false);
        m_feedback.SetActive(false);
        m_addLeafRecord.SetActive(false);
        m_reviewRecord.SetActive(false);
        go.SetActive(true);
    }

    /// <summary>
    /// Branch order decides where back leads. The main panel hides the whole view. An open applier
    /// detail closes before the teacher panel is considered, so back returns to the list. The
    /// feedback detail is likewise tested before m_feedback.
    /// </summary>
    void OnClickBack(GameObject go)
    {
        if (m_main.activeSelf)
        {
            Hide();
        }
        else if (m_detail.activeSelf)
        {
            m_detail.SetActive(false);
            scp_teacher.SetActive(true);
        }
        else if (m_leaf.activeSelf || m_teacher.activeSelf || m_reviewRecord.activeSelf || m_addLeafRecord.activeSelf)
        {
            ActivePanel(m_main);
        }
        else if (m_feedbackDetail.activeSelf)
        {
            m_feedbackDetail.SetActive(false);
            scp_feedback.SetActive(true);
        }
        else if (m_feedback.activeSelf)
        {
            m_feedback.SetActive(false);
            m_main.SetActive(true);
        }
    }
}

partial class Controller
{
    #region EXPORTED 
    private UIScrollPanel uiScrollPanel;
    /// <summary>
    /// Set on row click in FillTeacher. It is read by the approve and deny buttons and by the photo
    /// callback's staleness check.
    /// </summary>
    private cyvalix.online.msg.ApplierInfo selectedApplier;
    private UnityEngine.UI.Image image;
    private UIScrollPanel scrollFeedback;
    private UIScrollPanel scrollAddLeaf;
    private UIScrollPanel scrollReviewRecord;
    /// <summary>
    /// Last review-history reply, kept for FillReviewHistory.
    /// </summary>
    private cyvalix.online.msg.SGetReviewHistory sGetReviewHistory;
    /// <summary>
    /// Last add-leaf-record reply, kept for FillAddLeaf.
    /// </summary>
    private cyvalix.online.msg.SGetAddLeafRecord sGetAddLeafRecord;
    #endregion

    #region EXPOSED FIELDS
    [SerializeField]
    GameObject btn_back;
    [SerializeField]
    GameObject m_main;
    [SerializeField]
    GameObject btn_mgrleaf;
    [SerializeField]
    GameObject btn_mgrteacher;
    [SerializeField]
    GameObject m_leaf;
    [SerializeField]
    GameObject inp_phonenumber;
    [SerializeField]
    GameObject inp_leafnumber;
    [SerializeField]
    GameObject m_teacher;
    [SerializeField]
    GameObject scp_teacher;
    [SerializeField]
    GTeacherInReview m_cell;
    [SerializeField]
    GameObject m_detail;
    [SerializeField]
    GameObject txt_detailPhoneNumber;
    [SerializeField]
    GameObject txt_detailName;
    [SerializeField]
    GameObject txt_detailProvince;
    [SerializeField]
    GameObject txt_detailSchoolName;
    [SerializeField]
    GameObject btn_prove;
    [SerializeField]
    GameObject btn_deny;
    [SerializeField]
    GameObject btn_submit;
    [SerializeField]
    GameObject txt_hint;
    [SerializeField]
    GameObject txt_detailSex;
    [SerializeField]
    GameObject m_userimg;
    [SerializeField]
    GameObject btn_feedback;
    [SerializeField]
    GameObject m_feedback;
    [SerializeField]
    GameObject scp_feedback;
    [SerializeField]
    GameObject m_feedbackDetail;
    [SerializeField]
    GameObject txt_feedbackPhoneNumber;
    [SerializeField]
    GameObject txt_feedbackDetail;
    [SerializeField]
    GameObject btn_reviewRecord;
    [SerializeField]
    GameObject btn_addleafrerord;
    [SerializeField]
    GFeeback m_cell_0;
    [SerializeField]
    GameObject m_reviewRecord;
    [SerializeField]
    GameObject scp_reviewRecord;
    [SerializeField]
    GReviewRecord m_cell_1;
    [SerializeField]
    GameObject m_addLeafRecord;
    [SerializeField]
    GameObject scp_addleafRecord;
    [SerializeField]
    GAddLeafRecord m_cell_2;
    #endregion

    /// <summary>
    /// Each field is bound by position in GameObjectData.GameObjects, so indices 0 to 35 must match
    /// the order of that list on the object. The four cell fields get their components added if
    /// absent.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData objectData = gameObject.GetComponent<GameObjectData>();
        btn_back = objectData.GameObjects[0].gameObject;
        m_main = objectData.GameObjects[1].gameObject;
        btn_mgrleaf = objectData.GameObjects[2].gameObject;
        btn_mgrteacher = objectData.GameObjects[3].gameObject;
        m_leaf = objectData.GameObjects[4].gameObject;
        inp_phonenumber = objectData.GameObjects[5].gameObject;
        inp_leafnumber = objectData.GameObjects[6].gameObject;
        m_teacher = objectData.GameObjects[7].gameObject;
        scp_teacher = objectData.GameObjects[8].gameObject;
        m_cell = View.AddComponentIfNotExist<GTeacherInReview>(objectData.GameObjects[9].gameObject);
        m_detail = objectData.GameObjects[10].gameObject;
        txt_detailPhoneNumber = objectData.GameObjects[11].gameObject;
        txt_detailName = objectData.GameObjects[12].gameObject;
        txt_detailProvince = objectData.GameObjects[13].gameObject;
        txt_detailSchoolName = objectData.GameObjects[14].gameObject;
        btn_prove = objectData.GameObjects[15].gameObject;
        btn_deny = objectData.GameObjects[16].gameObject;
        btn_submit = objectData.GameObjects[17].gameObject;
        txt_hint = objectData.GameObjects[18].gameObject;
        txt_detailSex = objectData.GameObjects[19].gameObject;
        m_userimg = objectData.GameObjects[20].gameObject;
        btn_feedback = objectData.GameObjects[21].gameObject;
        m_feedback = objectData.GameObjects[22].gameObject;
        scp_feedback = objectData.GameObjects[23].gameObject;
        m_feedbackDetail = objectData.GameObjects[24].gameObject;
        txt_feedbackPhoneNumber = objectData.GameObjects[25].gameObject;
        txt_feedbackDetail = objectData.GameObjects[26].gameObject;
        btn_reviewRecord = objectData.GameObjects[27].gameObject;
        btn_addleafrerord = objectData.GameObjects[28].gameObject;
        m_cell_0 = View.AddComponentIfNotExist<GFeeback>(objectData.GameObjects[29].gameObject);
        m_reviewRecord = objectData.GameObjects[30].gameObject;
        scp_reviewRecord = objectData.GameObjects[31].gameObject;
        m_cell_1 = View.AddComponentIfNotExist<GReviewRecord>(objectData.GameObjects[32].gameObject);
        m_addLeafRecord = objectData.GameObjects[33].gameObject;
        scp_addleafRecord = objectData.GameObjects[34].gameObject;
        m_cell_2 = View.AddComponentIfNotExist<GAddLeafRecord>(objectData.GameObjects[35].gameObject);
        // Registration with ViewMgr comes last, after every field is bound.
        ViewMgr.Ins.addView(this);
    }
}
