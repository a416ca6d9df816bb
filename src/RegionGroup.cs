/*
 * Looks up the m_isFather marker and region name children by direct name when the component wakes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class RegionGroup: MonoBehaviour
{
public GameObject m_isFather;
public GameObject m_regionName;

private void Awake()
{
m_isFather = transform.Find("m_isFather").gameObject;
m_regionName = transform.Find("m_regionName").gameObject;
}
}
