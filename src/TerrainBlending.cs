/*
 * Sends terrain-blend shader values (vertical offset, falloff and alpha) to this object's renderer
 * through a MaterialPropertyBlock, in edit mode as well as play mode. Values are resent only when
 * they change, and disabling the component writes an alpha of zero.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TerrainBlending : MonoBehaviour
{
    public float YOffset;
    public float Falloff = 1;
    [Range(0f, 1f)]
    public float blendAlpha = 1;

    /// <summary>
    /// These fields remember what was last written. They start at 1, 0 and 0, so with default
    /// settings blendAlpha 1 differs from 0 and the first Update sends the block.
    /// </summary>
    private float lastSetFalloff = 1;

    Renderer _renderer;
    MaterialPropertyBlock _propBlock;

    private float lastSetAlpha;

    void Setup()
    {
        _renderer = GetComponent<Renderer>();
        _propBlock = new MaterialPropertyBlock();
    }

    private float lastSetValue;

    void Update()
    {
        // The renderer and block are built on first use by either Update or OnDisable.
        if (_renderer == null || _propBlock == null)
            Setup();


        if (lastSetValue != YOffset || lastSetFalloff != Falloff || lastSetAlpha != blendAlpha)
        {
            // Reading the existing block first keeps any other properties already set on this
            // renderer.
            _renderer.GetPropertyBlock(_propBlock);

            _propBlock.SetFloat("_YOffset", YOffset);
            // The shader receives the reciprocal, so Falloff 2 becomes 0.5.
            _propBlock.SetFloat("_Fallof", 1 / Falloff);
            _propBlock.SetFloat("_BlendAlpha", blendAlpha);

            _renderer.SetPropertyBlock(_propBlock);
            lastSetValue = YOffset;
            lastSetFalloff = Falloff;
            lastSetAlpha = blendAlpha;
        }
    }

    /// <summary>
    /// Writes alpha 0 and records it, so re-enabling with a nonzero blendAlpha trips the change
    /// check and the values are sent again.
    /// </summary>
    void OnDisable()
    {
        if (_renderer == null || _propBlock == null)
            Setup();

        _renderer.GetPropertyBlock(_propBlock);

        _propBlock.SetFloat("_YOffset", YOffset);
        _propBlock.SetFloat("_Fallof", 1 / Falloff);
        _propBlock.SetFloat("_BlendAlpha", 0);

        _renderer.SetPropertyBlock(_propBlock);
        lastSetValue = YOffset;
        lastSetFalloff = Falloff;
        lastSetAlpha = 0;
    }

}
