/*
 * Computes a per-cell visibility grid for a rectangle of the map on a background thread and shows
 * it through a texture on the Plane's material. Callers queue Unit records with AddUnit and
 * RemoveUnit. The worker drains those queues and redraws the R channel from each unit's view
 * radius and a line-of-sight test against baked heights. It then blurs R into G or B. The volatile
 * mNeedUpdateTexture flag hands mBuffer between threads: the worker writes it only while the flag
 * is false, and Update uploads it only while it is true, at the end of a blend sweep.
 */
using UnityEngine;
using System;
using System.Threading;

public sealed class FOW : MonoBehaviour
{
    //
    // 简述实现思路
    //
    // 地图被划分为网格，每个格子在缓冲区中对应一个像素，R通道表示是否可见(0为可见)
    //
    // 对每个单位，在其视野半径内的格子，若视线未被更高的地形阻挡，则标记为可见
    //
    // 如何获得渐变的区域，即视野范围边缘有过渡模糊感觉？
    // 对每个格子和周围8个点求平均值，结果交替写入G、B通道，
    // 再由材质按_BlendFactor在两者之间过渡
    //
    #region Fog layers

    public GameObject Plane;

    /// <summary>
    /// 网格大小(包括单位在内)
    /// 网格越大则能形成的迷雾越宽，但也缺少细节，不平滑；网格越小则反之，所以怎么选择需要自己权衡
    /// </summary>
    public float GridSize = 1f;

    /// <summary>
    /// 表示迷雾的区域
    /// </summary>
    public Rect MapRect = new Rect(0f, 0f, 160f, 160f);
    
    /// <summary>
    /// 更新间隔，单位毫秒
    /// </summary>
    public int UpdateInterval = 250;


    /// <summary>
    /// 预生成的地图高度数据
    /// </summary>
    [HideInInspector]
    [SerializeField]
    public float[] heights;
    /// <summary>
    /// Size of the baked heights table, stored row-major with heightsCol entries per row; GetHeight
    /// reads any cell outside it as height 0.
    /// </summary>
    public int heightsRow;
    public int heightsCol;
    /// <summary>
    /// Grid size in cells, set in Awake; mBuffer and the texture are row-major with mapXGridNum
    /// cells per row, and rows run along world z.
    /// </summary>
    [HideInInspector]
    public int mapXGridNum;
    [HideInInspector]
    public int mapZGridNum;

    [HideInInspector]
    public float GridSizeInverse = 1f;

    /// <summary>
    /// Whole-cell offset of MapRect's corner, used by GetHeight to turn a fog cell into a baked
    /// cell, because BakeHeights samples its table from world x = 0, z = 0.
    /// </summary>
    private int mapXGridOffset;
    private int mapZGridOffset;


    /// <summary>
    /// R holds current visibility (0 visible, 255 hidden), A caches R after only static units are
    /// drawn, and G and B receive the two alternating blurred copies that are uploaded.
    /// </summary>
    private Color32[] mBuffer;                  // 迷雾缓冲数组
    private Texture2D mTexture;                 // 迷雾纹理

    private Thread mThread;                     // 线程
    /// <summary>
    /// Both threads read and write this flag, so it is volatile.
    /// </summary>
    private volatile bool mNeedUpdateTexture = false; // 是否需要更新纹理
    /// <summary>
    /// True while the blend factor rises toward 1; it also decides whether the worker's next blur
    /// goes into G or B.
    /// </summary>
    private bool mForward = true;               // 过渡方向

    private float mBlendFactor = 0f;            // 为了更平滑，将显示和隐藏做一个过渡
    private Material mMat;                      // 材质

    #endregion


    #region Static access

    static public FOW Ins = null;
    #endregion


    // 线程是否退出的标志
    private volatile bool mThreadAbort = false;

