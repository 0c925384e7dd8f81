/*
 * Holds an editable graph of road points and a helper that casts down for ground. Each RoadPoint
 * lists the points it links to. ConnectToClosest merges a point into its nearest sibling: it moves
 * the links over, redirects every reference to the merged point, then destroys it at once.
 * CreateNewRoad clones a point with a link back to the original, and gizmos draw each link plus a
 * sphere of radius 26.
 */
using System.Collections.Generic;
using UnityEngine;

public class RaycastFunctions
{
    public static RaycastHit CheckForGround(Vector3 pos)
    {
        LayerMask mask = new LayerMask();
        mask = LayerMask.GetMask("Map");
        RaycastHit raycastHit = new RaycastHit();
        // When nothing on the Map layer lies within 100 units below, the result is a default hit
        // whose transform is null.
        Physics.Raycast(new Ray(pos, Vector3.down), out raycastHit, 100f, mask);
        return raycastHit;
    }
}

public class RoadPoint : MonoBehaviour
{
    [HideInInspector]
    public GameObject mySegment;

    public RoadPoint[] connections;

    public void ConnectToClosest()
    {
        RoadPoint[] points = transform.parent.GetComponentsInChildren<RoadPoint>();
        // Only siblings closer than 1000 units qualify; if none do, nothing changes and this point
        // survives.
        float minDistance = 1000;
        RoadPoint closest = null;

        for (int i = 0; i < points.Length; i++)
        {
            if (points[i] == this)
                continue;

            float distance = Vector3.Distance(transform.position, points[i].transform.position);

            if (distance < minDistance)
            {
                closest = points[i];
                minDistance = distance;
            }
        }
        if (closest != null)
        {
            // The merged list is the closest point's links, minus those back to this point,
            // followed by all of this point's links; duplicates are kept.
            List<RoadPoint> newConnection = new List<RoadPoint>();
            for (int i = 0; i < closest.connections.Length; i++)
            {
                if (closest.connections[i] != this)
                    newConnection.Add(closest.connections[i]);
            }
            for (int i = 0; i < connections.Length; i++)
            {
                newConnection.Add(connections[i]);
            }

            closest.connections = newConnection.ToArray();
            for (int i = 0; i < points.Length; i++)
            {
                if (points[i] == this || points[i] == closest)
                    continue;
                for (int j = 0; j < points[i].connections.Length; j++)
                {
                    if (points[i].connections[j] == this)
                        points[i].connections[j] = closest;
                }
            }
            // Removes the merged point at once rather than at the end of the frame.
            DestroyImmediate(gameObject);
        }

    }

    public void CreateNewRoad()
    {
        // The clone copies this point, then its links are replaced by a single link back to this
        // point; this point gains no link to the clone.
        var newObject = GameObject.Instantiate(gameObject, transform.position, transform.rotation);
        newObject.GetComponent<RoadPoint>().connections = new RoadPoint[1];
        newObject.GetComponent<RoadPoint>().connections[0] = this;
        newObject.transform.SetParent(transform.parent);
        newObject.name = gameObject.name;
    }

    private void OnDrawGizmos()
    {

        for (int i = 0; i < connections.Length; i++)
        {
            Gizmos.color = Color.cyan;
            Gizmos.DrawLine(transform.position, connections[i].transform.position);
        }
        Gizmos.DrawWireSphere(transform.position, 26f);
    }
}
