using UnityEngine;

/// <summary>
/// Every field is set in the Inspector; no code here assigns or validates them.
/// </summary>
public class BuildingRes : MonoBehaviour
{
    public int id;
    /// <summary>
    /// 阴影
    /// </summary>
    public GameObject shadow;
    /// <summary>
    /// 建筑头顶位置
    /// </summary>
    public Transform head;
    /// <summary>
    /// 建筑发射攻击的特效位置
    /// </summary>
    public Transform attackPos;
    /// <summary>
    /// 所有特效
    /// </summary>
    public GameObject[] effects;
    /// <summary>
    /// 建筑的shader-材质
    /// </summary>
    public Renderer meshRenderer;
}
