using UnityEngine;

public class FowUnit : MonoBehaviour
{
    public float rov;           // 视野范围

    private Transform mTras;    // 缓存transform
    private FOW.Unit mUnit;     // 实际使用的单位

    // 关键的配置
    public bool moveable = true;

    /// <summary>
    /// The unit is created on the first enable and reused afterwards. FOW.Ins must already be set
    /// by then.
    /// </summary>
    private void OnEnable()
    {
        if (mTras == null)
        {
            mTras = transform;
            mUnit = new FOW.Unit();
            mUnit.rov = this.rov;
            mUnit.pos = mTras.position;
            mUnit.moveable = this.moveable;
        }
        FOW.Ins.AddUnit(mUnit);
    }

    private void OnDisable()
    {
        if (FOW.Ins != null)
        {
            FOW.Ins.RemoveUnit(mUnit);
        }
    }
    
    private void OnDestroy()
    {
        if (FOW.Ins != null && mUnit != null)
        {
            FOW.Ins.RemoveUnit(mUnit);
            mUnit = null;
        }
    }

    /// <summary>
    /// The worker reads these fields on its next pass.
    /// </summary>
    private void LateUpdate()
    {
        mUnit.rov = this.rov;
        mUnit.pos = mTras.position;
    }

    /// <summary>
    /// 设置可移动性
    /// </summary>
    public void SetMoveable(bool canMove)
    {
        if (moveable == canMove)
        {
            return;
        }

        moveable = canMove;
        if (mUnit != null)
        {
            mUnit.moveable = moveable;

            // Removing and then adding makes the worker see the change. Removals are processed
            // first, so the unit stays registered once. An inactive unit is not registered, and
            // OnEnable adds it later.
            if (isActiveAndEnabled)
            {
                FOW.Ins.RemoveUnit(mUnit);
                FOW.Ins.AddUnit(mUnit);
            }
        }
    }
}
