/*
 * Bakes a shoreline texture. It renders terrain depth at water level from an overhead camera, then
 * raises its contrast with a compute shader. It then applies a separable Gaussian blur several
 * times and saves the result as a PNG. SetGPUData publishes the saved texture and the padding as
 * global shader values. BakeShoreTexture depends on the sibling GlobalTextureSystem for world
 * size, the terrain mask, the camera, and the PNG encoding.
 */
using UnityEngine;

[RequireComponent(typeof(GlobalTextureSystem))]
public class OceanShoreSystem : GlobalTextureSystemComponent
{
    public Texture2D m_ShoreIntensityTex;
    public Shader m_DepthReplacementShader;
    public ComputeShader m_ContractComputeShader;
    public ComputeShader m_BlurComputeShader;

    /// <summary>
    /// Extra pixels added on every side of the world area. The same value is sent to shaders so
    /// they can offset lookups.
    /// </summary>
    public int padding = 100;
    public int radius = 2;
    public int iterations = 2;

    /// <summary>
    /// Used only as the divisor for dispatch group counts along the blurred axis.
    /// </summary>
    protected const int gpuMemoryBlockSizeBlur = 1024;
    protected const int maxRadius = 92;

    private GlobalTextureSystem _system;
    /// <summary>
    /// Lazily caches the required sibling component on first access.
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

    public override void SetGPUData()
    {
        Shader.SetGlobalTexture("_LandfallShoreIntensityTex", m_ShoreIntensityTex);
        Shader.SetGlobalFloat("_LandfallShorePadding", padding);
    }

    public void BakeShoreTexture()
    {
        Camera cam = GlobalSystem.GetWorldCamera(GlobalTextureSystem.WorldClipPlane.WaterLevel);
        // For example, a 1024 x 1024 world with padding 100 gives a 1224 x 1224 float render
        // texture. Random write is enabled so the compute shaders can write into it.
        var shoreRT = new RenderTexture(GlobalSystem.WorldSizeX + padding * 2, GlobalSystem.WorldSizeY + padding * 2, 24);
        shoreRT.format = RenderTextureFormat.ARGBFloat;
        shoreRT.enableRandomWrite = true;
        shoreRT.Create();

        cam.SetReplacementShader(m_DepthReplacementShader, "RenderType");
        cam.targetTexture = shoreRT;

        cam.cullingMask = (int)GlobalSystem.TerrainMask;
        // Half the world height plus padding makes the view cover the padded height. For example,
        // 1024 / 2 + 100 = 612 covers 1224 units.
        cam.orthographicSize = GlobalSystem.WorldSizeY / 2f + padding;
        cam.Render();

        ApplyContrast(shoreRT);

        // Each iteration runs a full horizontal and vertical pass, so the blur widens with every
        // pass.
        for (int i = 0; i < iterations; i++)
        {
            ApplyBlur(shoreRT);
        }

        GlobalSystem.EncodeRTasPNG(shoreRT, TextureFormat.RGBAFloat, "ShoreSDF.png");

        // The world camera is disposed only after the texture has been encoded.
        GlobalSystem.DisposeWorldCamera();
    }

    private void ApplyContrast(RenderTexture RT)
    {
        int thresholdKernel = m_ContractComputeShader.FindKernel("Contrast");
        m_ContractComputeShader.SetTexture(thresholdKernel, "Result", RT);

        // Dispatches width / 8 by height / 8 groups using integer division. For example, 1224 / 8
        // gives 153.
        m_ContractComputeShader.Dispatch(thresholdKernel, RT.width / 8, RT.height / 8, 1);
    }

