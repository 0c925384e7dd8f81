// Stand-in for the impostor-baking package (AmplifyImpostors): the impostor component holding the
// renderers it would bake (its enums are in src/AmplifyImpostors/).
using UnityEngine;

namespace AmplifyImpostors
{
    public class AmplifyImpostor : MonoBehaviour
    {
        public Renderer[] Renderers { get; set; }
    }
}
