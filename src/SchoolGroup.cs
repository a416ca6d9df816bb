/*
 * Finds the school name text child by name when the component wakes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class SchoolGroup: MonoBehaviour
{
public GameObject txt_schoolName;

private void Awake()
{
txt_schoolName = transform.Find("txt_schoolName").gameObject;
}
}