    private void Awake()
    {
        FOW.Ins = this;
        // Derived fields are computed only here, so they follow a new GridSize or MapRect only
        // when Awake runs again, as BakeHeights makes it do.
        GridSizeInverse = 1f / GridSize;
        // With MapRect 160 wide and GridSize 3, 160/3 = 53.33 rounds up to 54 columns, so the last
        // column reaches past the rect edge.
        mapXGridNum = Mathf.CeilToInt(MapRect.width * GridSizeInverse);
        mapZGridNum = Mathf.CeilToInt(MapRect.height * GridSizeInverse);
        // Truncates toward zero: MapRect.x = 7.5 with GridSize 2 gives an offset of 3.
        mapXGridOffset = (int)(MapRect.x * GridSizeInverse);
        mapZGridOffset = (int)(MapRect.y * GridSizeInverse);
    }

    private void Start()
    {
        int bufferLen = mapXGridNum * mapZGridNum;
        mBuffer = new Color32[bufferLen];

        // All channels start at 255, so every cell is hidden and the static cache in A is empty
        // too.
        Color32 black = new Color32(255, 255, 255, 255);
        for (int j = 0; j < bufferLen; ++j)
        {
            mBuffer[j] = black;
        }
        // One texel per cell with no mipmaps, so SetPixels32 can copy mBuffer as it is; Clamp
        // keeps sampling at an edge from wrapping onto the opposite side.
        mTexture = new Texture2D(mapXGridNum, mapZGridNum, TextureFormat.RGBA32, false);
        mTexture.wrapMode = TextureWrapMode.Clamp;
        mTexture.SetPixels32(mBuffer);
        mTexture.Apply();

        if (Plane != null)
        {
            // The sharedMaterial is changed, so _FogTex and _BlendFactor reach every renderer that
            // uses this material.
            mMat = Plane.GetComponent<Renderer>().sharedMaterial;
            mMat.SetTexture("_FogTex", mTexture);
        }
        
        // The worker is started only after mBuffer exists, because it begins writing into it at
        // once.
        mThread = new Thread(ThreadUpdate);
        mThread.Start();
    }

    private void OnDestroy()
    {
        FOW.Ins = null;
        Destroy(mTexture);

        // The worker is not joined; raising mThreadAbort ends its loop at its next check.
        if (mThread != null)
        {
            // 将标志设为true，线程就会退出了
            mThreadAbort = true;
            mThread = null;
        }
    }

    /// <summary>
    /// Data shared with the worker thread: a FowUnit rewrites pos and rov every frame while the
    /// worker reads them. moveable decides whether the unit is drawn into the static cache in A or
    /// redrawn on every pass.
    /// </summary>
    public sealed class Unit
    {
        public Vector3 pos;     // 单位的位置
        public float rov;       // 视野范围
        public bool moveable;   // 是否可以移动，不可移动的单位的视野会被缓存
    }


    /// <summary>
    /// Only the worker touches mUnits, so it takes no lock; other threads reach it only through the
    /// locked mAdded and mRemoved queues.
    /// </summary>
    private readonly BetterList<Unit> mUnits = new BetterList<Unit>();      // 当前缓存的单位
    private readonly BetterList<Unit> mAdded = new BetterList<Unit>();      // 新添加的单位
    private readonly BetterList<Unit> mRemoved = new BetterList<Unit>();    // 移除的单位

    // 添加更新单位，将单位添加到新添加单位列表中去
    public void AddUnit(Unit unit)
    {
        // Only the queue is locked, so a caller waits at most for the worker to drain it, not for
        // a whole pass.
        lock (mAdded)
        {
            mAdded.Add(unit);
        }
    }

    // 移除单位，将单位移除到移除单位列表中来
    public void RemoveUnit(Unit unit)
    {
        // The worker drains removals before additions, so a unit still waiting to be added is
        // only taken back out.
        lock (mAdded)
        {
            if (mAdded.Remove(unit))
            {
                return;
            }
        }
        lock (mRemoved)
        {
            mRemoved.Add(unit);
        }
    }

