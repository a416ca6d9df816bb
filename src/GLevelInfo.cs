using UnityEngine;

public class GLevelInfo:MonoBehaviour
{
	//===================DO NOT EDIT!You can edit in Code/Data area!===================
	public GameObject btn_go;
	public GameObject m_lock;
	public GameObject txt_stageDes;
	public GameObject txt_stageId;

	private void Awake()
	{
		btn_go = transform.Find("GameObject/btn_go").gameObject;
		m_lock = transform.Find("GameObject/m_lock").gameObject;
		txt_stageDes = transform.Find("GameObject/txt_stageDes").gameObject;
		txt_stageId = transform.Find("GameObject/Image (1)/txt_stageId").gameObject;
	}
}
