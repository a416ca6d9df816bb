/*
 * Holds a list of GameObjects that can be edited in the inspector.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectData : MonoBehaviour
{
    public List<GameObject> GameObjects = new List<GameObject>();
}
