/*
 * Binds six book-view objects from GameObjectData by index during Awake, after base View setup,
 * then registers the view with ViewMgr.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class m_book: View 
{
GameObject m_bookImage;
GameObject m_ongoing;
GameObject txt_snailNum;
GameObject m_closed;
GameObject txt_percent;
GameObject txt_time;

protected override void Awake()
{
base.Awake();
var vd = this.gameObject.GetComponent<GameObjectData>();
// Indices 0 to 5 must match the list order in the prefab's GameObjectData.
m_bookImage = vd.GameObjects[0].gameObject;
m_ongoing = vd.GameObjects[1].gameObject;
txt_snailNum = vd.GameObjects[2].gameObject;
m_closed = vd.GameObjects[3].gameObject;
txt_percent = vd.GameObjects[4].gameObject;
txt_time = vd.GameObjects[5].gameObject;
ViewMgr.Ins.addView(this);
}
}
