/*
 * Caches a class search result row's apply button, name, snail badge and text fields on wake;
 * every path starts under an inner 'GameObject' node, so the row's layout must keep that wrapper.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GSearchClass: MonoBehaviour
{
public GameObject btn_apply;
public GameObject m_className;
public GameObject m_snail;
public GameObject txt_classId;
public GameObject txt_schoolName;
public GameObject txt_snailCount;
public GameObject txt_studentCount;
public GameObject txt_wait;

private void Awake()
{
btn_apply = transform.Find("GameObject/btn_apply").gameObject;
m_className = transform.Find("GameObject/m_className").gameObject;
m_snail = transform.Find("GameObject/m_snail").gameObject;
txt_classId = transform.Find("GameObject/Text (1)/txt_classId").gameObject;
txt_schoolName = transform.Find("GameObject/txt_schoolName").gameObject;
// Lives inside m_snail, so toggling m_snail also shows or hides this count.
txt_snailCount = transform.Find("GameObject/m_snail/txt_snailCount").gameObject;
txt_studentCount = transform.Find("GameObject/renshu (1)/txt_studentCount").gameObject;
txt_wait = transform.Find("GameObject/txt_wait").gameObject;
}
}
