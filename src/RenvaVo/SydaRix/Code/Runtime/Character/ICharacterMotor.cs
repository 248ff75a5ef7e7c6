namespace RenvaVo.SydaRix.Code.Runtime.Character
{
    /// <summary>
    /// The character module that carries its body: the current height (lower while crouching) and the standing one.
    /// </summary>
    public interface ICharacterMotor
    {
        float Height { get; }

        float DefaultHeight { get; }
    }
}
