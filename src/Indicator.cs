/*
 * Builds and draws a flat grid mesh on the ground that follows this object's XZ position, with
 * each vertex lifted to the terrain height taken from HeightMap. SetSize rebuilds the grid around
 * a pivot, SetDirection rotates the existing vertices in the XZ plane by the change in angle, and
 * Update samples heights again only when the position moves. The mesh is drawn with
 * Graphics.DrawMesh every frame rather than through a MeshRenderer, so the material colour and
 * layer are applied here.
 */
using UnityEngine;

/// <summary>
/// 箭头指示器
/// </summary>
[ExecuteInEditMode]
public class Indicator : MonoBehaviour
{
    /// <summary>
    /// Grid spacing in world units; each side is split into cells of this size, up to MaxCellNum
    /// cells.
    /// </summary>
    public const float CellSize = 0.5f;
    public const int MaxCellNum = 20;

    public Material Mat;

    public Color Color = new Color(1, 1, 1, 1);

    public int layer;
    [SerializeField]
    private float mDirection;
    [SerializeField]
    private Vector2 mSize = Vector2.one;
    [SerializeField]
    private Vector2 mPivot = new Vector2(0.5f, 0.5f);

    public bool FlipTexture = false;

    private Mesh mMesh;
    private Transform mTrans;
    private Vector3[] mVertices;
    private Vector2[] mUVs;
    private int[] mIndices;

    private Vector3 mLastPos = Vector3.zero;

    void Awake()
    {
        mTrans = transform;
        mMesh = new Mesh();
    }

    void Start()
    {
        var size = mSize;
        // The serialized size equals the stored one, so zeroing it first makes SetSize pass its
        // no-change check and build the mesh.
        mSize = Vector2.zero;
        SetSize(size, mPivot);
        mLastPos = mTrans.position;
    }

    void Update()
    {
        var pos = mTrans.position;
        // The mesh is placed with y 0 because the vertex heights already hold world-space terrain
        // heights.
        pos.y = 0;

        if (pos != mLastPos)
        {
            mLastPos = pos;
            UpdateHeights();
        }

        // draw mesh
        Mat.SetColor("_Color", Color);
        var mtx = UnityEngine.Matrix4x4.identity;
        mtx.SetTRS(pos, Quaternion.identity, Vector3.one);
        Graphics.DrawMesh(mMesh, mtx, Mat, layer);
    }

    /// <summary>
    /// 箭头尺寸
    /// </summary>
    public Vector2 Size
    {
        get { return mSize; }
    }

    public Vector2 Pivot
    {
        get { return mPivot; }
    }

    /// <summary>
    /// 箭头方向
    /// </summary>
    public float Direction
    {
        get { return mDirection; }
    }

    /// <summary>
    /// 设置箭头尺寸
    /// </summary>
    /// <param name="size"></param>
    public void SetSize(Vector2 size)
    {
        SetSize(size, mPivot);
    }

    /// <summary>
    /// 设置尺寸
    /// </summary>
    /// <param name="size"></param>
    /// <param name="pivot"></param>
    public void SetSize(Vector2 size, Vector2 pivot)
    {
        // Returns early when nothing changed, so repeated calls with the same values don't rebuild
        // the mesh.
        if (size == mSize && mPivot == pivot) { return; }

        mSize = size;
        mPivot = pivot;
        FillVertices();

        // FillVertices produces an unrotated grid, so a stored direction is reapplied in full;
        // RotateVertices also samples heights, so UpdateHeights is needed only for an unrotated
        // grid.
        if (mDirection != 0)
        {
            RotateVertices(mDirection);
        }
        else
        {
            UpdateHeights();
        }
    }

    /// <summary>
    /// 设置箭头方向，角度弧度制
    /// </summary>
    /// <param name="angle"></param>
    public void SetDirection(float angle)
    {
        // ignore if no change
        if (MathUtils.GetAngleBetween(angle, mDirection) < 0.001f) { return; }
        // Before Start there are no vertices, so only the angle is stored and Start's SetSize
        // applies it later; otherwise the vertices already carry mDirection, so only the
        // difference is rotated.
        if (mVertices != null)
        {
            RotateVertices(angle - mDirection);
        }
        mDirection = angle;
    }

    public Mesh Mesh
    {
        get { return mMesh; }
    }

    public Transform CachedTransform
    {
        get { return mTrans; }
    }


