// Stand-in for the engine's UnityEngine.Ping: nothing is sent from here, so no answer ever comes
// (isDone stays false and time stays -1).
namespace UnityEngine
{
    public sealed class Ping
    {
        public Ping(string address)
        {
        }

        public bool isDone => false;
        public int time => -1;

        public void DestroyPing()
        {
        }
    }
}
