/*
 * Turns a press, drag and release on one object into press, drag, click and slide callbacks, and
 * can forward them to a parent UIGesture. OnPointerDown resets all per-gesture state. Each OnDrag
 * then adds to the distance, counts moves, classifies and confirms a direction, and smooths a
 * speed. OnPointerUp chooses click or slide from that state. LateUpdate times the pause since the
 * last drag, so a release after holding still drops the speed. GetWithChildren links child
 * colliders' components to a root, so their events also reach the root's delegates.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIGesture : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IDragHandler
{

    /// <summary>
    /// Single directions are distinct bits; Unsure is zero and means no direction has been
    /// confirmed yet.
    /// </summary>
    public enum Directions
    {
        Up = 0x01,
        Down = 0x02,
        Left = 0x04,
        Right = 0x08,
        Unsure = 0,
    }

    /// <summary>
    /// Extra consecutive drags in one direction needed to confirm it; with 1, the second matching
    /// drag confirms it.
    /// </summary>
    public int directionCheckMoves = 1;
    public float speedFactorLast = 0.4f;
    public float slideMinSpeed = 10f;
    [HideInInspector]
    public int index;

    public delegate void OnDragDelegate(GameObject go, Vector2 delta);
    public OnDragDelegate onDrag;
    public delegate void OnSlideDelegate(GameObject go, Directions direction, Vector2 speed);
    public OnSlideDelegate onSlide;
    public delegate void OnClickDelegate(GameObject go);
    public OnClickDelegate onClick;
    public OnClickDelegate onPress;

    /// <summary>
    /// A gesture with at most this many drag events counts as a click rather than a drag or slide.
    /// </summary>
    public int maxMoves;
    public bool keepStillWhenChecking;

    protected UIGesture mParent;

    Vector2 mDistance = Vector2.zero;
    Directions mDirection = Directions.Unsure;

    int mCurMoves = 0;
    Directions mCurDirection = Directions.Unsure;
    int mCurDirectionMoves = 0;
    float mTime = 0;
    Vector2 mCurSpeed = Vector2.zero;
    /// <summary>
    /// Seconds since the last drag while the pointer is down; -1 after release stops LateUpdate
    /// from counting.
    /// </summary>
    float mSleepTimer = 0;

    public void OnPointerDown(PointerEventData eventData)
    {
        Debug.LogError("click");
        if (onPress != null)
            onPress(gameObject);
        if (mParent != null && mParent.onPress != null)
            mParent.onPress(gameObject);
            
        mDistance = Vector2.zero;
        mDirection = Directions.Unsure;
        mCurMoves = 0;
        mCurDirection = Directions.Unsure;
        mCurDirectionMoves = 0;
        mCurSpeed = Vector2.zero;
        mTime = Time.time;
        mSleepTimer = 0;
    }

    public Vector2 distance
    {
        get
        {
            // Reports no movement until the drag passes the click threshold, matching the
            // suppressed onDrag calls.
            if (keepStillWhenChecking && mCurMoves <= maxMoves)
                return Vector2.zero;
            return mDistance;
        }
    }

    public Directions direction
    {
        get { return mDirection; }
    }

    public Vector2 speed
    {
        get { return mCurSpeed; }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Holding still more than 0.1 s before release zeroes the speed, so stopping and then
        // lifting does not slide.
        if (mSleepTimer > 0.1f)
        {
            mCurSpeed = Vector2.zero;
        }

        if (mCurMoves <= maxMoves)
        {
            if (onClick != null)
                onClick(gameObject);
        }
        else if (onSlide != null && mDirection != Directions.Unsure)
        {
            //垂直
            if (mDirection == Directions.Up || mDirection == Directions.Down)
            {
                // Only the speed along the confirmed axis must reach slideMinSpeed; a slide that
                // is too slow fires nothing, not even a click.
                if (Mathf.Abs(mCurSpeed.y) >= slideMinSpeed)
                {
                    //整体滑动
                    if (onSlide != null)
                        onSlide(gameObject, mDirection, mCurSpeed);

                    //通知父类
                    if (mParent != null && mParent.onSlide != null)
                        mParent.onSlide(gameObject, mDirection, mCurSpeed);
                }
            }
            //水平
            else
            {
                if (Mathf.Abs(mCurSpeed.x) >= slideMinSpeed)
                {
                    //整体滑动
                    if (onSlide != null)
                        onSlide(gameObject, mDirection, mCurSpeed);

                    //通知父类
                    if (mParent != null && mParent.onSlide != null)
                        mParent.onSlide(gameObject, mDirection, mCurSpeed);
                }
            }
        }
        else if (onClick != null)
        {
            // Reached after many moves when no slide handler is set or no direction was confirmed.
            onClick(gameObject);
        }

        mSleepTimer = -1;
    }

    public void OnDrag(PointerEventData eventData)
    {
        Debug.LogError("drug");
        Vector2 delta = new Vector2(eventData.delta.x, eventData.delta.y);
        mDistance += delta;

        // Testing equality sends OnHover(false) once, on the drag that first exceeds maxMoves.
        if (mCurMoves == maxMoves)
        {
            SendMessage("OnHover", false, SendMessageOptions.DontRequireReceiver);
        }
        mCurMoves++;

        Directions dir = Directions.Unsure;
        if (delta.x == 0)
        {
            if (delta.y != 0)
                dir = delta.y > 0 ? Directions.Up : Directions.Down;
        }
        else
        {
            // A slope below 1 in magnitude is horizontal: (3, 2) gives Right, while an exact
            // diagonal such as (2, 2) gives Up.
            float k = delta.y / delta.x;
            if (k > -1 && k < 1)
                dir = delta.x > 0 ? Directions.Right : Directions.Left;
            else
                dir = delta.y > 0 ? Directions.Up : Directions.Down;  
        }

        // Any change of direction, or a drag with no direction, restarts the count and clears the
        // confirmed direction.
        if (dir != Directions.Unsure && dir == mCurDirection)
        {
            mCurDirectionMoves++;
            if (mCurDirectionMoves >= directionCheckMoves)
                mDirection = mCurDirection;
        }
        else
        {
            mCurDirection = dir;
            mCurDirectionMoves = 0;
            mDirection = Directions.Unsure;
        }

        float t = Time.time;
        // Skips the update when the start time is zero or two drags share one frame, which would
        // divide by zero. With factor 0.4, zero old speed and a (10, 0) delta over 0.02 s, the
        // speed becomes (300, 0).
        if (mTime != 0 && t != mTime)
        {
            mCurSpeed = mCurSpeed * speedFactorLast + (1 - speedFactorLast) * delta / (t - mTime);
        }
        mTime = t;

        if (!keepStillWhenChecking || mCurMoves > maxMoves)
        {
            if (onDrag != null)
                onDrag(gameObject, delta);

            if (mParent != null && mParent.onDrag != null)
                mParent.onDrag(gameObject, delta);  
        }

        mSleepTimer = 0;
    }

    void LateUpdate()
    {
        if (mSleepTimer >= 0)
        {
            mSleepTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Returns the existing component or adds one, so repeated calls reuse the same component.
    /// </summary>
    static public UIGesture Get(GameObject go)
    {
        UIGesture com = go.GetComponent<UIGesture>();
        if (com == null)
            com = go.AddComponent<UIGesture>();
        return com;
    }

    static public UIGesture GetWithChildren(GameObject go)
    {
        UIGesture com = Get(go);
        // Only active child colliders are linked, and the root is skipped so it is not its own
        // parent. Children then pass press, drag and slide, but not click, to the root along with
        // their own GameObject.
        Collider[] colliders = go.GetComponentsInChildren<Collider>(false);
        foreach (Collider sub in colliders)
        {
            GameObject subGo = sub.gameObject;
            if (subGo == go)
                continue;
            UIGesture subCom = Get(subGo);
            subCom.mParent = com;
        }
        return com;
    }
}
