namespace RenvaVo.SydaRix.Code.Runtime.Input
{
    /// <summary>
    /// The kind of interaction a character starts on an interactable: using it, or picking it up.
    /// </summary>
    public enum InteractionType
    {
        Interact,
        Collect
    }
}
