namespace RenvaVo.SydaRix.Code.Runtime.Character
{
    /// <summary>
    /// Marks an interface as a character module, one that ICharacter.GetModule finds.
    /// </summary>
    public interface ICharacterModule
    {
    }
}
