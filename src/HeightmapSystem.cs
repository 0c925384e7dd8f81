/*
 * Bakes terrain height images and publishes them, with their height range, as global shader
 * values. BakeHeightmapInformation renders the terrain layers from above with a depth replacement
 * shader into a float target and saves Heightmap.png. It then bakes LODHeightmap.png the same way
 * from worldLODMax and republishes the shader values.
 */
using UnityEngine;

[RequireComponent(typeof(GlobalTextureSystem))]
public class HeightmapSystem : GlobalTextureSystemComponent
{
    public Texture2D m_HeightmapTexture;
    public Texture2D m_WorldLODHeightmap;
    public Shader m_DepthReplacementShader;
    public float worldLODMax = 240f;
    private GlobalTextureSystem _system;

    public GlobalTextureSystem GlobalSystem
    {
        get
        {
            // Cached on first use; RequireComponent keeps a GlobalTextureSystem on the same
            // object.
            if (_system == null)
            {
                _system = GetComponent<GlobalTextureSystem>();
            }
            return _system;
        }
    }

    public override void SetGPUData()
    {
        Shader.SetGlobalTexture("_LandfallHeightmapTex", m_HeightmapTexture);
        Shader.SetGlobalFloat("_LandfallHeightmapMin", MapSettings.GetCurrentWaterHeight());
        // The maximum comes from HighestPoint, which GetWorldCamera updates on every bake.
        Shader.SetGlobalFloat("_LandfallHeightmapMax", GlobalSystem.HighestPoint);
        Shader.SetGlobalFloat("_TABGLODHeightmapMax", worldLODMax);
        Shader.SetGlobalTexture("_TABGLODHeightmapTex", m_WorldLODHeightmap);
    }

    public void BakeHeightmapInformation()
    {
        Camera worldCamera = GlobalSystem.GetWorldCamera(GlobalTextureSystem.WorldClipPlane.WaterLevel);
        // Twice the world size on each side: a 2048 world gives a 4096 by 4096 target, two texels
        // per world unit.
        RenderTexture renderTexture = new RenderTexture(GlobalSystem.WorldSizeX * 2, GlobalSystem.WorldSizeY * 2, 24);
        renderTexture.format = RenderTextureFormat.ARGBFloat;
        worldCamera.targetTexture = renderTexture;
        worldCamera.cullingMask = GlobalSystem.TerrainMask;
        // Only objects whose RenderType tag matches a subshader of the replacement shader are
        // drawn.
        worldCamera.SetReplacementShader(m_DepthReplacementShader, "RenderType");
        worldCamera.Render();
        // EncodeRTasPNG destroys this target, so the LOD bake creates a new one.
        GlobalSystem.EncodeRTasPNG(renderTexture, TextureFormat.RGBAFloat, "Heightmap.png");
        GlobalSystem.DisposeWorldCamera();
        BakeWorldLODHeightmap();
        SetGPUData();
    }

    private void BakeWorldLODHeightmap()
    {
        Camera worldCamera = GlobalSystem.GetWorldCamera(GlobalTextureSystem.WorldClipPlane.WaterLevel);
        // The camera moves to worldLODMax and its far plane reaches down to 109; for example, 240
        // gives 131.05.
        worldCamera.transform.position = new Vector3(worldCamera.transform.position.x, worldLODMax, worldCamera.transform.position.z);
        float num = Mathf.Abs(worldLODMax - 109f);
        worldCamera.farClipPlane = num + 0.05f;
        RenderTexture renderTexture = new RenderTexture(GlobalSystem.WorldSizeX * 2, GlobalSystem.WorldSizeY * 2, 24);
        renderTexture.format = RenderTextureFormat.ARGBFloat;
        // The culling mask keeps the new camera's default, so every layer renders here, unlike in
        // the first bake.
        worldCamera.targetTexture = renderTexture;
        worldCamera.SetReplacementShader(m_DepthReplacementShader, "RenderType");
        worldCamera.Render();
        GlobalSystem.EncodeRTasPNG(renderTexture, TextureFormat.RGBAFloat, "LODHeightmap.png");
        GlobalSystem.DisposeWorldCamera();
    }
}
