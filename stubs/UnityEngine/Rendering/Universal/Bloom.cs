// Stand-in for the Unity engine's Universal Render Pipeline: Bloom, a volume component with intensity and threshold.
namespace UnityEngine.Rendering.Universal
{
    public sealed class Bloom : VolumeComponent
    {
        public MinFloatParameter threshold = new MinFloatParameter(0.9f, 0f);

        public MinFloatParameter intensity = new MinFloatParameter(0f, 0f);
    }
}
