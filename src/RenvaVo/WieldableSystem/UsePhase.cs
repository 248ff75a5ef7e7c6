/*
 * Stages passed to IUseInputHandler.Use: the start, hold and end of a use input.
 */
namespace RenvaVo.WieldableSystem
{
    public enum UsePhase 
    {
        Start,
        Hold,
        End
    }
}
