namespace RenvaVo.WieldableSystem
{
    /// <summary>
    /// The blocker of one action of a wieldable (use, aim, reload).
    /// </summary>
    public sealed class ActionBlockHandler
    {
    }
}
