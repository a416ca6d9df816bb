/*
 * Shows the student's score history. Each show hides the list, subscribes to SGetScoreDetail and
 * sends a request. The reply fills the scroll panel in the reverse of the reply's order, and
 * hiding the view unsubscribes.
 */
using UnityEngine;

public class StudentScore : View
{
    private UIScrollPanel uiScrollPanel;
    private cyvalix.cls.msg.SGetScoreDetail sGetScoreDetail;

    private GameObject btn_back;
    private GameObject scp_;
    private GScoreDetail m_cell;
    private GameObject txt_leafNumber;

    protected override void onInit()
    {
        ClickListener.Get(btn_back).onClick = (GameObject go) =>
        {
            Hide();
        };
    }

    protected override void onShow(object param = null, string childView = null)
    {
        uiScrollPanel = scp_.GetComponent<UIScrollPanel>();
        // Stays hidden until OnSGetScoreDetail fills the list and reactivates it.
        scp_.SetActive(false);
        View.SetLabelText(txt_leafNumber, "阅芽 " + Singleton<LoginMgr>.Ins.leaf);

        // Paired with the -= in onHide, so each show leaves exactly one subscription.
        cyvalix.cls.msg.SGetScoreDetail.handler += OnSGetScoreDetail;
        cyvalix.cls.msg.CGetScoreDetail cmsg = new cyvalix.cls.msg.CGetScoreDetail();
        Client2Gs.Ins.Send(cmsg, typeof(cyvalix.cls.msg.SGetScoreDetail));
    }

    protected override void onHide(string childView = null)
    {
        cyvalix.cls.msg.SGetScoreDetail.handler -= OnSGetScoreDetail;
    }

    protected override void onDestroy()
    {

    }

    void OnSGetScoreDetail(cyvalix.cls.msg.SGetScoreDetail msg)
    {
        scp_.SetActive(true);
        sGetScoreDetail = msg;
        uiScrollPanel.Clear();

        uiScrollPanel.Reset(msg.scoreDetail.Count, (GameObject cell, int index) =>
        {
            GScoreDetail gDetail = cell.GetComponent<GScoreDetail>();
            // Cells read the list from the end. Example: with 5 entries, index 0 shows element 4
            // and index 4 shows element 0.
            cyvalix.cls.msg.ScoreDetail detail = sGetScoreDetail.scoreDetail[sGetScoreDetail.scoreDetail.Count - index - 1];
            View.SetLabelText(gDetail.txt_from, detail.from);

            // Only positive amounts go green with a plus sign. Zero and negative amounts show red
            // as they are, so 0 shows as a red "0".
            if (detail.number > 0)
            {
                View.SetLabelText(gDetail.txt_numberGreen, "+" + detail.number);
                gDetail.txt_numberGreen.SetActive(true);
                gDetail.txt_numberRed.SetActive(false);
            }
            else
            {
                View.SetLabelText(gDetail.txt_numberRed, detail.number.ToString());
                gDetail.txt_numberGreen.SetActive(false);
                gDetail.txt_numberRed.SetActive(true);
            }

            View.SetLabelText(gDetail.txt_time, Utils.ConvertJavaTime(detail.time));
        });
    }

    protected override void Awake()
    {
        base.Awake();
        GameObjectData gd = gameObject.GetComponent<GameObjectData>();
        btn_back = gd.GameObjects[0].gameObject;
        scp_ = gd.GameObjects[1].gameObject;
        m_cell = View.AddComponentIfNotExist<GScoreDetail>(gd.GameObjects[2].gameObject);
        txt_leafNumber = gd.GameObjects[3].gameObject;
        ViewMgr.Ins.addView(this);
    }

}
