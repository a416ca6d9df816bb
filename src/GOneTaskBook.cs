using UnityEngine;

public class GOneTaskBook:MonoBehaviour
{
	//===================DO NOT EDIT!You can edit in Code/Data area!===================
	public GameObject m_autumn;
	public GameObject m_bookImage;
	public GameObject[] m_corner;
	public GameObject m_cornerObj;
	public GameObject m_spring;
	public GameObject m_summer;
	public GameObject m_winter;

	private void Awake()
	{
		m_autumn = transform.Find("m_corner/m_autumn").gameObject;
		m_bookImage = transform.Find("m_bookImage").gameObject;
		m_corner = transform.Find("m_corner").gameObject.GetComponent<UIGameObjectList>().objects;
		m_cornerObj = transform.Find("m_corner").gameObject;
		m_spring = transform.Find("m_corner/m_spring").gameObject;
		m_summer = transform.Find("m_corner/m_summer").gameObject;
		m_winter = transform.Find("m_corner/m_winter").gameObject;
	}
}
