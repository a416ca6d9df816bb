/*
 * Finds the name text and the txt_new marker among a student row's direct children on wake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;



public class GStudent: MonoBehaviour
{
public GameObject txt_name;
public GameObject txt_new;

private void Awake()
{
txt_name = transform.Find("txt_name").gameObject;
txt_new = transform.Find("txt_new").gameObject;
}
}
