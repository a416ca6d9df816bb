using UnityEngine;

public class GClassTaskCell:MonoBehaviour
{
	//===================DO NOT EDIT!You can edit in Code/Data area!===================
	public GameObject btn_detail;
	public GameObject m_snail;
	public GameObject txt_desc;
	public GameObject txt_finish;
	public GameObject txt_taskName;
	public GameObject txt_taskRemain;

	private void Awake()
	{
		btn_detail = transform.Find("btn_detail").gameObject;
		m_snail = transform.Find("m_snail").gameObject;
		txt_desc = transform.Find("txt_desc").gameObject;
		txt_finish = transform.Find("txt_finish").gameObject;
		txt_taskName = transform.Find("txt_taskName").gameObject;
		txt_taskRemain = transform.Find("m_snail/txt_taskRemain").gameObject;
	}
}
