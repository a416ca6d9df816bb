/*
 * Shows a view with a back button that hides it and a phone label that, when clicked, dials the
 * number taken from the label's own text. Awake binds both objects by their position in the
 * GameObjectData list and registers the view with ViewMgr.
 */
using UnityEngine;

public class About :View {
    GameObject btn_back;
    GameObject txt_phone;

    string phoneNumber = string.Empty;
    protected override void onInit() {
        phoneNumber = txt_phone.GetComponent<UnityEngine.UI.Text>().text;
        // Keeps the text from its first '0' character onward, so any prefix before the number is
        // dropped.
        int index = phoneNumber.IndexOf('0');
        phoneNumber = phoneNumber.Substring(index);
        ClickListener.Get(btn_back).onClick = (GameObject go)=>{
            Hide();  
        };    
        ClickListener.Get(txt_phone).onClick = (GameObject go)=>{
            AndroidInterface.Ins.MakePhoneCall(phoneNumber);
        };
    }

    protected override void onShow (object param = null, string childView = null)
    {
    }

    protected override void onHide (string childView = null)
    {
    }

    protected override void onDestroy ()
    {
    }

    protected override void Awake ()
    {
        base.Awake ();
        GameObjectData Tdata = this.gameObject.GetComponent<GameObjectData>();
        btn_back = Tdata.GameObjects[0].gameObject;
        txt_phone = Tdata.GameObjects[1].gameObject;
        ViewMgr.Ins.addView(this);

    }

}
