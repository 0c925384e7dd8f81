/*
 * Base for parts on the same GameObject as GlobalTextureSystem, which calls SetGPUData on each to
 * push its data to shaders.
 */
using UnityEngine;

public abstract class GlobalTextureSystemComponent : MonoBehaviour
{
    public abstract void SetGPUData();
}
