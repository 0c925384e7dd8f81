// Stand-in for the engine's terrain (Terrain, TerrainData, TerrainLayer, DetailPrototype,
// DetailRenderMode): a height grid and the detail settings held as set; nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Terrain : Behaviour
    {
        public TerrainData terrainData { get; set; }
        public bool allowAutoConnect { get; set; }
        public float detailObjectDensity { get; set; } = 1f;
        public Terrain leftNeighbor { get; private set; }
        public Terrain rightNeighbor { get; private set; }
        public Terrain topNeighbor { get; private set; }
        public Terrain bottomNeighbor { get; private set; }

        // The neighbours of a tile are set by the engine's terrain grouping (none here).

        /// <summary>The enabled terrains of the active objects.</summary>
        public static Terrain[] activeTerrains => FindObjectsOfType<Terrain>().Where(t => t.enabled).ToArray();
    }

    public sealed class TerrainData : Object
    {
        private int m_HeightmapResolution = 33;
        private float[,] m_Heights;
        private DetailPrototype[] m_DetailPrototypes = new DetailPrototype[0];
        private TerrainLayer[] m_TerrainLayers = new TerrainLayer[0];

        /// <summary>World size: x and z the extent, y the height of a height of 1.</summary>
        public Vector3 size { get; set; } = new Vector3(1000f, 600f, 1000f);

        /// <summary>The box of the terrain in its own space: x and z over its size, y from the
        /// lowest to the highest height.</summary>
        public Bounds bounds
        {
            get
            {
                float low = 1f, high = 0f;
                foreach (float h in Heights)
                {
                    low = Mathf.Min(low, h);
                    high = Mathf.Max(high, h);
                }
                var min = new Vector3(0f, low * size.y, 0f);
                var max = new Vector3(size.x, high * size.y, size.z);
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }

        public int heightmapResolution
        {
            get { return m_HeightmapResolution; }
            set
            {
                m_HeightmapResolution = value;
                m_Heights = null;
            }
        }

        private float[,] Heights => m_Heights ?? (m_Heights = new float[m_HeightmapResolution, m_HeightmapResolution]);

        /// <summary>Heights in [0, 1], indexed [y, x], of the block from (xBase, yBase).</summary>
        public float[,] GetHeights(int xBase, int yBase, int width, int height)
        {
            var block = new float[height, width];
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++) block[y, x] = Heights[yBase + y, xBase + x];
            }
            return block;
        }

        public void SetHeights(int xBase, int yBase, float[,] heights)
        {
            for (int y = 0; y < heights.GetLength(0); y++)
            {
                for (int x = 0; x < heights.GetLength(1); x++) Heights[yBase + y, xBase + x] = Mathf.Clamp01(heights[y, x]);
            }
        }

        /// <summary>The height in world units at a sample of the grid.</summary>
        public float GetHeight(int x, int y)
        {
            int last = m_HeightmapResolution - 1;
            return Heights[Mathf.Clamp(y, 0, last), Mathf.Clamp(x, 0, last)] * size.y;
        }

        private int m_DetailResolutionPerPatch = 8;

        public int detailWidth { get; private set; } = 1024;

        public void SetDetailResolution(int detailResolution, int resolutionPerPatch)
        {
            detailWidth = detailResolution;
            m_DetailResolutionPerPatch = resolutionPerPatch;
        }

        /// <summary>Copies of the prototypes: changes count once the array is assigned back.</summary>
        public DetailPrototype[] detailPrototypes
        {
            get { return m_DetailPrototypes.Select(p => p.Copy()).ToArray(); }
            set { m_DetailPrototypes = value.Select(p => p.Copy()).ToArray(); }
        }

        public TerrainLayer[] terrainLayers
        {
            get { return (TerrainLayer[])m_TerrainLayers.Clone(); }
            set { m_TerrainLayers = (TerrainLayer[])value.Clone(); }
        }

        public float wavingGrassStrength { get; set; } = 0.5f;
        public float wavingGrassAmount { get; set; } = 0.5f;
        public Color wavingGrassTint { get; set; } = new Color(0.7f, 0.6f, 0.5f, 0f);
    }

    public sealed class TerrainLayer : Object
    {
    }

    public enum DetailRenderMode
    {
        GrassBillboard = 0,
        VertexLit = 1,
        Grass = 2,
    }

    public sealed class DetailPrototype
    {
        public Texture2D prototypeTexture { get; set; }
        public Color healthyColor { get; set; } = new Color(0.26f, 0.98f, 0.16f, 1f);
        public Color dryColor { get; set; } = new Color(0.8f, 0.74f, 0.1f, 1f);
        public float minWidth { get; set; } = 1f;
        public float maxWidth { get; set; } = 2f;
        public float minHeight { get; set; } = 1f;
        public float maxHeight { get; set; } = 2f;
        public DetailRenderMode renderMode { get; set; } = DetailRenderMode.Grass;

        internal DetailPrototype Copy() => (DetailPrototype)MemberwiseClone();
    }
}
