/*
 * Collects a stage entry's button, lock and unlock images, time block and text fields on wake, all
 * reached through the inner 'GameObject' node.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GStageInfo: MonoBehaviour
{
public GameObject btn_go;
public GameObject m_;
public GameObject m_lock;
public GameObject m_lockImg;
public GameObject m_time;
public GameObject m_unlockImg;
public GameObject txt_;
public GameObject txt__0;
public GameObject txt_percent;
public GameObject txt_stageDes;
public GameObject txt_stageIndex;
public GameObject txt_time;

private void Awake()
{
btn_go = transform.Find("GameObject/btn_go").gameObject;
m_ = transform.Find("GameObject/Image (1)/m_").gameObject;
m_lock = transform.Find("GameObject/m_lock").gameObject;
m_lockImg = transform.Find("GameObject/Image (1)/m_lockImg").gameObject;
m_time = transform.Find("GameObject/m_time").gameObject;
m_unlockImg = transform.Find("GameObject/Image (1)/m_unlockImg").gameObject;
// This and txt__0 are both children named txt_; the parent path decides which one each field
// holds, and the _0 suffix only keeps the field names distinct.
txt_ = transform.Find("GameObject/Image (1)/m_unlockImg/txt_").gameObject;
txt__0 = transform.Find("GameObject/Image (1)/m_lockImg/txt_").gameObject;
// Sits under m_time, like txt_time, so it follows that group's visibility.
txt_percent = transform.Find("GameObject/m_time/Text (2)/txt_percent").gameObject;
txt_stageDes = transform.Find("GameObject/txt_stageDes").gameObject;
txt_stageIndex = transform.Find("GameObject/Image (1)/m_/txt_stageIndex").gameObject;
txt_time = transform.Find("GameObject/m_time/Text (3)/txt_time").gameObject;
}
}
