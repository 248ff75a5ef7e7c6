// Stand-in for the Unity engine: Cursor, whose lock state is a held value; its visibility shows nothing.
namespace UnityEngine
{
    public enum CursorLockMode
    {
        None,
        Locked
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }

        public static bool visible
        {
            set { }
        }
    }
}
