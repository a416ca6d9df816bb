using UnityEngine;

public class GAddLeafRecord:MonoBehaviour
{
	//===================DO NOT EDIT!You can edit in Code/Data area!===================
	public GameObject txt_leafNumber;
	public GameObject txt_phoneNumber;
	public GameObject txt_reviewerName;
	public GameObject txt_time;

	private void Awake()
	{
		txt_leafNumber = transform.Find("txt_leafNumber").gameObject;
		txt_phoneNumber = transform.Find("txt_phoneNumber").gameObject;
		txt_reviewerName = transform.Find("txt_reviewerName").gameObject;
		txt_time = transform.Find("txt_time").gameObject;
	}
}
