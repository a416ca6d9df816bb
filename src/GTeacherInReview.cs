/*
 * Finds the name text and, under a 'txt' node, the phone number text on wake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GTeacherInReview: MonoBehaviour
{
public GameObject txt_name;
public GameObject txt_phoneNumber;

private void Awake()
{
txt_name = transform.Find("txt_name").gameObject;
txt_phoneNumber = transform.Find("txt/txt_phoneNumber").gameObject;
}
}
