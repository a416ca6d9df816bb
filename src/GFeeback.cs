using UnityEngine;

public class GFeeback:MonoBehaviour
{
	//===================DO NOT EDIT!You can edit in Code/Data area!===================
	public GameObject txt_phoneNumber;
	public GameObject txt_time;

	private void Awake()
	{
		txt_phoneNumber = transform.Find("txt/txt_phoneNumber").gameObject;
		txt_time = transform.Find("txt_time").gameObject;
	}
}
