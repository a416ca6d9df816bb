/*
 * Teacher's personal center: a set of buttons that open other views, some of them only for certain
 * login user types read from LoginMgr. onInit wires the click handlers, and onShow refreshes the
 * name, the admin-only button and the teacher status labels each time the view appears. Awake
 * binds slots 0–12 of GameObjectData and registers the view with ViewMgr.
 */
using UnityEngine;

//老师个人中心界面
public class TeacherPersonalCenter : View
{
    //脚本工具生成的代码
    private GameObject txt_name;
    private GameObject btn_info;
    private GameObject btn_createClass;
    private GameObject btn_setting;
    private GameObject btn_about;
    private GameObject btn_back;
    private GameObject m_hint;
    private GameObject btn_mgr;
    private GameObject btn_class;
    private GameObject btn_my;
    private GameObject btn_levelGo;
    private GameObject txt_statusSucc;
    private GameObject txt_statusFail;
    /// <summary>
    /// Back only hides this view and does not open another. Creating a class is allowed for TEACHER
    /// or ADMIN; any other type gets the not-teacher tip.
    /// </summary>
    protected override void onInit()
    {
        ClickListener.Get(btn_back).onClick = (go) => {
            Hide();
        };
        ClickListener.Get(btn_createClass).onClick = (go) => {
            if (Singleton<LoginMgr>.Ins.loginUserType == cyvalix.online.msg.UserType.TEACHER || Singleton<LoginMgr>.Ins.loginUserType == cyvalix.online.msg.UserType.ADMIN)
            {
                ViewMgr.Ins.ShowView<TeacherCreateClassPanel>();
            }
            else
            {
                AlertBox.Show(cfg.Consts.TIP_NOT_TEACHER);
            }
        };
        ClickListener.Get(btn_about).onClick = (go) => {
            ViewMgr.Ins.ShowView<About>();
        };
        ClickListener.Get(btn_setting).onClick = (go) =>
        {
            ViewMgr.Ins.ShowView<Settings>();
        };
        ClickListener.Get(btn_info).onClick = (go) => {
            ViewMgr.Ins.ShowView<InfoPanel>();
        };

        // The ADMIN check is repeated when clicked, separate from onShow, which hides this button
        // for non-admins.
        ClickListener.Get(btn_mgr).onClick = (go) =>
        {
            if (Singleton<LoginMgr>.Ins.loginUserType == cyvalix.online.msg.UserType.ADMIN)
            {
                ViewMgr.Ins.ShowView<Controller>();
            }
        };

        ClickListener.Get(btn_class).onClick = (go) =>
        {
            ViewMgr.Ins.ShowView<TeacherMainPanel>();
        };
        ClickListener.Get(btn_levelGo).onClick = (go) =>
        {
            ViewMgr.Ins.ShowView<ChuangGuanEntry>();
        };
    }

    /// <summary>
    /// TEACHER or ADMIN shows the success status and hides the hint; every other user type shows
    /// the fail status and the hint.
    /// </summary>
    protected override void onShow(object param = null, string childView = null)
    {
        btn_mgr.SetActive(Singleton<LoginMgr>.Ins.loginUserType == cyvalix.online.msg.UserType.ADMIN);
        SetLabelText(txt_name, Singleton<LoginMgr>.Ins.name);
        if (Singleton<LoginMgr>.Ins.loginUserType == cyvalix.online.msg.UserType.TEACHER || Singleton<LoginMgr>.Ins.loginUserType == cyvalix.online.msg.UserType.ADMIN)
        {
            txt_statusFail.SetActive(false);
            txt_statusSucc.SetActive(true);
            m_hint.SetActive(false);
        }else
        {
            txt_statusFail.SetActive(true);
            txt_statusSucc.SetActive(false);
            m_hint.SetActive(true);
        }
    }

    protected override void onHide(string childView = null)
    {

    }


    protected override void onDestroy()
    {
    }

    /// <summary>
    /// Field order must match the prefab's GameObjectData slots 0–12.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        GameObjectData godata = gameObject.GetComponent<GameObjectData>();
        txt_name = godata.GameObjects[0].gameObject;
        btn_info = godata.GameObjects[1].gameObject;
        btn_createClass = godata.GameObjects[2].gameObject;
        btn_setting = godata.GameObjects[3].gameObject;
        btn_about = godata.GameObjects[4].gameObject;
        btn_back = godata.GameObjects[5].gameObject;
        m_hint = godata.GameObjects[6].gameObject;
        btn_mgr = godata.GameObjects[7].gameObject;
        btn_class = godata.GameObjects[8].gameObject;
        btn_my = godata.GameObjects[9].gameObject;
        btn_levelGo = godata.GameObjects[10].gameObject;
        txt_statusSucc = godata.GameObjects[11].gameObject;
        txt_statusFail = godata.GameObjects[12].gameObject;
        ViewMgr.Ins.addView(this);
    }
}
