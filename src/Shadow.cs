/*
 * Registers this object with ShadowMgr.Ins while it is enabled, so its position and radius feed
 * the shared shadow mesh. A ShadowMgr must already exist when this is enabled.
 */
using UnityEngine;

public class Shadow : MonoBehaviour
{
    Transform mTrans;
    public float radius = 1;

    void Awake()
    {
        mTrans = transform;
    }

    void OnEnable()
    {
        ShadowMgr.Ins.AddShadow(this);
    }

    void OnDisable()
    {
        if (ShadowMgr.Ins != null)
        {
            ShadowMgr.Ins.RemoveShadow(this);
        }
    }

    public Vector3 Pos
    {
        get
        {
            return mTrans.position;
        }
    }
}
