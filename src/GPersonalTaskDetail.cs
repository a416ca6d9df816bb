/*
 * Caches child objects of a personal task detail row when the component wakes, reaching each one
 * by a fixed hierarchy path under an inner 'GameObject' node.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GPersonalTaskDetail: MonoBehaviour
{
public GameObject btn_detail;
public GameObject m_finish;
public GameObject m_woniu;
public GameObject txt_correctPersent;
public GameObject txt_name;
public GameObject txt_useTime;
public GameObject txt_woniu;

/// <summary>
/// Overwrites any inspector-assigned values; if a child is renamed, Find returns null and
/// .gameObject throws.
/// </summary>
private void Awake()
{
btn_detail = transform.Find("GameObject/btn_detail").gameObject;
m_finish = transform.Find("GameObject/m_finish").gameObject;
m_woniu = transform.Find("GameObject/m_woniu").gameObject;
txt_correctPersent = transform.Find("GameObject/m_finish/pingjun (1)/txt_correctPersent").gameObject;
txt_name = transform.Find("GameObject/txt_name").gameObject;
txt_useTime = transform.Find("GameObject/m_finish/shijian/txt_useTime").gameObject;
txt_woniu = transform.Find("GameObject/m_woniu/txt_woniu").gameObject;
}
}
