// Stand-in for the engine's UnityEngine.Collider and its kinds (box, sphere, mesh, terrain) and
// PhysicMaterial: each collider gives its world shape to the queries (a mesh or terrain collider as its
// bounds box), which the fixed step's plain contacts (Contacts) test too.
using System;

namespace UnityEngine
{
    public class Collider : Component
    {
        private bool m_Enabled = true;
        private bool m_IsTrigger;
        private PhysicMaterial m_Material;
        private bool m_MaterialIsInstance;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public bool isTrigger
        {
            get { return m_IsTrigger; }
            set { m_IsTrigger = value; }
        }

        public PhysicMaterial sharedMaterial
        {
            get { return m_Material; }
            set { m_Material = value; m_MaterialIsInstance = false; }
        }

        /// <summary>This collider's own material: the first read copies the shared one (or makes a new one).</summary>
        public PhysicMaterial material
        {
            get
            {
                if (!m_MaterialIsInstance)
                {
                    m_Material = m_Material != null ? Instantiate(m_Material) : new PhysicMaterial();
                    m_MaterialIsInstance = true;
                }
                return m_Material;
            }
            set { m_Material = value; m_MaterialIsInstance = value != null; }
        }

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parent)
                {
                    Rigidbody body = t.GetComponent<Rigidbody>();
                    if (body != null) return body;
                }
                return null;
            }
        }

        /// <summary>The world box around the shape; empty when the collider is off or its object inactive.</summary>
        public Bounds bounds => IsLive ? WorldShape.GetBounds() : default(Bounds);

        public Vector3 ClosestPoint(Vector3 position) => WorldShape.ClosestPoint(position);

        internal bool IsLive => m_Enabled && !m_Destroyed && gameObject.activeInHierarchy;

        internal PhysicsShape WorldShape => ShapeAt(transform.position, transform.rotation);

        /// <summary>The shape with this object placed at the given pose (its scale kept).</summary>
        internal virtual PhysicsShape ShapeAt(Vector3 position, Quaternion rotation) => PhysicsShape.Box(position, rotation, Vector3.zero);

        internal static Vector3 Abs(Vector3 v) => new Vector3(Math.Abs(v.x), Math.Abs(v.y), Math.Abs(v.z));
    }

    public class BoxCollider : Collider
    {
        private Vector3 m_Size = Vector3.one;

        public Vector3 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        internal override PhysicsShape ShapeAt(Vector3 position, Quaternion rotation)
        {
            Vector3 scale = transform.lossyScale;
            return PhysicsShape.Box(position, rotation, Vector3.Scale(m_Size, scale) * 0.5f);
        }
    }

    public class SphereCollider : Collider
    {
        private float m_Radius = 0.5f;

        public float radius
        {
            get { return m_Radius; }
            set { m_Radius = value; }
        }

        internal override PhysicsShape ShapeAt(Vector3 position, Quaternion rotation)
        {
            Vector3 s = Abs(transform.lossyScale);
            return PhysicsShape.Sphere(position, m_Radius * Math.Max(s.x, Math.Max(s.y, s.z)));
        }
    }

    /// <summary>A mesh collider; the queries take it as its mesh's bounds box in the object's axes.</summary>
    public class MeshCollider : Collider
    {
        private bool m_Convex;
        private Mesh m_SharedMesh;

        public bool convex
        {
            get { return m_Convex; }
            set { m_Convex = value; }
        }

        public Mesh sharedMesh
        {
            get { return m_SharedMesh; }
            set { m_SharedMesh = value; }
        }

        internal override PhysicsShape ShapeAt(Vector3 position, Quaternion rotation)
        {
            Vector3[] vertices = m_SharedMesh != null ? m_SharedMesh.vertices : new Vector3[0];
            if (vertices.Length == 0) return base.ShapeAt(position, rotation);
            var box = new Bounds(vertices[0], Vector3.zero);
            foreach (Vector3 v in vertices) box.Encapsulate(v);
            Vector3 scale = transform.lossyScale;
            return PhysicsShape.Box(position + rotation * Vector3.Scale(box.center, scale), rotation, Vector3.Scale(box.extents, scale));
        }
    }

    /// <summary>A terrain collider; the queries take it as the bounds box of the heights of the terrain on
    /// its object (a terrain is neither turned nor scaled).</summary>
    public class TerrainCollider : Collider
    {
        internal override PhysicsShape ShapeAt(Vector3 position, Quaternion rotation)
        {
            Terrain terrain = GetComponent<Terrain>();
            TerrainData data = terrain != null ? terrain.terrainData : null;
            if (data == null) return base.ShapeAt(position, rotation);
            int n = data.heightmapResolution;
            float low = 1f, high = 0f;
            foreach (float h in data.GetHeights(0, 0, n, n))
            {
                low = Math.Min(low, h);
                high = Math.Max(high, h);
            }
            Vector3 size = data.size;
            var min = new Vector3(0f, low * size.y, 0f);
            var max = new Vector3(size.x, high * size.y, size.z);
            return PhysicsShape.Box(position + (min + max) * 0.5f, Quaternion.identity, (max - min) * 0.5f);
        }
    }

    public class PhysicMaterial : Object
    {
        private float m_DynamicFriction = 0.6f;

        public float dynamicFriction
        {
            get { return m_DynamicFriction; }
            set { m_DynamicFriction = value; }
        }
    }
}
