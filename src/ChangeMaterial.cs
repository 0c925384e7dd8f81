/*
 * GO replaces every material slot of every MeshRenderer under this object's root with one
 * material. It assigns through sharedMaterials, so no per-renderer material instances are created.
 */
using UnityEngine;

public class ChangeMaterial : MonoBehaviour
{
    MeshRenderer[] renderers;


    public Material materialToChangeTo;


    public void GO()
    {
        renderers = transform.root.GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < renderers.Length; i++)
        {
            var materials = renderers[i].sharedMaterials;
            for (int j = 0; j < materials.Length; j++)
            {
                materials[j] = materialToChangeTo;
            }

            renderers[i].sharedMaterials = materials;
        }
    }

}