    void FillVertices()
    {
        // Edges are relative to the pivot: size (2,1) with pivot (0.5,0.5) gives x from -1 to 1
        // and z from -0.5 to 0.5, hence 4 columns, 2 rows, 15 vertices and 48 indices.
        var left = -mSize.x * mPivot.x;
        var right = left + mSize.x;
        var bottom = -mSize.y * mPivot.y;
        var top = bottom + mSize.y;
        var sizeX = CellSize;
        var sizeY = CellSize;
        var cols = Mathf.CeilToInt((right - left) / sizeX);
        var rows = Mathf.CeilToInt((top - bottom) / sizeY);

        var numVertex = (rows + 1) * (cols + 1);
        mVertices = new Vector3[numVertex];
        mUVs = new Vector2[numVertex];
        mIndices = new int[rows * cols * 2 * 3];

        // Past the cap the cells are stretched instead of added: a width of 12 would need 24 cells
        // of 0.5, so it becomes 20 cells of 0.6.
        if (cols > MaxCellNum)
        {
            cols = MaxCellNum;
            sizeX = (right - left) / cols;
        }
        if (rows > MaxCellNum)
        {
            rows = MaxCellNum;
            sizeY = (top - bottom) / rows;
        }

        // fill vertices
        var vi = 0;
        var z = bottom;
        for (var j = 0; j <= rows; j++)
        {
            var x = left;
            for (var i = 0; i <= cols; i++)
            {
                var v = new Vector3();
                v.x = x;
                v.z = z;
                v.y = 0;
                mVertices[vi] = v;

                var uv = new Vector2();
                if (FlipTexture)
                {
                    // Mirrored mapping where UV grows with distance from the local origin, e.g. a
                    // centred width of 2 gives u = 1 at both edges and 0 in the middle.
                    uv.x = Mathf.Abs(v.x) / mSize.x * 2;
                    uv.y = Mathf.Abs(v.z) / mSize.y * 2;
                }
                else
                {
                    // Plain mapping running from 0 at the left and bottom edges to 1 at the right
                    // and top edges.
                    uv.x = (v.x - left) / mSize.x;
                    uv.y = (v.z - bottom) / mSize.y;
                }

                mUVs[vi] = uv;

                x += sizeX;
                ++vi;
            }
            z += sizeY;
        }

        // fill indices
        vi = 0;
        for (var j = 0; j < rows; j++)
        {
            for (var i = 0; i < cols; i++)
            {
                // tl is the cell's first-corner vertex in the row-major grid; each cell becomes
                // two triangles using the vertex one row on (tl + cols + 1) and the one beside it
                // (tl + 1).
                var tl = (j * (cols + 1)) + i;
                mIndices[vi++] = tl;
                mIndices[vi++] = tl + cols + 1;
                mIndices[vi++] = tl + 1;
                mIndices[vi++] = tl + cols + 1;
                mIndices[vi++] = tl + cols + 2;
                mIndices[vi++] = tl + 1;
            }
        }

        mMesh.Clear(false);
        mMesh.vertices = mVertices;
        mMesh.uv = mUVs;
        mMesh.triangles = mIndices;
        mMesh.RecalculateBounds();
    }

    void UpdateHeights()
    {
        var pos = mTrans.position;
        for (int i = 0, imax = mVertices.Length; i < imax; ++i)
        {
            var v = mVertices[i];
            // Vertices are stored relative to the object, so the world XZ sample point adds the
            // current position.
            v.y = HeightMap.Ins.GetGoundHeight(v.x + pos.x, v.z + pos.z);
            mVertices[i] = v;
        }

        mMesh.vertices = mVertices;
        mMesh.RecalculateBounds();
    }

    void RotateVertices(float angle)
    {
        var pos = mTrans.position;
        for (int i = 0, imax = mVertices.Length; i < imax; ++i)
        {
            var v = mVertices[i];
            var vec = Vector2.zero;
            vec.x = v.x;
            vec.y = v.z;
            // Rotation is about the local origin, which is the pivot point, and heights are
            // sampled again because the vertices now sit over different ground.
            vec = MathUtils.rotate(vec, angle);
            v.x = vec.x;
            v.z = vec.y;
            v.y = HeightMap.Ins.GetGoundHeight(v.x + pos.x, v.z + pos.z);
            mVertices[i] = v;
        }

        mMesh.vertices = mVertices;
        mMesh.RecalculateBounds();
    }
}
