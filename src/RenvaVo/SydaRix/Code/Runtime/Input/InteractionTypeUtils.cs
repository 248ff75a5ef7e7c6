/*
 * Extension shorthands that each test an InteractionType for a single value, so callers can write
 * type.IsCollect().
 */
namespace RenvaVo.SydaRix.Code.Runtime.Input
{
    public static class InteractionTypeUtils
    {
        public static bool IsInteract(this InteractionType interactionType)
        {
            return interactionType == InteractionType.Interact;
        }

        public static bool IsCollect(this InteractionType interactionType)
        {
            return interactionType == InteractionType.Collect;
        }
    }
}
