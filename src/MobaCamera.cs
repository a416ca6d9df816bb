/*
 * Drives a top-down camera over a ground area from pointer input: one pointer drags the view so
 * the grabbed ground point stays under it, and two or more pinch to change a 0 to 1 zoom value
 * whose curves give camera height and pitch. Pointer events arrive either from a UI object's
 * UIEventListener or from direct calls, and the set of tracked pointer ids decides between drag
 * and pinch. A coroutine started in Start applies drag momentum after release and keeps a followed
 * target centred every frame. ChangePos clamps x and z to bound for every pan.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.EventSystems;

/// <summary>
/// 类WOW相机，使用方式：相机与一个Transform绑定，通过设置Transform的位置和朝向完成镜头移动、转动、缩放。
/// </summary>
public class MobaCamera : MonoBehaviour
{
    #region global function
    public delegate void OnDragBegin();

    /// <summary>
    /// Set in Awake and cleared in OnDestroy; the static Follow, CancelFollow and LookAt need it to
    /// be non-null.
    /// </summary>
    public static MobaCamera Ins;

    public Transform SelfTransfrom;
    public Camera SelfCamera;
    public OnDragBegin onDragBegin;
    public AnimationCurve scrollXAngle;
    public AnimationCurve scrollHigh;
    public float scrollValue;
    public Rect bound;
    public float scrollOffset;
    public float mouseScrollOffset;
    public int groundLayer;

    public float momentumThreshold = 0.1f;          // 拖动加速度减到这个值会停住
    public float momentumSlowDown = 1.5f;           // 拖动后减速速率
    public float mouseMomentumThreshold = 0.1f;       // 拖动加速度减到这个值会停住
    public float mouseMomentumSlowDown = 1.5f;        // 拖动后减速速率

    public bool UnlockWhenDrag = true;

    private LayerMask groundMask;
    // 同时在屏幕上的触点
    private HashSet<int> touchs = new HashSet<int>();
    /// <summary>
    /// Largest distance between tracked touches at the last pinch step; it is measured again
    /// whenever the set of touches changes, so a new finger doesn't produce a jump.
    /// </summary>
    private float lastScaleDis;

    private bool dragging;
    private Vector3 draggingPositon;
    /// <summary>
    /// Horizontal plane; ScreenToFollowPoint moves it to the requested height before each raycast.
    /// </summary>
    private Plane followPlane = new Plane(Vector3.up, 0);
    private Vector3 dragVelocity;
    private float dragSlowdown;

    public Transform followingTarget;

    public GameObject eventReceiver;

    /// <summary>
    /// 控制镜头看向目标
    /// </summary>
    /// <param name="target"></param>
    public static void Follow(Transform target)
    {
        Ins.followingTarget = target;
        LookAt(target.position);
    }

    public static void CancelFollow()
    {
        Ins.followingTarget = null;
    }

    public static void LookAt(Vector3 pos)
    {
        // The screen centre is projected onto the plane at the target's height and the camera
        // shifts by the gap, e.g. centre at (10,0,5) and pos at (12,0,8) moves it by (2,0,3),
        // unless bound clamps it.
        var hit = Ins.ScreenToFollowPoint(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), pos.y);
        Ins.ChangePos(pos - hit);
    }

    public void SetEventReceiver(GameObject receiver)
    {
        // The listener component is removed from the previous receiver so it no longer forwards
        // events here.
        if (eventReceiver != null)
        {
            var uiEventListener = eventReceiver.GetComponent<UIEventListener>();
            if (uiEventListener != null)
            {
                DestroyImmediate(uiEventListener);
            }
            eventReceiver = null;
        }

        if (receiver != null)
        {
            eventReceiver = receiver;
            UIEventListener.Get(eventReceiver).onDrag = (go) => OnDrag(UIEventListener.pointEventData);
            UIEventListener.Get(eventReceiver).onDown = (go) => OnPointerDown(UIEventListener.pointEventData);
            UIEventListener.Get(eventReceiver).onUp = (go) => OnPointerUp(UIEventListener.pointEventData);
        }
    }

    public bool IsInVisibleRect(Vector3 pos)
    {
        var t = SelfTransfrom.position;
        // Fixed box ahead of the camera: z up to 30 units beyond the camera and x within 15 units
        // on either side of it.
        return pos.z > t.z && pos.z < t.z + 30 && pos.x > t.x - 15 && pos.x < t.x + 15;
    }
    #endregion

    #region private function
    void Awake()
    {
        Ins = this;
        SelfTransfrom = transform;
        SelfCamera = GetComponent<Camera>();
        // Converts the layer index into a bit mask, e.g. layer 8 gives 256.
        groundMask = 1 << groundLayer;
    }

    void OnDestroy()
    {
        Ins = null;
    }

    void Start()
    {
        // Initial pitch comes from the curve at the clamped zoom value; height is set only when
        // Scroll runs.
        scrollValue = Mathf.Clamp01(scrollValue);
        var euler = SelfTransfrom.eulerAngles;
        euler.x = WrapAngle(euler.x);
        euler.y = WrapAngle(euler.y);
        euler.x = scrollXAngle.Evaluate(scrollValue);
        SelfTransfrom.eulerAngles = euler;

        if (eventReceiver != null)
        {
            UIEventListener.Get(eventReceiver).onDrag = (go) =>
            {
                OnDrag(UIEventListener.pointEventData);
            };
            UIEventListener.Get(eventReceiver).onDown = (go) =>
            {
                OnPointerDown(UIEventListener.pointEventData);
            };
            UIEventListener.Get(eventReceiver).onUp = (go) =>
            {
                OnPointerUp(UIEventListener.pointEventData);
            };
        }

        StartCoroutine(UpdateTransform());
    }

    public void OnPointerDown(PointerEventData pointerData)
    {
        // HashSet.Add is true only for a new pointer id, and the pinch baseline is measured again
        // then; any press cancels drag and momentum.
        if (touchs.Add(pointerData.pointerId))
        {
            lastScaleDis = GetScaleDis();
        }
        StopDrag();
    }

    public void OnPointerUp(PointerEventData pointerData)
    {
        if (touchs.Remove(pointerData.pointerId))
        {
            lastScaleDis = GetScaleDis();

            // Momentum starts only when the last pointer lifts during a drag and the last
            // per-event movement reached momentumThreshold; dragSlowdown 1 is the starting factor
            // for UpdateDragMomentum.
            if (touchs.Count == 0 && dragging)
            {
                dragging = false;
                if (dragVelocity.magnitude < momentumThreshold)
                {
                    dragVelocity = Vector3.zero;
                    dragSlowdown = 0f;
                }
                else
                {
                    dragSlowdown = 1f;
                }
            }
        }
    }

    public void OnBeginDrag(PointerEventData pointerData)
    {
        if (touchs.Add(pointerData.pointerId))
        {
            lastScaleDis = GetScaleDis();
        }
        if (touchs.Count == 1)
        {
            BeginDrag(pointerData);
        }
        else
        {
            StopDrag();
        }
    }

    // 使用tough api拖动
    public void OnDrag(PointerEventData pointerData)
    {
        if (touchs.Add(pointerData.pointerId))
        {
            lastScaleDis = GetScaleDis();
        }
        if (touchs.Count == 1)
        {
            if (dragging)
            {
                // The ground point under the pointer is taken at the grab height; moving the
                // camera by grabbed minus current puts the grabbed point back under the pointer,
                // and that step is kept as the momentum velocity.
                var point = ScreenToFollowPoint(pointerData.position, draggingPositon.y);
                dragVelocity = draggingPositon - point;
                ChangePos(dragVelocity);
            }
            else
            {
                BeginDrag(pointerData);
            }
        }
        else if (touchs.Count > 1)
        {
            var dis = GetScaleDis();
            // Spreading fingers raises the zoom value: going from 300 to 400 pixels apart gives
            // 0.1, which is then multiplied by scrollOffset.
            var delta = (dis - lastScaleDis) * 0.001f;
            lastScaleDis = dis;
            Scroll(delta * scrollOffset);
        }
    }

    private void BeginDrag(PointerEventData pointerData)
    {
        if (UnlockWhenDrag)
        {
            CancelFollow();
        }
        // With UnlockWhenDrag off and a target being followed, no drag starts; onDragBegin is
        // raised in either case.
        if (followingTarget == null)
        {
            var raycastHit = new RaycastHit();
            Ray ray = SelfCamera.ScreenPointToRay(pointerData.position);
            if (Physics.Raycast(ray, out raycastHit, float.PositiveInfinity, groundMask))
            {
                draggingPositon = raycastHit.point;
                dragging = true;
                dragVelocity = Vector3.zero;
                dragSlowdown = 0f;
            }
        }

        if (onDragBegin != null)
        {
            onDragBegin();
        }
    }

    private void StopDrag()
    {
        dragging = false;
        dragVelocity = Vector3.zero;
        dragSlowdown = 0f;
    }

    private void UpdateDragMomentum()
    {
        if (dragSlowdown > 0f)
        {
            // The factor falls linearly from 1 and multiplies the velocity every frame, so the
            // slide fades faster than linearly; with momentumSlowDown 1.5 it ends after about 0.67
            // seconds.
            dragSlowdown -= Time.deltaTime * momentumSlowDown;
            if (dragSlowdown < 0f) dragSlowdown = 0f;
            dragVelocity *= dragSlowdown;
            ChangePos(dragVelocity);
        }
    }

    private IEnumerator UpdateMouseControl()
    {
        while (true)
        {
            // Each frame copies the mouse tuning over the touch values, then zooms by the scroll
            // wheel axis.
            momentumThreshold = mouseMomentumThreshold;
            momentumSlowDown = mouseMomentumSlowDown;
            scrollOffset = mouseScrollOffset;
            Scroll(Input.GetAxis("Mouse ScrollWheel") * scrollOffset);
            yield return null;
        }
    }

    private float GetScaleDis()
    {
        var dis = 0f;
        // Finds the largest gap between any two tracked touches, using pointer ids as
        // Input.GetTouch indices; ids beyond the touch count are skipped, a negative id in the
        // outer loop ends the search with the result so far, and fewer than two usable touches
        // give 0.
        foreach (var pt1 in touchs)
        {
            if (pt1 < 0) return Mathf.Sqrt(dis);
            if (pt1 >= Input.touchCount) continue;
            var pos1 = Input.GetTouch(pt1).position;
            foreach (var pt2 in touchs)
            {
                if (pt1 == pt2) continue;
                if (pt2 < 0 || pt2 >= Input.touchCount) continue;
                var pos2 = Input.GetTouch(pt2).position;
                var d = (pos1 - pos2).sqrMagnitude;
                if (d > dis) dis = d;
            }
        }

        return Mathf.Sqrt(dis);
    }

    public bool TransformChanged
    {
        get
        {
            // UpdateTransform resets hasChanged once per frame, so this reports movement since
            // that reset.
            return SelfTransfrom.hasChanged;
        }
    }

    public Vector3 CenterPos
    {
        get
        {
            return Ins.ScreenToFollowPoint(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), 0);
        }
    }

    public void ChangePos(Vector3 offset)
    {
        // Height is left to Scroll; bound's x range limits world x and its y range limits world z.
        offset.y = 0;
        var pos = SelfTransfrom.position + offset;
        pos.x = Mathf.Clamp(pos.x, bound.xMin, bound.xMax);
        pos.z = Mathf.Clamp(pos.z, bound.yMin, bound.yMax);
        SelfTransfrom.position = pos;
    }

    Vector3 ClipPos(Vector3 pos)
    {
        pos.x = Mathf.Clamp(pos.x, bound.xMin, bound.xMax);
        pos.z = Mathf.Clamp(pos.z, bound.yMin, bound.yMax);
        return pos;
    }

    private void Scroll(float value)
    {
        // Clamped so the height and pitch curves are only sampled between 0 and 1.
        if (value == 0) { return; }
        scrollValue += value;
        scrollValue = Mathf.Clamp01(scrollValue);

        var pos = SelfTransfrom.position;
        pos.y = scrollHigh.Evaluate(scrollValue);
        SelfTransfrom.position = pos;

        var euler = SelfTransfrom.eulerAngles;
        euler.x = scrollXAngle.Evaluate(scrollValue);
        SelfTransfrom.eulerAngles = euler;
    }

    /// <summary>
    /// Maps into -180 to 180, e.g. 350 becomes -10.
    /// </summary>
    static float WrapAngle(float a)
    {
        while (a < -180) a += 360;
        while (a > 180) a -= 360;
        return a;
    }

    IEnumerator UpdateTransform()
    {
        while (true)
        {
            // Momentum runs only while no drag is active, so a new drag takes over from it.
            if (!dragging)
            {
                UpdateDragMomentum();
            }

            if (followingTarget != null)
            {
                var followingPos = followingTarget.position;
                var hit = ScreenToFollowPoint(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), followingPos.y);
                // Recentres only when the centre point is more than 0.01 units from the target,
                // and any drag is stopped so following keeps control.
                if ((hit - followingPos).sqrMagnitude > 0.0001f)
                {
                    ChangePos(followingPos - hit);
                }
                if (dragging)
                {
                    StopDrag();
                }
            }

            yield return null;

            // Reset after the yield, which resumes after the next frame's Update calls, so other
            // scripts see the movement made in this pass.
            SelfTransfrom.hasChanged = false;
        }
    }

    public Vector3 ScreenToFollowPoint(Vector2 screenPoint, float planeHeight)
    {
        var point = Vector3.zero;
        // A plane with normal up and distance -h is the set y = h; a ray that misses it, such as
        // one parallel to it, gives the zero vector.
        followPlane.distance = -planeHeight;
        var ray = SelfCamera.ScreenPointToRay(screenPoint);
        var result = 0f;
        if (followPlane.Raycast(ray, out result))
        {
            point = ray.origin + ray.direction * result;
        }
        return point;
    }

    public Vector3 ScreenPointToWorldPoint(Vector2 screenPoint, float groundHigh)
    {
        // The depth passed to ScreenToWorldPoint is the camera's height above groundHigh.
        return SelfCamera.ScreenToWorldPoint(
            new Vector3(screenPoint.x, screenPoint.y, SelfTransfrom.position.y - groundHigh)
        );
    }

    #region point to ground
    private Vector3 lastReturnedPoint = Vector3.zero;

    public Vector3 ScreenPointToGroundPoint(Vector2 screenPoint)
    {
        var hit = new RaycastHit();
        var ray = SelfCamera.ScreenPointToRay(new Vector3(screenPoint.x, screenPoint.y, 0));

        // On a miss the previous hit is returned again, or the zero vector before any hit.
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, groundMask))
        {
            lastReturnedPoint = hit.point;
        }

        return lastReturnedPoint;
    }
    #endregion

    private bool IsPositionEqual(Vector3 pos1, Vector3 pos2)
    {
        // Only x and y are compared, each within 0.0001.
        return Mathf.Abs(pos1.x - pos2.x) < 0.0001f && Mathf.Abs(pos1.y - pos2.y) < 0.0001f;
    }

    void OnDrawGizmosSelected()
    {
        var pos = transform.position;
        // Draws bound as a rectangle in the XZ plane at the camera's height.
        Gizmos.DrawLine(new Vector3(bound.xMin, pos.y, bound.yMin), new Vector3(bound.xMin, pos.y, bound.yMax));
        Gizmos.DrawLine(new Vector3(bound.xMin, pos.y, bound.yMax), new Vector3(bound.xMax, pos.y, bound.yMax));
        Gizmos.DrawLine(new Vector3(bound.xMax, pos.y, bound.yMax), new Vector3(bound.xMax, pos.y, bound.yMin));
        Gizmos.DrawLine(new Vector3(bound.xMax, pos.y, bound.yMin), new Vector3(bound.xMin, pos.y, bound.yMin));
    }

    #endregion
}
