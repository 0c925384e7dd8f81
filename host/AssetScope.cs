// Builds objects as assets (prefabs outside any scene, with no lifecycle), as the engine's asset files hold them.
using UnityEngine;

namespace Host
{
    public static class AssetScope
    {
        public static T Of<T>(System.Func<T> build)
        {
            bool before = Engine.BuildingAssets;
            Engine.BuildingAssets = true;
            try
            {
                return build();
            }
            finally
            {
                Engine.BuildingAssets = before;
            }
        }

        /// <summary>A child object under a parent, at a local position.</summary>
        public static GameObject Child(Transform parent, string name, Vector3 localPosition = default(Vector3))
        {
            var go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = localPosition;
            return go;
        }

        /// <summary>A curve through the given (time, value) keys.</summary>
        public static AnimationCurve Curve(params float[] timesAndValues)
        {
            var keys = new Keyframe[timesAndValues.Length / 2];
            for (int i = 0; i < keys.Length; i++) keys[i] = new Keyframe(timesAndValues[2 * i], timesAndValues[2 * i + 1]);
            return new AnimationCurve(keys);
        }
    }
}
