// Stand-in for the inspector add-on (Sirenix.OdinInspector): its serialized base classes, which only
// let the editor show dictionaries. Resources.Load and Instantiate handle those fields here.
using UnityEngine;

namespace Sirenix.OdinInspector
{
    public class SerializedScriptableObject : ScriptableObject { }

    public class SerializedMonoBehaviour : MonoBehaviour { }
}
