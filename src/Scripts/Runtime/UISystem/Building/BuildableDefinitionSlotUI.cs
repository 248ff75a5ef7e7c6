/*
 * Slot widget that shows a buildable definition through the base slot's data. Callers can pass the
 * definition itself, a placed buildable (whose Definition is shown) or nothing to clear the slot.
 */
using _Project.Scripts.Runtime.Building.Buildables;
using RenvaVo.UISystem;

namespace _Project.Scripts.Runtime.UISystem.Building
{
    public class BuildableDefinitionSlotUI : SlotUI<BuildableDefinition>
    {
        public BuildableDefinition BuildableDef => Data; 
        public void SetNull()
        {
            SetData(null);
        }
        public void SetBuildable(BuildableDefinition buildableDef)
        {
            SetData(buildableDef);
        }

        public void SetBuildable(Buildable buildable)
        {
            // A null buildable clears the slot instead of reading Definition from it.
            if(buildable!=null)
                SetData(buildable.Definition);
            else
                SetData(null);
        }
    }
}
