/*
 * Pulls the name and status texts and five buttons out of GameObjectData by index on wake, after
 * base View setup, then registers the view with ViewMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class teacher_geren: View 
{
GameObject txt_name;
GameObject btn_info;
GameObject txt_status;
GameObject btn_createClass;
GameObject btn_setting;
GameObject btn_about;
GameObject btn_back;

protected override void Awake()
{
base.Awake();
var vd = this.gameObject.GetComponent<GameObjectData>();
// The list needs at least seven entries in this order, or indexing throws.
txt_name = vd.GameObjects[0].gameObject;
btn_info = vd.GameObjects[1].gameObject;
txt_status = vd.GameObjects[2].gameObject;
btn_createClass = vd.GameObjects[3].gameObject;
btn_setting = vd.GameObjects[4].gameObject;
btn_about = vd.GameObjects[5].gameObject;
btn_back = vd.GameObjects[6].gameObject;
ViewMgr.Ins.addView(this);
}
}