    /// <summary>
    /// 每帧把计算好的缓冲写入纹理，并推进过渡因子
    /// </summary>
    private void Update()
    {
        // The texture is replaced only once a sweep has reached 1 or 0 and the worker has a new
        // pass ready. If the worker is slower, the blend stays clamped at that end and the
        // direction does not flip.
        if (mNeedUpdateTexture)
        {
            if (mForward)
            {
                if (mBlendFactor >= 0.99f)
                {
                    mBlendFactor = 1f;
                    // mForward flips before the flag is cleared, so the worker's next pass, which
                    // starts only after it sees the flag cleared, blurs into the other channel.
                    mForward = false;
                    mTexture.SetPixels32(mBuffer);
                    mTexture.Apply(false);
                    mNeedUpdateTexture = false;
                }
            }
            else
            {
                if (mBlendFactor <= 0.01f)
                {
                    mBlendFactor = 0f;
                    mForward = true;
                    mTexture.SetPixels32(mBuffer);
                    mTexture.Apply(false);
                    mNeedUpdateTexture = false;
                }
            }
        }

        // 将显示和隐藏做一个过渡
        float elapsed = (Time.deltaTime / (UpdateInterval * 0.001f));
        // With UpdateInterval 250 and a 0.016 s frame, the factor moves 0.064 per frame, so one
        // sweep lasts about 16 frames, roughly one update interval.
        mBlendFactor += mForward ? elapsed : -elapsed;
        mBlendFactor = Mathf.Clamp01(mBlendFactor);
        if (mMat != null)
        {
            mMat.SetFloat("_BlendFactor", mBlendFactor);
        }
    }

