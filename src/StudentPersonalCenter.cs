/*
 * Runs the student's personal-center screen. Awake takes its widgets from GameObjectData by fixed
 * index and registers the view with ViewMgr. onInit wires each button either to hide this view or
 * to open another one, and onShow writes the current login name each time the view appears.
 */
using UnityEngine;

public class StudentPersonalCenter : View
{
    private GameObject txt_name;
    private GameObject btn_task;
    private GameObject btn_score;
    private GameObject btn_about;
    private GameObject btn_setting;
    private GameObject btn_back;
    private GameObject btn_info;
    private GameObject m_studentImg;
    private GameObject btn_class;
    private GameObject btn_my;
    private GameObject btn_levelGo;
    protected override void onInit()
    {
        // Assigning with = replaces any earlier handler on the button instead of adding to it.
        ClickListener.Get(btn_back).onClick = (GameObject go) =>
        {
            Hide();
        };

        ClickListener.Get(btn_about).onClick = (GameObject go) =>
        {
            ViewMgr.Ins.ShowView<About>();
        };

        ClickListener.Get(btn_setting).onClick = (GameObject go) =>
        {
            ViewMgr.Ins.ShowView<Settings>();
        };

        ClickListener.Get(btn_info).onClick = (GameObject go) =>
        {
            ViewMgr.Ins.ShowView<InfoPanel>();
        };

        ClickListener.Get(btn_score).onClick = (GameObject go) =>
        {
            ViewMgr.Ins.ShowView<StudentScore>();
        };

        ClickListener.Get(btn_task).onClick = (GameObject go) =>
        {
            ViewMgr.Ins.ShowView<StudentTask>();
        };

		ClickListener.Get(btn_class).onClick = (GameObject go) =>
		{
			ViewMgr.Ins.ShowView<StudentClass>();
		};

        ClickListener.Get(btn_levelGo).onClick = (GameObject go) =>
        {
            ViewMgr.Ins.ShowView<ChuangGuanEntry>();
        };
    }

    protected override void onShow(object param = null, string childView = null)
    {
        // Read on every show, so a changed name appears without rebuilding the view.
        View.SetLabelText(txt_name, Singleton<LoginMgr>.Ins.name);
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
        // These indices must match the order of the GameObjects list on the component; reordering
        // that list rebinds these fields.
        GameObjectData gd = gameObject.GetComponent<GameObjectData>();
        txt_name = gd.GameObjects[0].gameObject;
        btn_task = gd.GameObjects[1].gameObject;
        btn_score = gd.GameObjects[2].gameObject;
        btn_about = gd.GameObjects[3].gameObject;
        btn_setting = gd.GameObjects[4].gameObject;
        btn_back = gd.GameObjects[5].gameObject;
        btn_info = gd.GameObjects[6].gameObject;
        m_studentImg = gd.GameObjects[7].gameObject;
        btn_class = gd.GameObjects[8].gameObject;
        btn_my = gd.GameObjects[9].gameObject;
        btn_levelGo = gd.GameObjects[10].gameObject;

        ViewMgr.Ins.addView(this);
    }
}
