/*
 * Runs a settings screen made of a main panel and account, Q&A, about and feedback sub-panels.
 * Each sub-panel button hides the main panel and shows its panel, and each panel's quit button
 * reverses this. onShow resets to the main panel every time. Feedback text is sent as CFeedback.
 * The SFeedback reply is handled only while the view is shown, because the handler is added in
 * onShow and removed in onHide. The quit button closes the Client2Gs connection and returns to the
 * login panel.
 */
using UnityEngine;

public class Settings : View {
    GameObject btn_back;
    GameObject btn_account;
    GameObject btn_feedback;
    GameObject btn_about;
    GameObject btn_update;
    GameObject btn_quit;
    GameObject m_account;
    GameObject btn_quitaccount;
    GameObject txt_phoneMumber;
    GameObject m_about;
    GameObject btn_quitabout;
    GameObject m_feedback;
    GameObject btn_quitfeedback;
    GameObject btn_submit;
    GameObject m_input;
    GameObject m_update;
    GameObject m_main;
    GameObject txt_number;
    GameObject m_qa;
    GameObject btn_quitqa;
    GameObject scp_qa;
    GameObject m_content;
    GameObject txt_help;
    GameObject btn_qa;

    /// <summary>
    /// Used only as the denominator in the character counter label.
    /// </summary>
    readonly int MAX_LENGTH = 200;
   

    /// <summary>
    /// The input change listener is added once here, not in onShow, so it is never registered
    /// twice.
    /// </summary>
    protected override void onInit() {
        ClickListener.Get(btn_back).onClick = (GameObject go)=>{
            Hide();  
        };
        ClickListener.Get(btn_about).onClick = (GameObject go)=>{
            ViewMgr.Ins.ShowView<About>();
        };
        ClickListener.Get(btn_quitabout).onClick = (GameObject go)=>{
            m_main.SetActive(true);
            m_about.SetActive(false);
        };
        ClickListener.Get(btn_account).onClick = (GameObject go)=>{
            m_main.SetActive(false);
            m_account.SetActive(true);
        };
        ClickListener.Get(btn_quitaccount).onClick= (GameObject go)=>{
            m_main.SetActive(true);
            m_account.SetActive(false);
        };
        ClickListener.Get(btn_qa).onClick = (GameObject go)=>{
            m_main.SetActive(false);
            m_qa.SetActive(true);
        };
        // Opening feedback clears the input and resets the counter to "0/200".
        ClickListener.Get(btn_feedback).onClick = (GameObject go)=>{
            m_main.SetActive(false);
            m_feedback.SetActive(true);
            m_input.SetActive(true);
            View.SetInputText(m_input, string.Empty);
            View.SetLabelText(txt_number, "0/" + MAX_LENGTH);
        };
        ClickListener.Get(btn_quitqa).onClick = (GameObject go)=>{
            m_main.SetActive(true);
            m_qa.SetActive(false);
        };

        ClickListener.Get(btn_quitfeedback).onClick = (GameObject go)=>{
            m_main.SetActive(true);
            m_feedback.SetActive(false);
        };
        // Closes the connection and drops queued messages before showing the login panel, so none
        // are sent under the old login.
        ClickListener.Get(btn_quit).onClick = (GameObject go)=>{
            Client2Gs.Ins.Close();
            Client2Gs.Ins.CleanPendingMessage();
            ViewMgr.Ins.ShowView<LoginPanel>();
        };
      
        // Empty input only raises an alert; otherwise the text is sent, and the SFeedback reply
        // shows the confirmation through OnSFeedBack.
        ClickListener.Get(btn_submit).onClick = (GameObject go)=>{
            string text = View.GetInputText(m_input);
            if (!string.IsNullOrEmpty(text)) {
                cyvalix.online.msg.CFeedback msg = new cyvalix.online.msg.CFeedback();
                msg.feedback = text;
                Client2Gs.Ins.Send(msg, typeof(cyvalix.online.msg.SFeedback));
            } else {
                AlertBox.Show("内容为空");
            }
        };
        
        UnityEngine.UI.InputField input = m_input.GetComponent<UnityEngine.UI.InputField>();
        input.onValueChanged.AddListener(OnValueChange); 
    }

    /// <summary>
    /// Updates the counter on each edit, e.g. 15 characters gives "15/200".
    /// </summary>
    void OnValueChange(string text){
        View.SetLabelText(txt_number, string.Empty + text.Length + "/" + this.MAX_LENGTH);
    }


    /// <summary>
    /// Starts every show on the main panel with all sub-panels and the update button hidden, and
    /// displays the logged-in user.
    /// </summary>
    protected override void onShow (object param = null, string childView = null)
    {
        btn_update.SetActive(false);
        m_main.SetActive(true);
        m_about.SetActive(false);
        m_account.SetActive(false);
        m_feedback.SetActive(false);
        m_input.SetActive(false);
        m_update.SetActive(false);
        m_qa.SetActive(false);
        View.SetLabelText(txt_phoneMumber, Singleton<LoginMgr>.Ins.loginUser);
        cyvalix.online.msg.SFeedback.handler += OnSFeedBack;
    }

    protected override void onHide (string childView = null)
    {
        cyvalix.online.msg.SFeedback.handler -= OnSFeedBack; 
    }

    protected override void onDestroy ()
    {
    }

    void OnSFeedBack(cyvalix.online.msg.SFeedback msg) {
        AlertBox.Show("已提交");
    }


    /// <summary>
    /// Binds 24 objects by position in the GameObjectData list; the indices must match that list's
    /// order.
    /// </summary>
    protected override void Awake ()
    {
        base.Awake ();
        GameObjectData Tdata = this.gameObject.GetComponent<GameObjectData>();
        btn_back = Tdata.GameObjects[0].gameObject;
        btn_account = Tdata.GameObjects[1].gameObject;
        btn_feedback = Tdata.GameObjects[2].gameObject;
        btn_about = Tdata.GameObjects[3].gameObject;
        btn_update = Tdata.GameObjects[4].gameObject;
        btn_quit = Tdata.GameObjects[5].gameObject;
        m_account = Tdata.GameObjects[6].gameObject;
        btn_quitaccount = Tdata.GameObjects[7].gameObject;
        txt_phoneMumber = Tdata.GameObjects[8].gameObject;
        m_about = Tdata.GameObjects[9].gameObject;
        btn_quitabout = Tdata.GameObjects[10].gameObject;
        m_feedback = Tdata.GameObjects[11].gameObject;
        btn_quitfeedback = Tdata.GameObjects[12].gameObject;
        btn_submit = Tdata.GameObjects[13].gameObject;
        m_input = Tdata.GameObjects[14].gameObject;
        m_update = Tdata.GameObjects[15].gameObject;
        m_main = Tdata.GameObjects[16].gameObject;
        txt_number = Tdata.GameObjects[17].gameObject;
        m_qa = Tdata.GameObjects[18].gameObject;
        btn_quitqa = Tdata.GameObjects[19].gameObject;
        scp_qa = Tdata.GameObjects[20].gameObject;
        m_content = Tdata.GameObjects[21].gameObject;
        txt_help = Tdata.GameObjects[22].gameObject;
        btn_qa = Tdata.GameObjects[23].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
