using System.Collections.Generic;
using UnityEngine;

public class GEntryBookTop:MonoBehaviour
{
	//===================DO NOT EDIT!You can edit in Code/Data area!===================
	public GameObject[] m_bookList;
	public GameObject m_bookListObj;

	private void Awake()
	{
		m_bookList = transform.Find("m_bookList").gameObject.GetComponent<UIGameObjectList>().objects;
		m_bookListObj = transform.Find("m_bookList").gameObject;

        for (int i = 0; i < m_bookList.Length; i++)
        {
            m_bookListlist.Add(View.AddComponentIfNotExist<GEntryBook>(m_bookList[i].gameObject));
        }
	}

    public List<GEntryBook> m_bookListlist = new List<GEntryBook>();
}
