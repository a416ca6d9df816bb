/*
 * Stores a parent object and a height set in the Inspector, with no behavior.
 */
using UnityEngine;

public class ScrollButtonGroup : MonoBehaviour
{
    public GameObject parent;
    public int height;
}
