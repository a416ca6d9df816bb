/*
 * Bakes a row-by-col grid of ground heights over an XZ rectangle by casting rays down onto one
 * physics layer, then answers height queries by bilinear interpolation between the four
 * surrounding samples. Samples are stored row-major (index y * col + x). Awake and Bake both set
 * the static Ins and recompute cell sizes, which queries depend on.
 */
using UnityEngine;

[ExecuteInEditMode]
public class HeightMap : MonoBehaviour
{
    public static HeightMap Ins;
    public int groundLayer;
    public float[] groundHeights;
    public int row = 256;
    public int col = 256;
    /// <summary>
    /// x and y are the world X and Z origin of the grid; width and height are its extent.
    /// </summary>
    public Rect rect = new Rect(0, 0, 160, 160);
    Vector2 cellSize = Vector2.zero;
    Vector2 cellSizeInverse = Vector2.zero;
    void Awake()
    {
        Ins = this;
        UpdateCellSize();
    }
    void OnDestroy()
    {
        Ins = null;
    }

    void UpdateCellSize()
    {
        cellSize.x = rect.width / col;
        cellSize.y = rect.height / row;
        cellSizeInverse.x = col / rect.width;
        cellSizeInverse.y = row / rect.height;
    }
    public Vector2 GetCellSize()
    {
        return cellSize;
    }

    public Vector2 GetCellSizeInverse()
    {
        return cellSizeInverse;
    }
    /// <summary>
    /// Returns 0 outside the grid, including the last row and column, because interpolation reads
    /// index + 1. Example: width 160, col 256 gives cellSizeInverse.x 1.6, so x 10 maps to column
    /// 16.
    /// </summary>
    public float GetGoundHeight(float x, float z)
    {
        // 计算x, z对应的heightmap索引
        x -= rect.x;
        z -= rect.y;
        int xIndex = (int)(x * cellSizeInverse.x);
        int yIndex = (int)(z * cellSizeInverse.y);
        if (xIndex < 0 || xIndex >= col - 1 || yIndex < 0 || yIndex >= row - 1)
        {
            return 0;
        }
        float LT = groundHeights[yIndex * col + xIndex];
        float RT = groundHeights[yIndex * col + xIndex + 1];
        float LB = groundHeights[(yIndex + 1) * col + xIndex];
        float RB = groundHeights[(yIndex + 1) * col + xIndex + 1];

        // px and py are the 0 to 1 position inside the cell, used as interpolation weights.
        float px = (x - xIndex * cellSize.x) * cellSizeInverse.x;
        float py = (z - yIndex * cellSize.y) * cellSizeInverse.y;
        float h0 = LT + (RT - LT) * px;
        float h1 = LB + (RB - LB) * px;
        return h0 + (h1 - h0) * py;
    }
    public void Bake()
    {
        Ins = this;
        UpdateCellSize();

        groundHeights = new float[row * col];
        LayerMask mask = 1 << groundLayer;
        bool hasRaycastFaild = false;

        for (int y = 0; y < row; y++)
        {
            for (int x = 0; x < col; x++)
            {
                // A cell that no ray hits keeps -1000.
                float goundHeight = -1000;
                // Rays start at height 1000 and reach 2000 units, so only ground between -1000 and
                // 1000 is found.
                Vector3 start = new Vector3(x * cellSize.x + rect.x, 1000, y * cellSize.y + rect.y);
                // Samples every 0.1 units across the cell and keeps the highest hit.
                for (float scanX = 0; scanX < cellSize.x; scanX += 0.1f)
                {
                    for (float scanZ = 0; scanZ < cellSize.y; scanZ += 0.1f)
                    {
                        RaycastHit hit;
                        if (!Physics.Raycast(new Ray(start + new Vector3(scanX, 0, scanZ), Vector3.down), out hit, 2000, mask))
                        {
                            hasRaycastFaild = true;
                            continue;
                        }
                        float groundY = start.y - hit.distance;
                        if (groundY > goundHeight)
                        {
                            goundHeight = groundY;
                        }
                    }
                }
                groundHeights[y * col + x] = goundHeight;
            }
        }
        if (hasRaycastFaild)
        {
            Debug.LogWarning("[heightmap]raycast faild");
        }
    }
}
