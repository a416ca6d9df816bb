/*
 * Lays out a row of item objects in a scroll content and snaps the content to whole item slots.
 * setlist must run first: it places the items, wires their clicks, sizes the content and sets
 * isRunning. Once isRunning is set, Update scales each item's first child by its distance from the
 * content origin and hides items that are far away. isupdate and onclick keep a drag snap and a
 * click move from overlapping, and both report the settled index through the OnCenter callback.
 */
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PageOver : MonoBehaviour, IEndDragHandler
{
    public delegate void OnCenter(int index);

    private OnCenter _onCenter;
    public List<GameObject> list = new List<GameObject>();
    public Transform content;
    public RectTransform mContentTransform;
    public GameObject item;
    private List<OnCenter> _callList = new List<OnCenter>();

    private int _current;
    /// <summary>
    /// Onclick subtracts this slot offset; with its value of 1, a click on index i moves the
    /// content to x = -i * ItemWidth.
    /// </summary>
    private int _currentIndex = 1;
    private int _moveItem;

    private float ItemWidth = 0;
    private List<GameObject> golist;
    private List<GameObject> ll = new List<GameObject>();

    private Vector3 vec = new Vector3(0, 0, 0);
    DG.Tweening.Tweener tw1;
    DG.Tweening.Tweener tw2;
    private float scale = 1f;
    public ScrollRect scrollRect;

    /// <summary>
    /// isupdate is true while a drag snap tween runs and onclick while a click move runs; isRunning
    /// keeps Update idle until setlist has built golist.
    /// </summary>
    private bool isupdate = false;
    private bool isRunning = false;
    private bool onclick = false;
    public void setlist(List<GameObject> list, float width, float Yoffset, OnCenter onCenter)
    {
        ItemWidth = width;
        _onCenter = onCenter;
       
        golist = new List<GameObject>();
        for ( int a = 0 ; a < list.Count ; a++ )
        {
            var v = list[ a ];
            v.transform.parent = content;
            v.transform.localScale = Vector3.one;
            // Item a sits at x = ItemWidth * (a + 1), so with a width of 100 the first item is at
            // 100 and the third is at 300.
            v.transform.localPosition = new Vector3(ItemWidth * ( a + 1 ), Yoffset, 0);
            golist.Add(v);
            // Copying the loop variable gives each click closure its own index; capturing a
            // directly would hand every handler the same shared variable.
            int index = a;
            ClickListener.Get( v ).onClick += ( GameObject gogo ) =>
             {
                 Onclick(index);
             };

            // The first and last entries start inactive, but Update reactivates any item that lies
            // within its visible range.
            if ( a == 0 || a == list.Count -1)
            {
                v.SetActive(false);
            }
        }
        // The content is two widths wider than the items need, so 5 items at a width of 100 give a
        // width of 700.
        mContentTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, ItemWidth* (list.Count +2 ));
        isRunning = true;
    }

    public void StopThis()
    {
        isRunning = false;
    }

    public void OnEndDrag( PointerEventData eventData )
    {
        if (isupdate)
        {
            return;
            
        }

        if ( Input.GetMouseButtonUp( 0 ) )
        {
            if (onclick)
            {
                return;
            }
            
            // Rounds the offset to the nearest slot: with a width of 100, x = -270 gives v = 2.7,
            // which truncates to 2 and is bumped to 3.
            var v = -content.localPosition.x / ItemWidth;
            var vi = (int)v;
            if ( v - vi > 0.5f )
            {
                vi++;
            }

            isupdate = true;
            // ScrollRect is disabled during the tween so that it does not also move the content;
            // the completion callback re-enables it and reports vi.
            scrollRect.enabled = false;
            content.DOLocalMoveX( vi * -ItemWidth, 0.3f ).OnComplete( () =>
            {
                isupdate = false;
                scrollRect.enabled = true;
                if ( _onCenter != null )
                {
                    _onCenter( vi );
                }
            } );
        }

    }

    void oo(int index)
    {
        Debug.LogError("xxx");
    }

    public void sss(GameObject eventData)
    {
        Debug.LogError("ssss");
    }

    void OnEndDrag (GameObject eventData)
    {
        if (isupdate)
        {
            return;

        }
        Debug.LogError("ff");
        if (Input.GetMouseButtonUp(0))
        {
            if (onclick)
            {
                return;
            }

            var v = -content.localPosition.x / ItemWidth;
            var vi = (int)v;
            if (v - vi > 0.5f)
            {
                vi++;
            }

            isupdate = true;
            scrollRect.enabled = false;
            content.DOLocalMoveX(vi * -ItemWidth, 0.3f).OnComplete(() =>
            {
                isupdate = false;
                scrollRect.enabled = true;
                if (_onCenter != null)
                {
                    _onCenter(vi);
                }
            });
        }

    }

    void Update()
    {
        if (!isRunning) return;
        // Items more than three widths from the content origin are hidden, and every other item is
        // scaled by its offset xx.
        for(int x =0;x<golist.Count;x++)
        {  
               if (content.localPosition.x + x * ItemWidth > ItemWidth * 3)
               {
                golist[x].SetActive(false);
                   continue;
               }

               if (content.localPosition.x + x * ItemWidth < -ItemWidth * 3)
               {
                golist[x].SetActive(false);
                   continue;
               }

            if (golist[x] == null) return;
               golist[x].SetActive(true);
               float zx;
               float xx = content.localPosition.x + x * ItemWidth;
               
               // Scale is 1 at xx = 0 and drops by half per width: with a width of 100, xx = ±100
               // gives 0.5 and xx = ±200 gives 0. Each item needs a child at index 0.
               if (xx < 0)
               {
                   zx = xx + ItemWidth * 2;
                   golist[x].transform.GetChild(0).localScale = Vector3.one * zx /ItemWidth * 0.5f;
               }
               else
               {
                   zx = xx  - ItemWidth * 2;
                golist[x].transform.GetChild(0).localScale = Vector3.one * zx / -ItemWidth * 0.5f;
            }
        }
    }

    public void MoveCon()
    {
    }

    /// <summary>
    /// Sets onclick so a drag end during this move does not start a competing snap. A tap during
    /// a snap or another click move is ignored for the same reason.
    /// </summary>
    public void Onclick(int index)
    {
        if (isupdate || onclick)
        {
            return;
        }
        onclick = true;
        tw1 = content.DOLocalMoveX(( index +1 - _currentIndex) * -ItemWidth, 0.5f).OnComplete(() => 
        {

            onclick = false;
            if (_onCenter != null)
            {
                _onCenter(index);
            }
        }) ;
    }
}
