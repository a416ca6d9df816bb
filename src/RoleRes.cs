/*
 * Holds Inspector references to a role's body, head, weapon and skinned mesh renderers.
 */
using UnityEngine;

public class RoleRes : MonoBehaviour {

	public Transform Body;
	public Transform Head;
	public Transform Weapon;
	public SkinnedMeshRenderer[] Renderers;
}
