/*
 * Scatters a set number of randomly chosen debris prefabs on a flat disc around the spawner at
 * Start, giving each a random scale, a dragged Rigidbody and optional tag-based removal.
 */
using UnityEngine;

public class TrashSimulator : MonoBehaviour
{
    public GameObject[] trashObjects;

    public int objects;

    public float area = 10f;

    public float minScaleFactor = 1f;

    public float maxScaleFactor = 1f;

    public bool freezeRotation;

    public string killTag = "";

    public PhysicMaterial material;

    private void Start()
    {
        for (int i = 0; i < objects; i++)
        {
            Quaternion rotation = Random.rotation;
            if (freezeRotation)
            {
                rotation = Quaternion.Euler(0f, Random.Range(0f, 360f), 0f);
            }
            // insideUnitSphere times area with y dropped gives a horizontal offset of up to area
            // units at the spawner's height.
            Vector3 vector = Random.insideUnitSphere * area;
            vector.y = 0f;
            // Integer Random.Range excludes its upper bound, so the index always fits, but
            // trashObjects must hold at least one prefab.
            GameObject gameObject = Object.Instantiate(trashObjects[Random.Range(0, trashObjects.Length)], base.transform.position + vector, rotation);
            gameObject.transform.localScale *= Random.Range(minScaleFactor, maxScaleFactor);
            gameObject.transform.SetParent(base.transform, worldPositionStays: true);
            if (killTag != "")
            {
                KillMeIfICollideWithTag killMeIfICollideWithTag = gameObject.AddComponent<KillMeIfICollideWithTag>();
                killMeIfICollideWithTag.killTag = killTag;
            }
            Rigidbody rigidbody = gameObject.AddComponent<Rigidbody>();
            if (freezeRotation)
            {
                rigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
            }
            rigidbody.drag = 0.25f;
            // This searches the whole spawner, so every MeshCollider under it, earlier spawns
            // included, gets the material and turns convex, which a non-kinematic Rigidbody
            // requires.
            MeshCollider[] componentsInChildren = GetComponentsInChildren<MeshCollider>();
            for (int j = 0; j < componentsInChildren.Length; j++)
            {
                componentsInChildren[j].sharedMaterial = material;
                componentsInChildren[j].convex = true;
            }
        }
    }
}
