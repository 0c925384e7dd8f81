/*
 * On Start, registers this collider scene with the tagged ColliderStreamerManager, which must
 * exist, and adds it to the WorldMover's moved objects if one is present.
 */
using UnityEngine;

public class ColliderScene : MonoBehaviour
{
    public string sceneName;

    // Use this for initialization
    void Start ()
    {
        GameObject g = GameObject.FindGameObjectWithTag(ColliderStreamerManager.COLLIDERSTREAMERMANAGERTAG);
        g.GetComponent<ColliderStreamerManager>().AddColliderScene(this);

        GameObject g2 = GameObject.FindGameObjectWithTag(WorldMover.WORLDMOVERTAG);
        if (g2)
        {
            g2.GetComponent<WorldMover>().AddObjectToMove(transform);
        }
    }
}