    /// <summary>
    /// Copies RT into rt2, blurs rt2 horizontally into rt1, blurs rt1 vertically into rt0, and
    /// copies rt0 back into RT. Three temporary textures and a weight buffer are created and freed
    /// on each call.
    /// </summary>
    private void ApplyBlur(RenderTexture RT)
    {
        int horzKernel = m_BlurComputeShader.FindKernel("HorzBlurCs");
        int vertKernel = m_BlurComputeShader.FindKernel("VertBlurCs");

        m_BlurComputeShader.SetInt("blurRadius", radius);

        var rt0 = CreateTexture(RT);
        var rt1 = CreateTexture(RT);
        var rt2 = CreateTexture(RT);

        m_BlurComputeShader.SetTexture(horzKernel, "source", rt2);
        m_BlurComputeShader.SetTexture(horzKernel, "horBlurOutput", rt1);

        m_BlurComputeShader.SetTexture(vertKernel, "horBlurOutput", rt1);
        m_BlurComputeShader.SetTexture(vertKernel, "verBlurOutput", rt0);

        var weights = CalculateWeights();
        m_BlurComputeShader.SetBuffer(horzKernel, "gWeights", weights);
        m_BlurComputeShader.SetBuffer(vertKernel, "gWeights", weights);
        m_BlurComputeShader.SetInt("blurRadius", radius);

        int dispatchSizeX = Mathf.CeilToInt(RT.width / (float)gpuMemoryBlockSizeBlur);
        int dispatchSizeY = Mathf.CeilToInt(RT.height / (float)gpuMemoryBlockSizeBlur);

        Graphics.Blit(RT, rt2);

        // The horizontal pass uses ceil(width / 1024) groups in X and one group per row. The
        // vertical pass swaps these roles. For example, a width of 1224 needs 2 groups.
        m_BlurComputeShader.Dispatch(horzKernel, dispatchSizeX, RT.height, 1);
        m_BlurComputeShader.Dispatch(vertKernel, RT.width, dispatchSizeY, 1);

        Graphics.Blit(rt0, RT);

        rt0.Release();
        rt1.Release();
        rt2.Release();
        weights.Dispose();
    }

    private ComputeBuffer CalculateWeights()
    {
        // With the default radius of 2, sigma is about 1.333.
        float sigma = radius / 1.5f;

        // The buffer length 2 * radius + 1 matches the kernel OneDimensinalKernel returns.
        var buffer = new ComputeBuffer(radius * 2 + 1, sizeof(float));
        var data = OneDimensinalKernel(radius, sigma);
        buffer.SetData(data);
        return buffer;
    }

    private float[] OneDimensinalKernel(int radius, float sigma)
    {
        var kernel = new float[radius * 2 + 1];
        float invSigma = 1.0f / sigma;
        float sum = 0;

        for (var u = 0; u <= radius; ++u)
        {
            // Gaussian density at offset u. The constant factor cancels during normalisation
            // below.
            double gaussian = 0.39894 * Mathf.Exp(-0.5f * u * u * invSigma * invSigma) * invSigma;

            kernel[radius + u] = (float)gaussian;
            kernel[radius - u] = (float)gaussian;

            // Every offset other than 0 fills two mirrored slots, so it counts twice in the sum.
            if (u != 0)
            {
                sum += (float)gaussian * 2;
            }
            else
            {
                sum += (float)gaussian;
            }
        }

        // Scales the weights to sum to 1. For radius 2 and sigma 1.333, the raw values 1, 0.755
        // and 0.325 sum to 3.159. They become about 0.317 at the centre, 0.239 at ±1 and 0.103 at
        // ±2.
        for (var u = 0; u < radius * 2 + 1; ++u)
        {
            kernel[u] *= 1f / sum;
        }

        return kernel;
    }

    /// <summary>
    /// Creates a texture matching the source size in float format. Random write allows compute
    /// writes, and clamp wrapping keeps edge samples from wrapping around.
    /// </summary>
    private RenderTexture CreateTexture(RenderTexture srcRT)
    {
        var rt = new RenderTexture(srcRT.width, srcRT.height, 24);
        rt.format = RenderTextureFormat.ARGBFloat;
        rt.enableRandomWrite = true;
        rt.wrapMode = TextureWrapMode.Clamp;
        rt.Create();
        return rt;
    }
}
