// Stand-in for the Unity engine: RectTransform, a Transform with a rectangle for UI layout.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get; set; }

        public Vector2 sizeDelta { get; set; }

        public Vector2 anchorMin { get; set; }

        public Vector2 anchorMax { get; set; }

        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
    }
}
