/*
 * Gathers a student's class list on wake: it reads the entries from a UIGameObjectList, pairs each
 * with a GStudentCllassDetailCell, then finds the header and the empty-list tip.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using System.Collections.Generic;



public class GStudentClass: MonoBehaviour
{
public GameObject[] m_classList;
public GameObject m_classListObj;
public List<GStudentCllassDetailCell> m_classListlist = new List<GStudentCllassDetailCell>();
public GameObject m_head;
public GameObject m_noClassTip;
public GameObject txt_head;

private void Awake()
{
m_classList = transform.Find("m_classList").gameObject.GetComponent<UIGameObjectList>().objects;
m_classListObj = transform.Find("m_classList").gameObject;
// The cell list starts empty, so cell i always matches entry i of m_classList.
for (var i=0; i < m_classList.Length; i++)
{
m_classListlist.Add(View.AddComponentIfNotExist<GStudentCllassDetailCell>( m_classList[i].gameObject));
}
m_head = transform.Find("m_head").gameObject;
m_noClassTip = transform.Find("m_noClassTip").gameObject;
txt_head = transform.Find("m_head/txt_head").gameObject;
}
}
