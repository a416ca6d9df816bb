/*
 * Caches a task list cell's button, finished and ongoing images, and name text from its direct
 * children on wake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GTaskMgrCell: MonoBehaviour
{
public GameObject btn_;
public GameObject m_finishImg;
public GameObject m_ongoingImg;
public GameObject txt_taskName;

private void Awake()
{
btn_ = transform.Find("btn_").gameObject;
m_finishImg = transform.Find("m_finishImg").gameObject;
m_ongoingImg = transform.Find("m_ongoingImg").gameObject;
txt_taskName = transform.Find("txt_taskName").gameObject;
}
}
