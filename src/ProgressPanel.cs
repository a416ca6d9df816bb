/*
 * Cycles a set of frame objects as a looping animation while the panel is shown, and hides the
 * panel after a timeout. Awake takes the frames from the first GameObjectData entry and registers
 * with ViewMgr; onShow starts the cycle and schedules myHide.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ProgressPanel : View
{
    private GameObject[] m_pics;
    private GameObject m_picsObj;

    public ProgressPanel() : base() { }

    protected override void onInit()
    {

    }

    protected override void onShow(object param = null, string childView = null)
    {
        var can = GetComponent<Canvas>();
        if (can != null)
        {
            can.sortingOrder = 100;
        }
        StopAllCoroutines();
        StartCoroutine(ShowAnimation());
        // Cancelling first makes a repeated show restart the timeout instead of stacking hides.
        CancelInvoke("myHide");
        if (param != null)
        {
            // param is unboxed as seconds; with no param the panel hides after 15 seconds.
            float time = (float)param;
            Invoke("myHide", time);
        }
        else
        {
            Invoke("myHide", 15f);
        }
    }

    protected override void onHide(string childView = null)
    {
        StopAllCoroutines();
    }

    protected override void onDestroy()
    {

    }

    private void myHide()
    {
        Hide();
    }

    private IEnumerator ShowAnimation()
    {
        int index = 0;
        while (true){
            // With 4 frames, index runs 0,1,2,3,0, showing one frame every 0.15 seconds.
            index %= m_pics.Length;
            for(int i = 0; i < m_pics.Length;i++){
                m_pics[i].gameObject.SetActive(i == index);
            }
            index++;
            yield return new WaitForSeconds(0.15f);
        }
    }

    protected override void Awake()
    {
        base.Awake();
        var data = gameObject.GetComponent<GameObjectData>();
        m_pics = data.GameObjects[0].gameObject.GetComponent<UIGameObjectList>().objects;
        m_picsObj = data.GameObjects[0].gameObject;

        ViewMgr.Ins.addView(this);
    }
}
