/*
 * Collects registered Shadow objects and, in each LateUpdate, builds one mesh of flat squares
 * under those near the camera. It draws that mesh with material for this camera only. Awake sets
 * the static Ins that Shadow objects register with, and OnDestroy clears it.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
public class ShadowMgr : MonoBehaviour
{
    public static ShadowMgr Ins;
    public Material material;

    Transform mTrans;
    Mesh mShadowMesh;
    HashSet<Shadow> mShadows;

    BetterList<Vector3> mVertices;
    BetterList<int> mTriangles;
    BetterList<Vector2> mUVs;

    public float heightOffset = 0.1f;
    /// <summary>
    /// This clip area is in world x and z and is offset by the camera's position each frame. With
    /// the camera at x = 10, z = 5, it spans x -10 to 30 and z -15 to 25.
    /// </summary>
    public Rect clipRect = new Rect(-20, -20, 40, 40);

    void Awake()
    {
        Ins = this;
        mTrans = transform;
        mShadowMesh = new Mesh();
        mShadows = new HashSet<Shadow>();

        mVertices = new BetterList<Vector3>();
        mTriangles = new BetterList<int>();
        mUVs = new BetterList<Vector2>();
    }

    void OnDestroy()
    {
        Ins = null;
    }

    void LateUpdate()
    {
        mVertices.Clear();
        mUVs.Clear();
        mTriangles.Clear();

        Vector3 camPos = mTrans.position;

        Rect rect = clipRect;
        rect.x += camPos.x;
        rect.y += camPos.z;

        int idx = 0;
        foreach (Shadow shadow in mShadows)
        {
            Vector3 shadowPos = shadow.Pos;
            if (!rect.Contains(new Vector2(shadowPos.x, shadowPos.z)))
            {
                continue;
            }

            // Each shadow becomes a square with sides of 2 × radius, centered on its x and z and
            // raised heightOffset above its y.
            float radius = shadow.radius;
            float minX = shadowPos.x - radius;
            float maxX = shadowPos.x + radius;
            float minZ = shadowPos.z - radius;
            float maxZ = shadowPos.z + radius;

            float y = shadowPos.y + heightOffset;
            mVertices.Add(new Vector3(minX, y, minZ));
            mVertices.Add(new Vector3(minX, y, maxZ));
            mVertices.Add(new Vector3(maxX, y, maxZ));
            mVertices.Add(new Vector3(maxX, y, minZ));

            mUVs.Add(new Vector2(0, 0));
            mUVs.Add(new Vector2(1, 0));
            mUVs.Add(new Vector2(1, 1));
            mUVs.Add(new Vector2(0, 1));

            // Two triangles cover vertices idx to idx+3, and idx then advances by four for the
            // next quad.
            mTriangles.Add(idx);
            mTriangles.Add(idx + 1);
            mTriangles.Add(idx + 3);
            mTriangles.Add(idx + 1);
            mTriangles.Add(idx + 2);
            mTriangles.Add(idx + 3);

            idx += 4;
        }

        // With no shadow in range, the mesh is neither rebuilt nor drawn this frame.
        if (idx == 0)
        {
            return;
        }

        mShadowMesh.Clear();
        mShadowMesh.vertices = mVertices.ToArray();
        mShadowMesh.uv = mUVs.ToArray();
        mShadowMesh.triangles = mTriangles.ToArray();

        // DrawMesh submits the mesh for this frame only, on this object's layer and to this
        // camera.
        Graphics.DrawMesh(mShadowMesh, Matrix4x4.identity, material,
            gameObject.layer, GetComponent<Camera>());
    }

    public void AddShadow(Shadow shadow)
    {
        mShadows.Add(shadow);
    }

    public void RemoveShadow(Shadow shadow)
    {
        mShadows.Remove(shadow);
    }
}
