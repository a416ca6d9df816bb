/*
 * Finds a student's name text, the finished group with its correct-rate and time texts, and the
 * remaining group with its count on wake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GTaskDetailStudent: MonoBehaviour
{
public GameObject m_finish;
public GameObject m_hasRemain;
public GameObject txt_correctPersent;
public GameObject txt_remain;
public GameObject txt_studentName;
public GameObject txt_useTime;

private void Awake()
{
m_finish = transform.Find("m_finish").gameObject;
m_hasRemain = transform.Find("m_hasRemain").gameObject;
// Nested inside m_finish, so it shares that group's visibility.
txt_correctPersent = transform.Find("m_finish/pingjun (1)/txt_correctPersent").gameObject;
txt_remain = transform.Find("m_hasRemain/txt_remain").gameObject;
txt_studentName = transform.Find("txt_studentName").gameObject;
txt_useTime = transform.Find("m_finish/shijian/txt_useTime").gameObject;
}
}
