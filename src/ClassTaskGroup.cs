using UnityEngine;

public class ClassTaskGroup:MonoBehaviour
{
	//===================DO NOT EDIT!You can edit in Code/Data area!===================
	public GameObject txt_des;
	public GameObject txt_taskName;
	public GameObject txt_woniuNum;

	private void Awake()
	{
		txt_des = transform.Find("txt_des").gameObject;
		txt_taskName = transform.Find("txt_taskName").gameObject;
		txt_woniuNum = transform.Find("txt_woniuNum").gameObject;
	}
}
