/*
 * Panel for the Collect interaction type; the display UI picks it by matching GetInteractionType
 * to route info and progress.
 */
namespace _Project.Scripts.Runtime.Interaction.GUI
{
    using RenvaVo;
    using InteractionType = RenvaVo.SydaRix.Code.Runtime.Input.InteractionType;

    public sealed class CollectInfoUI : InteractableInfoDisplayer
    {
        public override InteractionType GetInteractionType() => InteractionType.Collect;
    }
}
