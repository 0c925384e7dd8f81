/*
 * Two enums with implicit numbering; the sampling levels x4 to x32 map to 0 through 3.
 */
using UnityEngine;

namespace DeepSky.Haze {
    public enum DS_LightFalloff {
        Unity,
        Quadratic
    }

    public enum DS_SamplingQuality {
        x4, x8, x16, x32
    }

}
