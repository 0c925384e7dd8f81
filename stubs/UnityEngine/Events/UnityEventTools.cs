// Stand-in for the editor's UnityEditor.Events.UnityEventTools: adds a persistent call with a fixed
// argument to an event, as the editor keeps it in a scene or prefab file (the host builds those).
using UnityEngine.Events;

namespace UnityEditor.Events
{
    public static class UnityEventTools
    {
        public static void AddBoolPersistentListener(UnityEventBase unityEvent, UnityAction<bool> call, bool argument)
        {
            unityEvent.AddPersistent(call, argument);
        }
    }
}
