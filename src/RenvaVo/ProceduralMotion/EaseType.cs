namespace RenvaVo.ProceduralMotion
{
    /// <summary>
    /// The curve a tween follows from its start value to its end value.
    /// </summary>
    public enum EaseType
    {
        Linear
    }
}
