/*
 * Holds a particle GameObject reference set in the Inspector, with no behavior.
 */
using UnityEngine;

public class ParticalControl : MonoBehaviour
{
    public GameObject m_particle;
}
