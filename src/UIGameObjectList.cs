/*
 * Holds a public, Inspector-editable array of GameObjects and adds no behaviour.
 */
using UnityEngine;

public class UIGameObjectList : MonoBehaviour
{

    public GameObject[] objects;
}
