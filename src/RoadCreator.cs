/*
 * Builds physics roads at start. It puts a segment from the ballSource prefab at every child
 * RoadPoint, then lays a chain of extra segments along each listed connection. Each segment gets a
 * Rigidbody and a fully locked ConfigurableJoint to the link before it, and the last link is
 * joined to the target point's segment. The first loop must finish before the second, because
 * chains read mySegment on both end points.
 */
using UnityEngine;

public class RoadCreator : MonoBehaviour
{
    public GameObject ballSource;
    public LayerMask mask;

    private void Start()
    {
        // Spawn road segments on each point
        RoadPoint[] componentsInChildren = GetComponentsInChildren<RoadPoint>();
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            componentsInChildren[i].mySegment = CreateSegment(componentsInChildren[i].transform.position);
            componentsInChildren[i].mySegment.AddComponent<TryToStayInPlace>();
            componentsInChildren[i].mySegment.transform.localScale *= 1.2f;
        }


        // A connection listed on both of its points produces two separate chains.
        for (int i = 0; i < componentsInChildren.Length; i++)
        {
            for (int j = 0; j < componentsInChildren[i].connections.Length; j++)
            {
                CreateChain(componentsInChildren[i], componentsInChildren[i].connections[j]);
            }
        }
    }

    public void GenerateRoads()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).transform.name == "Road")
            {
                GenerateRoad(transform.GetChild(i));
            }
        }
    }

    void GenerateRoad(Transform target)
    {
        for (int i = 0; i < target.childCount; i++)
        {
            // Casts straight down from each child, up to 100 units, against the Map layer; a miss
            // leaves ray.transform null.
            RaycastHit ray = RaycastFunctions.CheckForGround(target.GetChild(i).position);
            if (ray.transform)
            {
                Vector3 target_v3 = ray.point;

            }
        }
    }

    void CreateChain(RoadPoint from, RoadPoint to)
    {
        float linkLenght = 30f;

        // Input / output
        Vector3 fromPos = from.transform.position;
        Vector3 toPos = to.transform.position;

        // Calculations
        Vector3 direction = (toPos - fromPos).normalized;
        // Counts the links between the ends, not counting the ends themselves. For example, points
        // 95 units apart give round(3.17) - 1 = 2 links, at 30 and 60 units from the start. Points
        // less than 45 units apart give zero or a negative count, so the loop adds nothing and the
        // two point segments are joined directly.
        int amount = Mathf.RoundToInt((Vector3.Distance(toPos, fromPos) / linkLenght)) - 1;

        GameObject lastLink = from.mySegment.gameObject;

        // Each connection gets its own Road container under this creator, holding that chain's
        // intermediate links.
        var referance = new GameObject("Road");

        var road = referance.AddComponent<Road>();

        road.firstPoint = from.gameObject;
        road.lastPoint = to.gameObject;

        referance.transform.SetParent(transform);
        for (int i = 0; i < amount; i++)
        {
            lastLink = CreateSegment(fromPos + (direction * (1 + i) * linkLenght), lastLink);
            lastLink.transform.SetParent(referance.transform);
        }
        // With no intermediate links, lastLink is still the from segment, so the two point
        // segments are joined directly.
        ConnectObjects(lastLink, to.mySegment.gameObject);
    }

    GameObject CreateSegment(Vector3 pos, GameObject connectedTo = null)
    {
        GameObject link = Instantiate(ballSource);
        link.transform.position = pos;
        link.transform.SetParent(transform);
        link.AddComponent<Rigidbody>();

        if (connectedTo)
            ConnectObjects(link, connectedTo);


        return link;
    }

    void ConnectObjects(GameObject from, GameObject to)
    {
        ConfigurableJoint joint = from.AddComponent<ConfigurableJoint>();
        joint.connectedBody = to.GetComponent<Rigidbody>();

        // With all six axes locked, the limits set below do not loosen the link, and the two
        // bodies keep their relative pose.
        joint.xMotion = ConfigurableJointMotion.Locked;
        joint.yMotion = ConfigurableJointMotion.Locked;
        joint.zMotion = ConfigurableJointMotion.Locked;
        joint.angularXMotion = ConfigurableJointMotion.Locked;
        joint.angularYMotion = ConfigurableJointMotion.Locked;
        joint.angularZMotion = ConfigurableJointMotion.Locked;
        joint.anchor = Vector3.zero;
        SoftJointLimit limit = joint.linearLimit;
        limit.limit = 2f;
        joint.linearLimit = limit;
        // The same 35-degree limit is copied into all four angular limits.
        limit = joint.lowAngularXLimit;
        limit.limit = 35f;
        joint.lowAngularXLimit = limit;
        joint.highAngularXLimit = limit;
        joint.angularYLimit = limit;
        joint.angularZLimit = limit;
    }
}
