/*
 * Asset holding area-loading settings: scene collections, a centre point, a distance and display
 * flags, with no logic.
 */
using System.Collections.Generic;
using UnityEngine;

public class LocalAreaSettings : ScriptableObject
{
    public List<SceneCollection> currentCollections = new List<SceneCollection>();
    public int listSizeCollections;
    public int distanceFromCenter;
    public bool tiles;
    public bool collectionsCollapsed = true;
    public Vector3 CenterPoint;
    public bool showLoadingPoint = true;
}
