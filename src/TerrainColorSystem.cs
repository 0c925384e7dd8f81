/*
 * Bakes top-down colour maps of the terrain and publishes them to shaders as global textures.
 * BakeTerrainColorTexture renders the world camera from GlobalTextureSystem into a float render
 * texture under one fixed light and saves the result as PNG. It then repeats the bake for the LOD
 * map and finally calls SetGPUData. Each bake requests the world camera and disposes it when done.
 */
using UnityEngine;

[RequireComponent(typeof(GlobalTextureSystem))]
public class TerrainColorSystem : GlobalTextureSystemComponent
{
    public Texture2D m_TerrainColorTexture;
    public Texture2D m_TerrainLODColorTexture;

    private GlobalTextureSystem _system;
    /// <summary>
    /// Resolved on first access and cached after that.
    /// </summary>
    public GlobalTextureSystem GlobalSystem
    {
        get
        {
            if (_system == null)
            {
                _system = GetComponent<GlobalTextureSystem>();
            }
            return _system;
        }
    }

    /// <summary>
    /// Sets global shader textures, so any shader reading these names sees them without
    /// per-material assignment.
    /// </summary>
    public override void SetGPUData()
    {
        Shader.SetGlobalTexture("_LandfallTerrainColorTex", m_TerrainColorTexture);
        Shader.SetGlobalTexture("_TABGTerrainLodColorTex", m_TerrainLODColorTexture);
    }

    public void BakeTerrainColorTexture()
    {
        Camera cam = GlobalSystem.GetWorldCamera(GlobalTextureSystem.WorldClipPlane.TerrainBottom);
        // Twice the world size on each axis, so a 1024 by 1024 world gives a 2048 by 2048 target.
        // The float format matches the RGBAFloat encode.
        RenderTexture rt = new RenderTexture(GlobalSystem.WorldSizeX * 2, GlobalSystem.WorldSizeY * 2, 24);
        rt.format = RenderTextureFormat.ARGBFloat;
        cam.targetTexture = rt;
        // Only terrain layers are drawn in this bake; the LOD bake keeps the camera's own culling
        // mask.
        cam.cullingMask = GlobalSystem.TerrainMask;


        //turn off lights remember there status and turn it back on!
        Light[] lights = Object.FindObjectsOfType<Light>();
        // Each light's enabled state is saved so scene lights end the bake as they started.
        bool[] wasOn = new bool[lights.Length];
        for (int i = 0; i < lights.Length; i++)
        {
            wasOn[i] = lights[i].enabled;
            lights[i].enabled = false;
        }

        // A fixed white light points straight down with no shadows, so the baked colour does not
        // depend on scene lighting. It is created after the scene lights are listed, so the
        // restore loop leaves it alone.
        Light borderLight = new GameObject("terrainColorLight").AddComponent<Light>();
        borderLight.type = LightType.Directional;
        borderLight.color = Color.white;
        borderLight.transform.rotation = Quaternion.LookRotation(Vector3.down);
        borderLight.shadows = LightShadows.None;
        borderLight.intensity = 0.39f;

        cam.Render();

        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].enabled = wasOn[i];
        }

        GlobalSystem.EncodeRTasPNG(rt, TextureFormat.RGBAFloat, "TerrainColor.png");
        // The camera is disposed before the LOD bake requests a fresh one.
        GlobalSystem.DisposeWorldCamera();
        DestroyImmediate(borderLight.gameObject);

        BakeTerrainLodColor();

        SetGPUData();
    }


    private void BakeTerrainLodColor()
    {
        Camera cam = GlobalSystem.GetWorldCamera(GlobalTextureSystem.WorldClipPlane.TerrainBottom);
        RenderTexture rt = new RenderTexture(GlobalSystem.WorldSizeX * 2, GlobalSystem.WorldSizeY * 2, 24);
        rt.format = RenderTextureFormat.ARGBFloat;
        cam.targetTexture = rt;

        //turn off lights remember there status and turn it back on!
        Light[] lights = Object.FindObjectsOfType<Light>();
        bool[] wasOn = new bool[lights.Length];
        for (int i = 0; i < lights.Length; i++)
        {
            wasOn[i] = lights[i].enabled;
            lights[i].enabled = false;
        }

        Light borderLight = new GameObject("terrainColorLight").AddComponent<Light>();
        borderLight.type = LightType.Directional;
        borderLight.color = Color.white;
        borderLight.transform.rotation = Quaternion.LookRotation(Vector3.down);
        borderLight.shadows = LightShadows.None;
        borderLight.intensity = 0.39f;

        cam.Render();

        for (int i = 0; i < lights.Length; i++)
        {
            lights[i].enabled = wasOn[i];
        }

        GlobalSystem.EncodeRTasPNG(rt, TextureFormat.RGBAFloat, "TerrainLODColor.png");
        GlobalSystem.DisposeWorldCamera();
        DestroyImmediate(borderLight.gameObject);
    }
}
