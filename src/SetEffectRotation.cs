/*
 * Pins this object's world rotation to the set Euler angles on Awake and on every frame,
 * overriding any parent rotation.
 */
using UnityEngine;

public class SetEffectRotation : MonoBehaviour
{

    public Vector3 rotation = new Vector3(0, 0, 0);

    void Awake()
    {
        this.gameObject.transform.eulerAngles = rotation;
    }

    void Update()
    {
        this.gameObject.transform.eulerAngles = rotation;
    }
}
