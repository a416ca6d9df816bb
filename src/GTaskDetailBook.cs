/*
 * Caches a task detail book's image, season corners, selection marker, and finish and snail groups
 * on wake, with the correct-rate text inside m_finish and the snail text inside m_woniu.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GTaskDetailBook: MonoBehaviour
{
public GameObject m_autumn;
public GameObject m_bookImg;
public GameObject[] m_corner;
public GameObject m_cornerObj;
public GameObject m_finish;
public GameObject m_selected;
public GameObject m_spring;
public GameObject m_summer;
public GameObject m_winter;
public GameObject m_woniu;
public GameObject txt_correctPersent;
public GameObject txt_snail;

private void Awake()
{
m_autumn = transform.Find("m_corner/m_autumn").gameObject;
m_bookImg = transform.Find("m_bookImg").gameObject;
// m_corner must carry a UIGameObjectList; its array is kept alongside the season children found by
// name and the container object itself.
m_corner = transform.Find("m_corner").gameObject.GetComponent<UIGameObjectList>().objects;
m_cornerObj = transform.Find("m_corner").gameObject;
m_finish = transform.Find("m_finish").gameObject;
m_selected = transform.Find("m_selected").gameObject;
m_spring = transform.Find("m_corner/m_spring").gameObject;
m_summer = transform.Find("m_corner/m_summer").gameObject;
m_winter = transform.Find("m_corner/m_winter").gameObject;
m_woniu = transform.Find("m_woniu").gameObject;
txt_correctPersent = transform.Find("m_finish/pingjun (1)/txt_correctPersent").gameObject;
txt_snail = transform.Find("m_woniu/txt_snail").gameObject;
}
}
