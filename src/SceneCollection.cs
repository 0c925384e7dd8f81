/*
 * One group of scenes in a LocalAreaSettings asset's list; the asset only stores the groups.
 */
using System;

[Serializable]
public class SceneCollection
{
}
