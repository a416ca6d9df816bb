/*
 * Holds one class entry's apply button, name, snail badge and text fields, found on wake by paths
 * relative to the entry's own root.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GStudentCllassDetailCell: MonoBehaviour
{
public GameObject btn_apply;
public GameObject m_className;
public GameObject m_snail;
public GameObject txt_classId;
public GameObject txt_schoolName;
public GameObject txt_snailCount;
public GameObject txt_studentCount;
public GameObject txt_wait;

/// <summary>
/// Same children as GSearchClass but without the outer 'GameObject' node, so the two prefabs'
/// hierarchies are not interchangeable.
/// </summary>
private void Awake()
{
btn_apply = transform.Find("btn_apply").gameObject;
m_className = transform.Find("m_className").gameObject;
m_snail = transform.Find("m_snail").gameObject;
txt_classId = transform.Find("Text (1)/txt_classId").gameObject;
txt_schoolName = transform.Find("txt_schoolName").gameObject;
txt_snailCount = transform.Find("m_snail/txt_snailCount").gameObject;
txt_studentCount = transform.Find("renshu (1)/txt_studentCount").gameObject;
txt_wait = transform.Find("txt_wait").gameObject;
}
}
