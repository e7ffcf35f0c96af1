// Stand-in for Unity's UnityEngine.EventSystems.UIBehaviour: the MonoBehaviour base of the UI parts.
namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }
}
