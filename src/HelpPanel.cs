/*
 * Help dialog view. Awake looks up its child objects by position in a GameObjectData component and
 * registers the view with ViewMgr. onInit makes the OK button hide the view.
 */
using UnityEngine;
using UnityEngine.UI;
public class HelpPanel : View {
    #region declar
    private GameObject m_mask;
    private GameObject scp_help;
    private GameObject m_content;
    private GameObject txt_help;
    private GameObject txt_title;
    private GameObject btn_ok;
    #endregion
    #region inherit
    protected override void onInit()
    {
        // Relies on btn_ok, which Awake sets from the GameObjectData list.
        ClickListener.Get(btn_ok).onClick = delegate (GameObject o)
        {
            Hide();
        };
    }
    protected override void onShow(object param = null, string childView = null)
    {
    }
    protected override void onHide(string childView = null)
    {
    }
    protected override void onDestroy()
    {
    }
    protected override void Awake()
    {
        base.Awake();
        // The list order must match this mapping: 0 m_mask, 1 scp_help, 2 m_content, 3 txt_help, 4
        // txt_title, 5 btn_ok. A list shorter than six entries throws here.
        GameObjectData data = base.gameObject.GetComponent<GameObjectData>();
        m_mask = data.GameObjects[0].gameObject;
        scp_help = data.GameObjects[1].gameObject;
        m_content = data.GameObjects[2].gameObject;
        txt_help = data.GameObjects[3].gameObject;
        txt_title = data.GameObjects[4].gameObject;
        btn_ok = data.GameObjects[5].gameObject;
        ViewMgr.Ins.addView(this);
    }
    #endregion
}
