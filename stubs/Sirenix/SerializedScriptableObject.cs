// Stand-in for the inspector package's Sirenix.OdinInspector.SerializedScriptableObject: a plain
// data-asset base (its extra serialization is the editor's business).
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public abstract class SerializedScriptableObject : ScriptableObject
    {
    }
}
