/*
 * At start, gives the AmplifyImpostor on this object every active MeshRenderer on itself and its
 * children as its renderer set.
 */
using UnityEngine;

using AmplifyImpostors;

public class AddAllMeshesToImpostor : MonoBehaviour
{

    AmplifyImpostors.AmplifyImpostor impostor;

    // Start is called before the first frame update
    void Start()
    {
        impostor = GetComponent<AmplifyImpostors.AmplifyImpostor>();

        impostor.Renderers = GetComponentsInChildren<MeshRenderer>();
    }


}
