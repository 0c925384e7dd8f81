/*
 * Makes players see-through outside the ring by swapping their standard-shader materials for
 * transparent clones, and swapping them back later. A single scene instance, reached through
 * static methods, keeps a table of original-to-clone pairs that all players share. The first
 * switch for a player registers its materials and clones any that are not yet cloned. Every switch
 * then rewrites the material slots of each child renderer using that table.
 */
using System.Collections.Generic;
using UnityEngine;

public class RingPlayerMaterialHandler : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and read by the static methods, so a handler must be in the scene before they
    /// are called. OnDestroy clears it only if it still points at this object.
    /// </summary>
    private static RingPlayerMaterialHandler instance;

    /// <summary>
    /// Only materials using this shader get a transparent clone; materials with any other shader
    /// keep rendering unchanged outside the ring.
    /// </summary>
    public Shader standardShader;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Pairs an original shared material with its transparent clone; lookups search the pairs in
    /// both directions.
    /// </summary>
    private struct RingMaterialWrapper
    {
        public Material originalMaterial;
        public Material newMaterial;
    }

    /// <summary>
    /// Shared across players, so two players using the same material share one clone; entries are
    /// never removed.
    /// </summary>
    private List<RingMaterialWrapper> RingMaterialWrappers = new List<RingMaterialWrapper>();

    /// <summary>
    /// The flag on Player limits registration to once per player; later calls only swap.
    /// </summary>
    public static void SwitchToOutsideRing(Player player)
    {
        if (!player.registeredRingMaterials)
        {
            //register if its the first time this particular player is doing it.
            instance.RegisterNewPlayer(player);
        }


        instance.SwapToOutsideMaterials(player);
    }

    /// <summary>
    /// An unregistered player never had materials swapped, so there is nothing to restore.
    /// </summary>
    public static void SwitchToNormal(Player player)
    {
        if (player.registeredRingMaterials)
        {
            instance.SwapToNormalMaterials(player);
        }
    }

    private void SwapToOutsideMaterials(Player player)
    {
        Renderer[] rs = player.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rs.Length; i++)
        {
            // sharedMaterials hands back an array, so edits only take effect when it is assigned
            // back below. Using shared rather than instance materials avoids creating a material
            // copy per renderer.
            Material[] materials = rs[i].sharedMaterials;
            for (int j = 0; j < materials.Length; j++)
            {
                Material m = materials[j];
                Material newMaterial = SwapToOutsideMaterial(m);
                // Materials with no entry in the table, such as those with other shaders, stay in
                // place.
                if (newMaterial != null)
                {
                    materials[j] = newMaterial;
                }
            }
            rs[i].sharedMaterials = materials;
        }
    }

    private void SwapToNormalMaterials(Player player)
    {
        Renderer[] rs = player.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rs.Length; i++)
        {
            Material[] materials = rs[i].sharedMaterials;
            for (int j = 0; j < materials.Length; j++)
            {
                Material m = materials[j];
                Material newMaterial = SwapToNormalMaterial(m);
                if (newMaterial != null)
                {
                    materials[j] = newMaterial;
                }
            }
            rs[i].sharedMaterials = materials;
        }
    }

    private Material SwapToOutsideMaterial(Material mat)
    {
        for (int i = 0; i < RingMaterialWrappers.Count; i++)
        {
            if (RingMaterialWrappers[i].originalMaterial == mat)
            {
                return RingMaterialWrappers[i].newMaterial;
            }
        }
        return null;
    }

    /// <summary>
    /// Reverse lookup from clone to original; a null result leaves the slot untouched.
    /// </summary>
    private Material SwapToNormalMaterial(Material mat)
    {
        for (int i = 0; i < RingMaterialWrappers.Count; i++)
        {
            if (RingMaterialWrappers[i].newMaterial == mat)
            {
                return RingMaterialWrappers[i].originalMaterial;
            }
        }
        return null;
    }

    /// <summary>
    /// Gathers each distinct standard-shader material across all child renderers first, then wraps
    /// only those not already in the table.
    /// </summary>
    private void RegisterNewPlayer(Player player)
    {
        Renderer[] rs = player.GetComponentsInChildren<Renderer>();
        List<Material> materials = new List<Material>();
        for (int i = 0; i < rs.Length; i++)
        {
            for (int j = 0; j < rs[i].sharedMaterials.Length; j++)
            {
                Material mat = rs[i].sharedMaterials[j];
                if (!materials.Contains(mat) && mat.shader == standardShader)
                {
                    materials.Add(mat);
                }
            }
        }
        for (int i = 0; i < materials.Count; i++)
        {
            if (!MaterialAlreadyWrapped(materials[i]))
            {
                RingMaterialWrappers.Add(WrapMaterial(materials[i]));
            }
        }

        player.registeredRingMaterials = true;
    }

    private RingMaterialWrapper WrapMaterial(Material material)
    {
        RingMaterialWrapper wrapper = new RingMaterialWrapper();
        wrapper.originalMaterial = material;
        // Instantiate makes a separate material, so the original stays opaque for players inside
        // the ring.
        Material newMaterial = Instantiate(material);
        newMaterial.SetOverrideTag("RenderType", "Transparent");

        // Standard-shader premultiplied transparency: source colour added as is, background scaled
        // by one minus alpha, no depth writes, and render queue 3000 so it draws in the
        // transparent pass.
        newMaterial.SetInt("_SrcBlend", (int)UnityEngine.Rendering.BlendMode.One);
        newMaterial.SetInt("_DstBlend", (int)UnityEngine.Rendering.BlendMode.OneMinusSrcAlpha);
        newMaterial.SetInt("_ZWrite", 0);
        newMaterial.DisableKeyword("_ALPHATEST_ON");
        newMaterial.DisableKeyword("_ALPHABLEND_ON");
        newMaterial.EnableKeyword("_ALPHAPREMULTIPLY_ON");
        newMaterial.renderQueue = 3000;
        wrapper.newMaterial = newMaterial;

        return wrapper;
    }

    private bool MaterialAlreadyWrapped(Material mat)
    {
        for (int i = 0; i < RingMaterialWrappers.Count; i++)
        {
            if (RingMaterialWrappers[i].originalMaterial == mat)
            {
                return true;
            }
        }

        return false;
    }

    private void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
