/*
 * Toggles a slider image between two sides when bg is clicked, flipping isOn and mirroring the
 * image 180 degrees around y.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SliderToggle : MonoBehaviour
{
    public Image sliderImage;
    public GameObject bg;
    public bool isOn;
    public float moveDistance;   
    public float speed;
    void Start()
    {       
        ClickListener.Get(bg).onClick = OnClickSliderImage;

        if (isOn)
        {
            sliderImage.transform.localEulerAngles = new Vector3(0, 0, 0);
            // Start places the image at x = -90 or 90, while clicks move it to -moveDistance or
            // moveDistance; the two agree only when moveDistance is 90.
            sliderImage.transform.localPosition = new Vector3(-90, 0, 0);                       
        }
        else
        {
            sliderImage.transform.localEulerAngles = new Vector3(0, 180, 0);
            sliderImage.transform.localPosition = new Vector3(90, 0, 0);
        }
    }

    void OnClickSliderImage(GameObject go)
    {
        // The click handler is removed until the tween finishes, so clicks during the move are
        // ignored.
        ClickListener.Get(bg).onClick = null;
        if (isOn)
        {
            sliderImage.transform.localEulerAngles = new Vector3(0, 180, 0);
            sliderImage.transform.DOLocalMoveX(moveDistance, speed).OnComplete(() =>
            {
                ClickListener.Get(bg).onClick = OnClickSliderImage;
            });
            isOn = false;
        }
        else
        {
            sliderImage.transform.localEulerAngles = new Vector3(0, 0, 0);
            sliderImage.transform.DOLocalMoveX(-moveDistance, speed).OnComplete(() =>
            {
                ClickListener.Get(bg).onClick = OnClickSliderImage;
            });
            isOn = true;
        }        
    }
}
