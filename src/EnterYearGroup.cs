using UnityEngine;

public class EnterYearGroup:MonoBehaviour
{
	//===================DO NOT EDIT!You can edit in Code/Data area!===================
	public GameObject txt_enterYear;

	private void Awake()
	{
		txt_enterYear = transform.Find("txt_enterYear").gameObject;
	}
}
