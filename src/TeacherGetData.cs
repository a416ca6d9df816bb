/*
 * On wake, takes the return button, email input and submit button from a GameObjectData list by
 * position, then registers the view with ViewMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class TeacherGetData: View 
{
GameObject btn_return;
GameObject inp_email;
GameObject btn_submit;

protected override void Awake()
{
base.Awake();
var vd = this.gameObject.GetComponent<GameObjectData>();
btn_return = vd.GameObjects[0].gameObject;
inp_email = vd.GameObjects[1].gameObject;
btn_submit = vd.GameObjects[2].gameObject;
ViewMgr.Ins.addView(this);
}
}
