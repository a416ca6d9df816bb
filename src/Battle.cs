/*
 * Inspector-assigned transforms for buildings and two separate lists of soldier positions.
 */
using UnityEngine;

public class Battle : MonoBehaviour
{
    public Transform[] buildings;
    public Transform[] soldierPosList1;
    public Transform[] soldierPosList2;
}
