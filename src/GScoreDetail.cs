/*
 * Finds the source, green number, red number and time text children by direct name on wake, for
 * later code to fill.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GScoreDetail: MonoBehaviour
{
public GameObject txt_from;
public GameObject txt_numberGreen;
public GameObject txt_numberRed;
public GameObject txt_time;

private void Awake()
{
txt_from = transform.Find("txt_from").gameObject;
txt_numberGreen = transform.Find("txt_numberGreen").gameObject;
txt_numberRed = transform.Find("txt_numberRed").gameObject;
txt_time = transform.Find("txt_time").gameObject;
}
}
