// Stand-in for the world-streaming package: the scene streamer, the collider-scene manager and the
// world mover as plain holders (no scenes are streamed and nothing is moved here).
using System.Collections.Generic;
using UnityEngine;

/// <summary>Would load the scene tiles around its player; keeps its settings and grid position.</summary>
public class Streamer : MonoBehaviour
{
    public Transform player;
    public int maxParallelSceneLoading = 1;
    public int sceneLoadWaitFrames = 2;
    public bool useLoadingRangeMin = true;

    /// <summary>The grid cell the player is in.</summary>
    public int PositionX;
    public int PositionY;
    public int PositionZ;

    /// <summary>Unloads the scenes this streamer loaded; it loads none here.</summary>
    public void UnloadAllScenes()
    {
    }
}

/// <summary>Keeps the collider scenes that register with it.</summary>
public class ColliderStreamerManager : MonoBehaviour
{
    public const string COLLIDERSTREAMERMANAGERTAG = "ColliderStreamerManager";

    private readonly List<MonoBehaviour> m_ColliderScenes = new List<MonoBehaviour>();

    public void AddColliderScene(MonoBehaviour colliderScene) => m_ColliderScenes.Add(colliderScene);
}

/// <summary>Keeps the objects it would shift when the world origin moves.</summary>
public class WorldMover : MonoBehaviour
{
    public const string WORLDMOVERTAG = "WorldMover";

    private readonly List<Transform> m_ObjectsToMove = new List<Transform>();

    public void AddObjectToMove(Transform objectToMove) => m_ObjectsToMove.Add(objectToMove);
}
