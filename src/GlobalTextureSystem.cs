/*
 * Runs the global texture bake setup. When enabled, it asks every GlobalTextureSystemComponent on
 * the same GameObject to push its data to shaders. For baking, it builds a disabled top-down
 * orthographic camera spanning the terrain heights, and writes a rendered RenderTexture to a PNG
 * under the data folder. Callers call GetWorldCamera, render into a target, pass that target to
 * EncodeRTasPNG, then call DisposeWorldCamera.
 */
using System.IO;
using UnityEngine;

[ExecuteInEditMode]
public class GlobalTextureSystem : MonoBehaviour
{
    public enum WorldClipPlane
    {
        WaterLevel = 0,
        TerrainBottom = 1
    }

    public int WorldSizeX = 2048;
    public int WorldSizeY = 2048;
    public string m_textureFolder = "5 Textures/GlobalTextures";
    public float HighestPoint;
    public float LowestPoint;
    public LayerMask TerrainMask;
    private bool hasBeenSet;
    private Camera worldCamera;

    /// <summary>
    /// In the editor Application.dataPath is the Assets folder, so by default the files go to
    /// Assets/5 Textures/GlobalTextures.
    /// </summary>
    public string TextureFolder => Application.dataPath + "/" + m_textureFolder;

    private void OnDrawGizmosSelected()
    {
        Gizmos.color = Color.red;
        // Draws the baked area, WorldSizeX by WorldSizeY and centred on the world origin like the
        // bake camera, reaching from y 0 to 400.
        Gizmos.DrawWireCube(Vector3.up * 200f, new Vector3(WorldSizeX, 400f, WorldSizeY));
    }

    private void OnEnable()
    {
        SetGPUData();
    }

    private void Update()
    {
        // SetGPUData sets this flag and nothing here clears it, so this call runs only if the call
        // from OnEnable did not finish.
        if (!hasBeenSet)
        {
            SetGPUData();
        }
    }

    private void SetGPUData()
    {
        GlobalTextureSystemComponent[] components = GetComponents<GlobalTextureSystemComponent>();
        foreach (GlobalTextureSystemComponent globalTextureSystemComponent in components)
        {
            globalTextureSystemComponent.SetGPUData();
        }
        hasBeenSet = true;
    }

    public Camera GetWorldCamera(WorldClipPlane worldClipPlane)
    {
        // Any camera left from an earlier call is destroyed first; a destroyed camera tests false,
        // so repeated calls never destroy it twice.
        if ((bool)worldCamera)
        {
            DisposeWorldCamera();
        }
        Terrain[] activeTerrains = Terrain.activeTerrains;
        // The start values are extremes so the first terrain replaces them; with no active
        // terrains, HighestPoint ends at -1000.
        float num = -1000f;
        float num2 = 1000f;
        for (int i = 0; i < activeTerrains.Length; i++)
        {
            _ = activeTerrains[i].terrainData.detailWidth;
            float num3 = activeTerrains[i].terrainData.bounds.max.y + activeTerrains[i].transform.position.y;
            float num4 = activeTerrains[i].terrainData.bounds.min.y + activeTerrains[i].transform.position.y;
            if (num3 > num)
            {
                num = num3;
            }
            if (num4 < num2)
            {
                num2 = num4;
            }
        }
        if (worldClipPlane == WorldClipPlane.WaterLevel)
        {
            // For WaterLevel the clip range is measured down to 109; LowestPoint is set back to
            // the terrain bottom after the camera is built.
            LowestPoint = 109f;
        }
        else
        {
            LowestPoint = num2;
        }
        HighestPoint = num;
        // Example: with a terrain top of 300 and WaterLevel, the range is 191. The camera sits at
        // 300.01, with the near plane at 300.00 and the far plane 191.05 below, so heights from
        // 300 down to about 108.96 render.
        float num5 = Mathf.Abs(HighestPoint - LowestPoint);
        Camera camera = new GameObject("[Global Texture System] World Camera").AddComponent<Camera>();
        camera.enabled = false;
        camera.transform.position = new Vector3(0f, HighestPoint + 0.01f, 0f);
        camera.transform.rotation = Quaternion.LookRotation(Vector3.down, Vector3.up);
        camera.orthographic = true;
        // Orthographic size is half the vertical extent, so 2048 gives a 2048-unit view; a square
        // target covers the same width.
        camera.orthographicSize = (float)WorldSizeY / 2f;
        camera.nearClipPlane = 0.01f;
        camera.farClipPlane = num5 + 0.05f;
        camera.backgroundColor = Color.black;
        camera.clearFlags = CameraClearFlags.Color;
        worldCamera = camera;
        LowestPoint = num2;
        return camera;
    }

    public void EncodeRTasPNG(RenderTexture RT, TextureFormat textureFormat, string fileName)
    {
        Texture2D texture2D = new Texture2D(RT.width, RT.height, textureFormat, true);
        RenderTexture.active = RT;
        texture2D.ReadPixels(new Rect(0f, 0f, RT.width, RT.height), 0, 0);
        texture2D.Apply();
        byte[] bytes = texture2D.EncodeToPNG();
        if (!Directory.Exists(TextureFolder))
        {
            Directory.CreateDirectory(TextureFolder);
        }
        File.WriteAllBytes(TextureFolder + "/" + fileName, bytes);
        DestroyImmediate(texture2D);
        // The RenderTexture passed in is released and destroyed here, so callers must not use it
        // afterwards; an existing file with the same name is overwritten.
        RT.Release();
        DestroyImmediate(RT);
    }

    public void DisposeWorldCamera()
    {
        DestroyImmediate(worldCamera.gameObject);
    }
}
