/*
 * Holds the prop layers and spawns, tracks and deletes props. SpawnObjects builds each prop: a
 * random prefab from the layer, a Rigidbody, scale, drag, convex colliders, and a PDSOBJ tracker
 * added to allObjects, then the layer's effect components. The drop, spray, cluster, eraser and
 * wind tools all reach props through this list and the single Instance.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PhysicsDressingSystem
{
    [System.Serializable]
    public class PhysicsDressingObject
    {
        public GameObject objectToSpawn;
    }

    [System.Serializable]
    public class PhysicsDressingLayer
    {
        public PhysicsDressingObject[] objects;

        public float rooting;

        public int clustering;

        public bool killOnTerrain;

        public float lookUpForce;
    }

    public class PhysicsDressingSystem : MonoBehaviour
    {
        public PhysicsDressingLayer[] layers;

        /// <summary>
        /// Index into layers used by the drop and spray tools; number keys 1 to 9 choose 0 to 8.
        /// </summary>
        public int selectedLayer = 0;

        /// <summary>
        /// Parent of all spawned props, created in Start, so SpawnObjects needs Start to have run
        /// first.
        /// </summary>
        private GameObject rootObject;

        [HideInInspector]
        public List<PDSOBJ> allObjects = new List<PDSOBJ>();

        private static PhysicsDressingSystem instance;
        /// <summary>
        /// Found with FindObjectOfType on first use and then cached; if several systems exist,
        /// whichever that call returns is used.
        /// </summary>
        public static PhysicsDressingSystem Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<PhysicsDressingSystem>();
                }

                return instance;
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            rootObject = new GameObject("RootObject");
        }

        // Update is called once per frame
        void Update()
        {
            for (int i = 0; i < 9; i++)
            {
                if (Input.GetKeyDown(KeyCode.Alpha1 + i))
                {
                    SetLayer(i);
                }
            }
        }

        private void SetLayer(int layer = 0)
        {
            // Indexes past the last layer are ignored, which keeps selectedLayer valid.
            if (layer >= layers.Length)
            {
                return;
            }

            selectedLayer = layer;
        }

        public GameObject SpawnObjects(Vector3 spawnPos, Quaternion spawnRot, Vector3 force, int layer, bool recursiveSpawn = false)
        {
            GameObject objToSpawn = null;

            // Picks one prefab uniformly; the integer Range excludes its upper bound, so every
            // index is valid for a non-empty array.
            objToSpawn = layers[layer].objects[Random.Range(0, layers[layer].objects.Length)].objectToSpawn;


            GameObject obj = Instantiate(objToSpawn, spawnPos, spawnRot);

            if (!obj.GetComponent<Rigidbody>())
            {
                // Prefabs without a Rigidbody get one with mass 10.
                obj.AddComponent<Rigidbody>().mass = 10;
            }

            // Multiplies the prefab's own scale by a random factor, so minScale 25 and maxScale
            // 100 give 0.5 to 2.
            obj.transform.localScale *= Random.Range(PDSOptions.minScale/50f, PDSOptions.maxScale/50f);

            obj.transform.parent = rootObject.transform;

            Rigidbody rig = obj.GetComponent<Rigidbody>();

            rig.AddForce(force, ForceMode.VelocityChange);

            PDSOCollisionChecker col = rig.gameObject.AddComponent<PDSOCollisionChecker>();

            if (layers[layer].killOnTerrain)
            {
                col.killOnTerrain = true;
            }

            // With dragWhen 1, drag waits for the first landing through the collision checker;
            // otherwise it is set now. Either way it is objectDrag × 0.3.
            if (PDSOptions.dragWhen == 1)
            {
                col.targetDrag = PDSOptions.objectDrag*0.3f;
            }
            else
            {
                rig.drag = PDSOptions.objectDrag * 0.3f;
                rig.angularDrag = PDSOptions.objectDrag * 0.3f;
                col.targetDrag = rig.drag;
            }

            MeshCollider[] cols = obj.GetComponentsInChildren<MeshCollider>();

            for (int i = 0; i < cols.Length; i++)
            {
                // Unity needs convex MeshColliders on non-kinematic Rigidbodies, so every child
                // mesh collider is made convex.
                if (!cols[i].convex)
                {
                    cols[i].convex = true;
                }
            }

            PDSOBJ pdsobj = obj.AddComponent<PDSOBJ>();

            pdsobj.prefabObject = objToSpawn;
            pdsobj.layer = layer;

            allObjects.Add(pdsobj);

            // Cluster children pass true, so they get no layer effects.
            if (!recursiveSpawn)
            {
                AddEffects(obj, layer);
            }

            return obj;
        }

        void AddEffects(GameObject obj, int layer)
        {
            PhysicsDressingLayer l = layers[layer];

            if(l.rooting != 0)
            {
                obj.AddComponent<PDSORoot>().rootHeight = l.rooting;
            }

            if (l.clustering != 0)
            {
                obj.AddComponent<PDSOCluster>().spawns = l.clustering;
            }

            if (l.lookUpForce != 0)
            {
                obj.AddComponent<PDSOLookUp>().force = l.lookUpForce;
            }
        }

        /// <summary>
        /// Only props that carry PDSOBJ and are still tracked get destroyed; terrain and other
        /// objects hit by the eraser are left alone, and a second call on the same prop does
        /// nothing.
        /// </summary>
        public void DeleteObject(GameObject objectToDelete)
        {
            PDSOBJ pdso = objectToDelete.GetComponent<PDSOBJ>();

            if (pdso)
            {
                if (allObjects.Contains(pdso))
                {
                    allObjects.Remove(pdso);
                    Destroy(objectToDelete);
                }
            }
        }

        /// <summary>
        /// Freezes props by destroying their Rigidbody components; PDSOBJ and the wind then skip
        /// them through their rig checks.
        /// </summary>
        public void RemovePhysics()
        {
            for(int i = 0; i < allObjects.Count; i++)
            {
                if(allObjects[i] == null)
                {
                    continue;
                }

                if (allObjects[i].rig)
                {
                    Destroy(allObjects[i].rig);
                }
            }
        }
    }
}
