/*
 * Stores a group name string on a GameObject, defaulting to "Group".
 */
using UnityEngine;

public class GroupName : MonoBehaviour {

    public string groupName = "Group";
}
