namespace RenvaVo
{
    /// <summary>
    /// The character module that moves it; its active state tells how it moves.
    /// </summary>
    public interface IMovementController
    {
        MovementStateType ActiveState { get; }
    }
}
