/*
 * Draws an outline glow around a chosen set of renderers as a camera image effect. The renderer
 * list is kept in a command buffer that draws each renderer with a solid-colour silhouette
 * material, and AddRenderer, RemoveRenderer and ClearAll rebuild that buffer whenever the list
 * changes. Each frame OnRenderImage runs the buffer into a full-screen texture, blurs a
 * quarter-size copy with alternating horizontal and vertical passes, and hands both textures plus
 * the source image to the combine material. The materials and the buffer exist only between
 * OnEnable and OnDisable.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;

[ExecuteInEditMode]
public class CameraOutline : MonoBehaviour
{
    public Shader blurShader;
    public Shader silhouetteShader;
    public Shader combineShader;
    /// <summary>
    /// Renderers drawn into the silhouette; OnDisable empties it, so renderers must be added again
    /// after the component is re-enabled.
    /// </summary>
    public List<Renderer> silhouettes;
    /// <summary>
    /// Number of horizontal-plus-vertical blur pass pairs; zero leaves only the first downsampling
    /// blit.
    /// </summary>
    public int blurIterCount = 1;
    public float blurScale = 1.0f;
    public float Strength = 1.0f;
    public Color outlineColor = Color.red;

    private Material blurMaterial;
    private Material silhouetteMaterial;
    private Material combineMaterial;
    private Camera mCamera;
    private CommandBuffer renderCommand;

    /// <summary>
    /// Duplicates are ignored, so each renderer is drawn once per frame.
    /// </summary>
    public void AddRenderer(Renderer renderer)
    {
        if (!silhouettes.Contains(renderer))
        {
            silhouettes.Add(renderer);
            RefreshCommand();
        }
    }

    public void RemoveRenderer(Renderer renderer)
    {
        if (silhouettes.Contains(renderer))
        {
            silhouettes.Remove(renderer);
            RefreshCommand();
        }
    }

    public void ClearAll()
    {
        silhouettes.Clear();
        RefreshCommand();
    }

    void OnEnable()
    {
        blurMaterial = new Material(blurShader);
        silhouetteMaterial = new Material(silhouetteShader);
        combineMaterial = new Material(combineShader);

        renderCommand = new CommandBuffer();
        renderCommand.name = "Render Solid Color Silhouette";

        mCamera = GetComponent<Camera>();

        RefreshCommand();
    }

    void RefreshCommand()
    {
        // While disabled there is no buffer; OnEnable builds it from the list.
        if (renderCommand == null) return;

        renderCommand.Clear();
        // Clears colour and depth to transparent so that only silhouettes remain in the target
        // when the buffer runs.
        renderCommand.ClearRenderTarget(true, true, Color.clear);
        for (int i = 0; i < silhouettes.Count; i++)
        {
            renderCommand.DrawRenderer(silhouettes[i], silhouetteMaterial);
        }
    }

    void OnDisable()
    {
        if (renderCommand == null) return;

        DestroyImmediate(blurMaterial);
        DestroyImmediate(silhouetteMaterial);
        DestroyImmediate(combineMaterial);
        blurMaterial = null;
        silhouetteMaterial = null;
        combineMaterial = null;

        renderCommand.Clear();
        renderCommand.Dispose();
        renderCommand = null;

        mCamera = null;

        silhouettes.Clear();
    }

    void OnDestroy()
    {
        if (renderCommand == null) return;

        blurMaterial = null;
        silhouetteMaterial = null;
        combineMaterial = null;

        renderCommand.Clear();
        renderCommand = null;

        mCamera = null;

        silhouettes.Clear();
        silhouettes = null;
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (renderCommand == null) return;

        // Set every frame, so a change to outlineColor shows up on the next rendered frame.
        silhouetteMaterial.SetColor("_SolidColor", outlineColor);

        RenderTexture silhouetteRT = RenderTexture.GetTemporary(
            Screen.width, Screen.height);
        Graphics.SetRenderTarget(silhouetteRT);
        Graphics.ExecuteCommandBuffer(renderCommand);

        // Quarter resolution per axis, e.g. 1920x1080 gives 480x270, which makes each blur pass
        // cheaper and spreads the blur wider.
        RenderTexture blurRT1 = RenderTexture.GetTemporary(
            Screen.width >> 2, Screen.height >> 2);
        Graphics.Blit(silhouetteRT, blurRT1, blurMaterial);

        RenderTexture blurRT2 = RenderTexture.GetTemporary(
            Screen.width >> 2, Screen.height >> 2);

        for (int i = 0; i < blurIterCount; i++)
        {
            // Offsets are one full-screen texel scaled by blurScale, e.g. blurScale 1 at 1920 wide
            // gives about 0.00052 in UV units; after each pair the result is back in blurRT1.
            blurMaterial.SetVector("offsets", new Vector4(blurScale / Screen.width, 0, 0, 0));
            Graphics.Blit(blurRT1, blurRT2, blurMaterial);
            blurMaterial.SetVector("offsets", new Vector4(0, blurScale / Screen.height, 0, 0));
            Graphics.Blit(blurRT2, blurRT1, blurMaterial);
        }

        combineMaterial.SetTexture("_SolidSilhouette", silhouetteRT);
        combineMaterial.SetTexture("_BlurSilhouette", blurRT1);
        combineMaterial.SetFloat("_Strength", Strength);
        Graphics.Blit(src, dest, combineMaterial);

        // Temporaries are returned only after the combine blit, because the combine material still
        // samples silhouetteRT and blurRT1 during it.
        RenderTexture.ReleaseTemporary(silhouetteRT);
        RenderTexture.ReleaseTemporary(blurRT1);
        RenderTexture.ReleaseTemporary(blurRT2);

    }
}
