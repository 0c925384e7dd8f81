// Stand-in for the vector-shapes package (Shapes): shape components holding what is set on them.
using UnityEngine;

namespace Shapes
{
    public abstract class ShapeRenderer : MonoBehaviour
    {
    }

    public class Disc : ShapeRenderer
    {
        public float AngRadiansEnd { get; set; }
    }
}
