/*
 * Looks up the five text children of a review record row by their direct child names when the
 * component wakes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GReviewRecord: MonoBehaviour
{
public GameObject txt_name;
public GameObject txt_phoneNumber;
public GameObject txt_reviewerName;
public GameObject txt_status;
public GameObject txt_time;

/// <summary>
/// Each name must match a direct child exactly, or .gameObject throws on the null Find result.
/// </summary>
private void Awake()
{
txt_name = transform.Find("txt_name").gameObject;
txt_phoneNumber = transform.Find("txt_phoneNumber").gameObject;
txt_reviewerName = transform.Find("txt_reviewerName").gameObject;
txt_status = transform.Find("txt_status").gameObject;
txt_time = transform.Find("txt_time").gameObject;
}
}
