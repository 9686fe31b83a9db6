// Stand-in for the Unity engine: its event delegates and the UI types that the scripts name.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
}

namespace UnityEngine.UI
{
    public class Text : Component { }
    public class Button : Component { }
}
