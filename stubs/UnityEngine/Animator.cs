// Stand-in for the engine's UnityEngine.Animator: keeps the state it was told to play and its
// speed; no animation runs.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        private string m_State;
        private float m_NormalizedTime;

        public float speed { get; set; } = 1f;

        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            m_State = stateName;
            m_NormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
    }
}
