// Stand-in for the engine's renderers (Renderer, MeshRenderer, SkinnedMeshRenderer, LineRenderer,
// TrailRenderer, ParticleSystemRenderer) and MeshFilter, LODGroup: holders of materials and
// settings; nothing is drawn.
using System;
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private Material[] m_Materials = new Material[0];
        [NonSerialized] private bool m_OwnsMaterials;
        private MaterialPropertyBlock m_PropertyBlock;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        /// <summary>The world box around the vertices of the object's mesh (MeshFilter) as the
        /// transform places them; an empty box at the object's position without a mesh.</summary>
        public Bounds bounds
        {
            get
            {
                Transform t = transform;
                Mesh mesh = GetComponent<MeshFilter>()?.sharedMesh;
                Vector3[] vertices = mesh != null ? mesh.m_Vertices : new Vector3[0];
                var box = new Bounds(vertices.Length > 0 ? t.TransformPoint(vertices[0]) : t.position, Vector3.zero);
                foreach (Vector3 v in vertices) box.Encapsulate(t.TransformPoint(v));
                return box;
            }
        }

        public Material sharedMaterial
        {
            get { return m_Materials.Length > 0 ? m_Materials[0] : null; }
            set
            {
                if (m_Materials.Length == 0) m_Materials = new Material[1];
                m_Materials[0] = value;
                m_OwnsMaterials = false;
            }
        }

        /// <summary>A copy of the array: changes reach the renderer only when it is assigned back.</summary>
        public Material[] sharedMaterials
        {
            get { return (Material[])m_Materials.Clone(); }
            set
            {
                m_Materials = value == null ? new Material[0] : (Material[])value.Clone();
                m_OwnsMaterials = false;
            }
        }

        /// <summary>The renderer's own copy of its first material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!m_OwnsMaterials)
                {
                    for (int i = 0; i < m_Materials.Length; i++)
                    {
                        if (m_Materials[i] != null) m_Materials[i] = new Material(m_Materials[i]) { name = m_Materials[i].name + " (Instance)" };
                    }
                    m_OwnsMaterials = true;
                }
                return m_Materials.Length > 0 ? m_Materials[0] : null;
            }
            set { sharedMaterial = value; }
        }

        public void GetPropertyBlock(MaterialPropertyBlock properties)
        {
            properties.CopyFrom(m_PropertyBlock);
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            if (m_PropertyBlock == null) m_PropertyBlock = new MaterialPropertyBlock();
            m_PropertyBlock.CopyFrom(properties);
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
        public bool updateWhenOffscreen { get; set; }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[2];

        public float widthMultiplier { get; set; } = 1f;

        public void SetPosition(int index, Vector3 position) => m_Positions[index] = position;
    }

    public class TrailRenderer : Renderer
    {
        public float time { get; set; } = 5f;
        public float startWidth { get; set; } = 1f;
        public float widthMultiplier { get; set; } = 1f;
        public Gradient colorGradient { get; set; } = new Gradient();

        /// <summary>The colour gradient's start; setting it makes a two-key gradient to endColor.</summary>
        public Color startColor
        {
            get { return colorGradient.Evaluate(0f); }
            set { SetEnds(value, endColor); }
        }

        /// <summary>The colour gradient's end; setting it makes a two-key gradient from startColor.</summary>
        public Color endColor
        {
            get { return colorGradient.Evaluate(1f); }
            set { SetEnds(startColor, value); }
        }

        private void SetEnds(Color start, Color end)
        {
            var gradient = new Gradient();
            gradient.SetKeys(new[] { new GradientColorKey(start, 0f), new GradientColorKey(end, 1f) },
                new[] { new GradientAlphaKey(start.a, 0f), new GradientAlphaKey(end.a, 1f) });
            colorGradient = gradient;
        }

        /// <summary>Drops the trail's points; nothing is drawn here, so there are none.</summary>
        public void Clear()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh sharedMesh { get; set; }
    }

    public class LODGroup : Component
    {
    }
}
