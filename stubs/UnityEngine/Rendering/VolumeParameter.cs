// Stand-in for the Unity engine's render pipeline core: volume parameters, each holding a value.
namespace UnityEngine.Rendering
{
    public class VolumeParameter<T>
    {
        private T m_Value;

        public VolumeParameter(T value)
        {
            m_Value = value;
        }

        public virtual T value
        {
            set => m_Value = value;
        }
    }

    /// <summary>A float that never goes below its minimum.</summary>
    public class MinFloatParameter : VolumeParameter<float>
    {
        public float min;

        public MinFloatParameter(float value, float min)
            : base(value)
        {
            this.min = min;
            this.value = value;
        }

        public override float value
        {
            set => base.value = Mathf.Max(value, min);
        }
    }
}
