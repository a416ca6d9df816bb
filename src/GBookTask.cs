using UnityEngine;

public class GBookTask:MonoBehaviour
{
	//===================DO NOT EDIT!You can edit in Code/Data area!===================
	public GameObject btn_getToggle;
	public GameObject btn_see;
	public GameObject m_autumn;
	public GameObject m_bookImage;
	public GameObject[] m_corner;
	public GameObject m_cornerObj;
	public GameObject m_selectImg;
	public GameObject m_spring;
	public GameObject m_summer;
	public GameObject m_unselectImg;
	public GameObject m_winter;

	private void Awake()
	{
		btn_getToggle = transform.Find("btn_getToggle").gameObject;
		btn_see = transform.Find("btn_see").gameObject;
		m_autumn = transform.Find("m_corner/m_autumn").gameObject;
		m_bookImage = transform.Find("m_bookImage").gameObject;
		m_corner = transform.Find("m_corner").gameObject.GetComponent<UIGameObjectList>().objects;
		m_cornerObj = transform.Find("m_corner").gameObject;
		m_selectImg = transform.Find("m_selectImg").gameObject;
		m_spring = transform.Find("m_corner/m_spring").gameObject;
		m_summer = transform.Find("m_corner/m_summer").gameObject;
		m_unselectImg = transform.Find("m_unselectImg").gameObject;
		m_winter = transform.Find("m_corner/m_winter").gameObject;
	}
}
