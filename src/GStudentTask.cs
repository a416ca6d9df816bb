/*
 * Caches a student task book's image, its season corner markers, and the ongoing and closed state
 * groups with their text on wake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GStudentTask: MonoBehaviour
{
public GameObject m_autumn;
public GameObject m_bookImage;
public GameObject m_closed;
public GameObject[] m_corner;
public GameObject m_cornerObj;
public GameObject m_ongoing;
public GameObject m_spring;
public GameObject m_summer;
public GameObject m_winter;
public GameObject txt_percent;
public GameObject txt_snailNum;
public GameObject txt_time;

private void Awake()
{
m_autumn = transform.Find("m_corner/m_autumn").gameObject;
m_bookImage = transform.Find("m_bookImage").gameObject;
m_closed = transform.Find("m_closed").gameObject;
// The m_corner node supplies both the ordered UIGameObjectList array here and, through the
// surrounding paths, the four season children by name; the node must carry that component or this
// line throws.
m_corner = transform.Find("m_corner").gameObject.GetComponent<UIGameObjectList>().objects;
m_cornerObj = transform.Find("m_corner").gameObject;
m_ongoing = transform.Find("m_ongoing").gameObject;
m_spring = transform.Find("m_corner/m_spring").gameObject;
m_summer = transform.Find("m_corner/m_summer").gameObject;
m_winter = transform.Find("m_corner/m_winter").gameObject;
txt_percent = transform.Find("m_closed/percent/txt_percent").gameObject;
txt_snailNum = transform.Find("m_ongoing/txt_snailNum").gameObject;
txt_time = transform.Find("m_closed/time/txt_time").gameObject;
}
}
