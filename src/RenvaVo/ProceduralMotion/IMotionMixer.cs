namespace RenvaVo.ProceduralMotion
{
    /// <summary>
    /// Mixes the results of several motions into the one pose a transform takes.
    /// </summary>
    public interface IMotionMixer
    {
    }
}