    // 线程更新
    private void ThreadUpdate()
    {
        // Runs until OnDestroy raises mThreadAbort; an exception in a pass is logged and the loop
        // goes on to the next pass.
        while (!mThreadAbort)
        {
            try
            {
                // While a finished result waits for upload, the worker only sleeps, so mBuffer is
                // never written while Update copies it.
                if (!mNeedUpdateTexture)
                {
                    UpdateBuffer();
                    BlurAndSwapBuffer();
                    mNeedUpdateTexture = true;
                }

                // Once OnDestroy clears mThread this check fails, and the loop runs without
                // sleeping until it sees mThreadAbort.
                if (mThread != null && mThread.IsAlive)
                {
                    Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                Debug.LogException(ex);
            }
    	}
    }

    /// <summary>
    /// 更新缓冲
    /// </summary>
    private void UpdateBuffer()
    {
        // dirty means a static unit joined or left, so the static picture in A must be rebuilt;
        // otherwise A is reused and only moving units are drawn over it.
        bool dirty = false;

        // 处理移除
        if (mRemoved.size > 0)
        {
            lock (mRemoved)
            {
                while (mRemoved.size > 0)
                {
                    // Each queue is emptied from its end, so every RemoveAt takes the last item.
                    int last = mRemoved.size - 1;
                    Unit rem = mRemoved[last];
                    mUnits.Remove(rem);
                    mRemoved.RemoveAt(last);

                    // 不可移动的单位变化时需要重建缓存
                    if (!rem.moveable)
                    {
                        dirty = true;
                    }
                }
            }
        }

        // 处理添加
        if (mAdded.size > 0)
        {
            lock (mAdded)
            {
                while (mAdded.size > 0)
                {
                    int last = mAdded.size - 1;
                    Unit add = mAdded[last];
                    mUnits.Add(add);
                    mAdded.RemoveAt(last);

                    // 不可移动的单位变化时需要重建缓存
                    if (!add.moveable)
                    {
                        dirty = true;
                    }
                }
            }
        }

        if (dirty)
        {
            // 先设置好全黑view
            for (int i = 0, len = mBuffer.Length; i < len; ++i)
            {
                // Every cell is reset to hidden before static units draw, since UpdateVisibility
                // only ever clears R.
                mBuffer[i].r = 255;
            }

            for (int i = 0, len = mUnits.size; i < len; ++i)
            {
                if (mUnits[i].moveable)
                {
                    continue;
                }
                UpdateVisibility(mUnits[i]);
            }

            // 更新后做备份
            for (int i = 0, len = mBuffer.Length; i < len; ++i)
            {
                // A now holds only what static units can see, and later passes reuse it while
                // dirty stays false.
                mBuffer[i].a = mBuffer[i].r;
            }
            
            // 再绘制
            for (int i = 0, len = mUnits.size; i < len; ++i)
            {
                if (!mUnits[i].moveable)
                {
                    continue;
                }
                UpdateVisibility(mUnits[i]);
            }
        }
        else
        {
            // 从备份加载
            for (int i = 0, len = mBuffer.Length; i < len; ++i)
            {
                // Restoring R from A drops whatever moving units revealed last pass but keeps the
                // static view, without repeating the static line-of-sight walks.
                mBuffer[i].r = mBuffer[i].a;
            }

            // 再绘制
            for (int i = 0, len = mUnits.size; i < len; ++i)
            {
                if (!mUnits[i].moveable)
                {
                    continue;
                }
                UpdateVisibility(mUnits[i]);
            }
        }
    }

    /// <summary>
    /// Clears R for each cell in the unit's bounding square whose centre is within rov and in line
    /// of sight. With pos (10.3, 5.7), rov 2 and GridSize 1, it scans columns 8 to 12 and rows 3 to
    /// 7.
    /// </summary>
    private void UpdateVisibility(Unit unit)
    {
        // Positions are made relative to MapRect's corner, so cell (0,0) starts at MapRect.x,
        // MapRect.y.
        Vector2 pos = new Vector2(unit.pos.x - MapRect.x, unit.pos.z - MapRect.y);
        int originRow = (int)(pos.y * GridSizeInverse);
        int originCol = (int)(pos.x * GridSizeInverse);
        

        // The cast truncates toward zero, so an edge at -0.4 becomes 0 rather than -1; the clamps
        // then keep the box inside the grid.
        int left = (int)((pos.x - unit.rov) * GridSizeInverse);
        if (left < 0)
        {
            left = 0;
        }

        int right = (int)((pos.x + unit.rov) * GridSizeInverse);
        if (right >= mapXGridNum)
        {
            right = mapXGridNum - 1;
        }

        int up = (int)((pos.y + unit.rov) * GridSizeInverse);
        if (up >= mapZGridNum)
        {
            up = mapZGridNum - 1;
        }

        int down = (int)((pos.y - unit.rov) * GridSizeInverse);
        if (down < 0)
        {
            down = 0;
        }

        // Squared radius, compared with squared distance so that no square root is needed.
        float rov = unit.rov * unit.rov;

        // 已经可见的格子跳过，防止重复计算
        
        Vector2 cellCenter = Vector2.zero;
        for (int row = down; row <= up; ++row)
        {
            int m = row * mapXGridNum;
            for (int col = left; col <= right; ++col)
            {
                Color32 c = mBuffer[m + col];
                if (c.r == 0)
                {
                    continue;
                }

                cellCenter.x = (col + 0.5f) * GridSize;
                cellCenter.y = (row + 0.5f) * GridSize;
                // Only the cell centre is tested, so a cell counts as in range only if its centre
                // lies inside the circle.
                if ((cellCenter - pos).sqrMagnitude > rov)
                {
                    continue;
                }

                if (!CanSee(originRow, originCol, row, col))
                {
                    continue;
                }
                
                c.r = 0;
                mBuffer[m + col] = c;
            }
        }
    }

    /// <summary>
    /// 模糊并切换缓冲区
    /// </summary>
    private void BlurAndSwapBuffer()
    {
        // Writes a 3×3 box average of R into B when mForward is false and into G when it is true.
        // Edge cells stand in for missing neighbours: a corner counts itself four times, each edge
        // neighbour twice and the diagonal once.
        if (!mForward)
        {
            for (int row = 0; row < mapZGridNum; row++)
            {
                int o = row * mapXGridNum;

                int up = row - 1;
                if (up < 0)
                {
                    up = 0;
                }

                int down = row + 1;
                if (down == mapZGridNum)
                {
                    down = row;
                }

                up *= mapXGridNum;
                down *= mapXGridNum;

                for (int col = 0; col < mapXGridNum; col++)
                {
                    int left = col - 1;
                    if (left < 0)
                    {
                        left = 0;
                    }

                    int right = col + 1;
                    if (right == mapXGridNum)
                    {
                        right = col;
                    }

                    int i = col + o;
                    Color32 c = mBuffer[i];

                    // Only R is read and only B or G is written, so averaging in place never feeds
                    // blurred values into later cells.
                    int sum = c.r;
                    sum += mBuffer[left + o].r;
                    sum += mBuffer[right + o].r;
                    sum += mBuffer[col + up].r;
                    sum += mBuffer[col + down].r;
                    sum += mBuffer[left + up].r;
                    sum += mBuffer[right + up].r;
                    sum += mBuffer[left + down].r;
                    sum += mBuffer[right + down].r;
                    // The sum is at most 9 × 255, so the quotient fits a byte; a visible cell with
                    // four hidden neighbours gets 1020 / 9 = 113.
                    c.b = (byte)(sum / 9);
                    mBuffer[i] = c;
                }
            }
        }
        else
        {
            for (int row = 0; row < mapZGridNum; row++)
            {
                int o = row * mapXGridNum;

                int up = row - 1;
                if (up < 0)
                {
                    up = 0;
                }

                int down = row + 1;
                if (down == mapZGridNum)
                {
                    down = row;
                }

                up *= mapXGridNum;
                down *= mapXGridNum;

                for (int col = 0; col < mapXGridNum; col++)
                {
                    int left = col - 1;
                    if (left < 0)
                    {
                        left = 0;
                    }

                    int right = col + 1;
                    if (right == mapXGridNum)
                    {
                        right = col;
                    }

                    int i = col + o;
                    Color32 c = mBuffer[i];

                    int sum = c.r;
                    sum += mBuffer[left + o].r;
                    sum += mBuffer[right + o].r;
                    sum += mBuffer[col + up].r;
                    sum += mBuffer[col + down].r;
                    sum += mBuffer[left + up].r;
                    sum += mBuffer[right + up].r;
                    sum += mBuffer[left + down].r;
                    sum += mBuffer[right + down].r;
                    c.g = (byte)(sum / 9);
                    mBuffer[i] = c;
                }
            }
        }
    }

    #region 视线绘制
    private float GetHeight(int row, int col)
    {
        // 加上迷雾区域在地图中的偏移
        row += mapZGridOffset;
        col += mapXGridOffset;
        // Fog cells beyond the baked table count as flat ground at height 0 for line of sight.
        if (row < 0 || row >= heightsRow)
        {
            return 0;
        }

        if (col < 0 || col >= heightsCol)
        {
            return 0;
        }

        return heights[row * heightsCol + col];
    }

    /// <summary>
    /// 两个格子是否能相互看到
    /// </summary>
    private bool CanSee(int row1, int col1, int row2, int col2)
    {
        // A unit's own cell is visible to it, whatever its height.
        if (row1 == row2 && col1 == col2)
        {
            return true;
        }

        // 视线上有比起点高出0.5以上的格子则看不到
        float topHeight = GetHeight(row1, col1);
        int col = col1, row = row1;
        int x1 = col2, y1 = row2;
        // Steep lines swap axes, so each step moves one cell along the longer axis. From row 0,
        // col 0 to row 3, col 1, it checks rows 0 to 3 at columns 0, 0, 1, 1, both ends included.
        bool steep = System.Math.Abs(y1 - row) > System.Math.Abs(x1 - col);
        if (steep)
        {
            int t;
            t = col; col = row; row = t;
            t = x1; x1 = y1; y1 = t;
        }
        int dx = x1 > col ? x1 - col : col - x1;
        int dy = y1 > row ? y1 - row : row - y1;
        // error starts at half of dx and loses dy per step; when it drops below zero, the minor
        // axis moves by one and dx is added back.
        int error = dx >> 1;
        int col_advance = x1 > col ? 1 : -1;
        int row_advance = row < y1 ? 1 : -1;

        int currentrow = row;
        int currentcol = col;
        // The target cell is checked too, so a cell more than 0.5 above the viewer's cell is never
        // marked visible.
        while (col_advance > 0 ? currentcol <= x1 : currentcol >= x1)
        {
            float currentHeight = 0f;
            if (steep)
            {
                // In the steep case currentcol holds the row, so the arguments are swapped back.
                currentHeight = GetHeight(currentcol, currentrow);
                if (currentHeight - topHeight > 0.5f)
                {
                    return false;
                }
            }
            else
            {
                currentHeight = GetHeight(currentrow, currentcol);
                if (currentHeight - topHeight > 0.5f)
                {
                    return false;
                }
            }

            error -= dy;
            if (error < 0)
            {
                currentrow += row_advance;
                error += dx;
            }

            currentcol += col_advance;
        }

        return true;
    }
    #endregion

    // 
    // 预先烘焙每个格子的高度，取格子内障碍物的最高点
    //
    public void BakeHeights()
    {
        // Runs Awake so the derived fields and Ins match the current fields before baking.
        Awake();
        // The table covers the size of HeightMap.Ins.rect, with cells counted from world x = 0, z
        // = 0 rather than from the rect's position.
        heightsRow = Mathf.CeilToInt(HeightMap.Ins.rect.height / GridSize);
        heightsCol = Mathf.CeilToInt(HeightMap.Ins.rect.width / GridSize);
        heights = new float[heightsRow * heightsCol];
        LayerMask navMeshLayer = 1 << LayerMask.NameToLayer("DOTA3_NAVMESH");
        LayerMask defaultLayer = 1 << LayerMask.NameToLayer("Default");
        for(int row = 0; row < heightsRow; ++row)
        {
            for(int col = 0; col < heightsCol; ++col)
            {
                int i = row * heightsCol + col;
                Vector2 pos = new Vector2((col + 0.5f) * GridSize, (row + 0.5f) * GridSize);
                // Each cell starts at the ground height at its centre, which is replaced only if
                // obstacle hits are found.
                heights[i] = HeightMap.Ins.GetGoundHeight(pos.x, pos.y);

                // Rays start at y = 1000 and reach 2000 down, sampling the cell from its lower
                // corner in 0.1 steps on both axes; a hit at distance 997 gives height 3.
                Vector3 from = new Vector3(col * GridSize, 1000f, row * GridSize);
                float maxHeight = -10000f;
                for(float offsetX = 0; offsetX <= GridSize; offsetX += 0.1f)
                {
                    bool forceNone = false;
                    for (float offsetZ = 0; offsetZ <= GridSize; offsetZ += 0.1f)
                    {
                        RaycastHit hit;
                        Ray ray = new Ray(from + new Vector3(offsetX, 0, offsetZ), Vector3.down);
                        // A hit on the navmesh layer ends the search for the whole cell and
                        // discards any obstacle heights, so the cell keeps its ground height.
                        if (Physics.Raycast(ray, out hit, 2000, navMeshLayer))
                        {
                            forceNone = true;
                            break;
                        }

                        if (!Physics.Raycast(ray, out hit, 2000, defaultLayer))
                        {
                            continue;
                        }

                        float currH = from.y - hit.distance;
                        if(currH > maxHeight)
                        {
                            maxHeight = currH;
                        }
                    }
                    if (forceNone)
                    {
                        maxHeight = -10000f;
                        break;
                    }
                }
                // -10000 here means no obstacle was hit or a navmesh hit cancelled the search, so
                // the ground height stays.
                if(maxHeight > -10000f)
                {
                    heights[i] = maxHeight;
                }
            }
        }
    }
}
