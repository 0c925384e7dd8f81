// Stand-in for the engine's UnityEngine.Physics: the fixed step and the scene queries.
namespace UnityEngine
{
    public static class Physics
    {
        /// <summary>One fixed step of the simulation.</summary>
        internal static void Simulate(float deltaTime)
        {
        }
    }
}
