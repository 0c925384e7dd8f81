/*
 * Sets one material as the shared material on both the normal and buff skinned renderers, skipping
 * any renderer left unassigned.
 */
using UnityEngine;

public class PlayerMaterialSwapper : MonoBehaviour
{
    [SerializeField]
    private SkinnedMeshRenderer m_normalRenderer,
        m_buffRenderer;

    public void SetMaterial(Material m)
    {
        if (m_normalRenderer)
        {
            m_normalRenderer.sharedMaterial = m;
        }

        if (m_buffRenderer)
        {
            m_buffRenderer.sharedMaterial = m;
        }
    }
}
