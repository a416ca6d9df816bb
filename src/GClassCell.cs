using UnityEngine;

public class GClassCell:MonoBehaviour
{
	//===================DO NOT EDIT!You can edit in Code/Data area!===================
	public GameObject btn_get;
	public GameObject m_className;
	public GameObject m_redPoint;
	public GameObject m_snail;
	public GameObject txt_classId;
	public GameObject txt_get;
	public GameObject txt_schoolName;
	public GameObject txt_snailCount;
	public GameObject txt_studentCount;

	private void Awake()
	{
		btn_get = transform.Find("btn_get").gameObject;
		m_className = transform.Find("m_className").gameObject;
		m_redPoint = transform.Find("renshu/m_redPoint").gameObject;
		m_snail = transform.Find("m_snail").gameObject;
		txt_classId = transform.Find("Text/txt_classId").gameObject;
		txt_get = transform.Find("btn_get/txt_get").gameObject;
		txt_schoolName = transform.Find("txt_schoolName").gameObject;
		txt_snailCount = transform.Find("m_snail/txt_snailCount").gameObject;
		txt_studentCount = transform.Find("renshu/txt_studentCount").gameObject;
	}
}
