// Stand-in for the Unity engine: KeyCode, the keys the game and the host press; the mouse buttons follow Mouse0 in order.
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Alpha1,
        Alpha2,
        Alpha3,
        Mouse0,
        Mouse2 = Mouse0 + 2
    }
}
