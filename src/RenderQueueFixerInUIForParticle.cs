/*
 * Makes an effect draw above its parent Canvas by adding order to that canvas's sortingOrder. A UI
 * effect gets its own overriding Canvas and a non-blocking GraphicRaycaster. A 3D effect has the
 * sum written to every child Renderer's sortingOrder. OnEnable applies this unless isLoad is set;
 * in that case the caller must call SettingOrder.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class RenderQueueFixerInUIForParticle : MonoBehaviour
{

    [SerializeField]
    private int order;
    public bool isLoad = false;
    public bool isUI = true;

    private void OnEnable()
    {
        if(!isLoad)
            StartSetting();
    }

    public void SettingOrder()
    {
        StartSetting();
    }

    public void StartSetting()
    {
        var parentCanvas = GameConst.FindInParents<Canvas>(this.gameObject);

        // Without a parent Canvas, nothing is changed.
        if (null == parentCanvas)
            return;
        var parentOrder = parentCanvas.sortingOrder;
        if (isUI)//****是UI特效进行的操作
        {
            var c = this.GetComponent<Canvas>();
            if (c == null) c = this.gameObject.AddComponent<Canvas>();
            c.overrideSorting = true;

            c.sortingOrder = order + parentOrder;

            var raycast = this.GetComponent<GraphicRaycaster>();
            if (raycast == null) raycast = this.gameObject.AddComponent<GraphicRaycaster>();
            raycast.blockingObjects = GraphicRaycaster.BlockingObjects.None;
        }
        else//**3D特效
        {
            var renderers = this.GetComponentsInChildren<Renderer>();
            foreach (var v in renderers) v.sortingOrder = parentCanvas.sortingOrder + order;
        }
    }
}
