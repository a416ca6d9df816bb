/*
 * Asks for an email address and requests an export of one class and task's data to it. onShow
 * reads the ids from a ShowArg, subscribes to SExportData replies and clears the input. Submit
 * sends CExportData only for non-empty input, and the reply shows a success or error alert.
 */
using UnityEngine;

public class ExportData : View
{
    /// <summary>
    /// onShow casts param with as, so it must be a ShowArg; any other value gives null.
    /// </summary>
    public class ShowArg
    {
        public int classId;
        public int taskId;
    }

    int classId;
    int taskId;

    GameObject btn_return;
    GameObject inp_email;
    GameObject btn_submit;


    protected override void onInit()
    {
        ClickListener.Get(btn_return).onClick = (GameObject go) =>
        {
            Hide();
        };
        
        ClickListener.Get(btn_submit).onClick = (GameObject go) =>
        {
            string email = GetInputText(inp_email);

            // Null or empty input shows a tip and sends nothing.
            if (string.IsNullOrEmpty(email))
            {
                AlertBox.Show(cfg.Consts.TIP_EMAIL_IS_EMPTY);
            }
            else
            {
                cyvalix.cls.msg.CExportData cExportData = new cyvalix.cls.msg.CExportData();
                cExportData.classId = classId;
                cExportData.taskId = taskId;
                cExportData.email = email;
                
                Client2Gs.Ins.Send(cExportData, typeof(cyvalix.cls.msg.SExportData));
            }
        };
    }
    
    protected override void onShow(object param = null, string childView = null)
    {
        ShowArg arg = (param as ShowArg);
        classId = arg.classId;
        taskId = arg.taskId;

        cyvalix.cls.msg.SExportData.handler += OnSExportData;
        
        SetInputText(inp_email, string.Empty);
    }

    /// <summary>
    /// Removes the handler added in onShow, so replies after hiding show no alert.
    /// </summary>
    protected override void onHide(string childView = null)
    {
        cyvalix.cls.msg.SExportData.handler -= OnSExportData;
    }
    
    void OnSExportData(cyvalix.cls.msg.SExportData msg)
    {
        if (msg.success)
        {
            AlertBox.Show(cfg.Consts.TIP_SEND_EMAIL_SUCCESS);
        }
        else
        {
            AlertBox.Show(cfg.Consts.TIP_REQUEST_ERROR);
        }
    }

    protected override void onDestroy()
    {

    }


    protected override void Awake()
    {
        base.Awake();
        GameObjectData gameObjectData = this.gameObject.GetComponent<GameObjectData>();
        btn_return = gameObjectData.GameObjects[0].gameObject;
        inp_email = gameObjectData.GameObjects[1].gameObject;
        btn_submit = gameObjectData.GameObjects[2].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
