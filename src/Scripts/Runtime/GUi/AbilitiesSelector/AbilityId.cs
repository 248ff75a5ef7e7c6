/*
 * Ability identifiers with explicit integer values, so reordering the members keeps the stored
 * numbers unchanged.
 */
namespace _Project.Scripts.Runtime.GUi.AbilitiesSelector
{
    public enum AbilityId
    {
        Main=0,
        Inventory=1,
        PoliceBat=2,
        Broom=3,
        SellGun=4,
        TrashBin=5,
        Flashlight=6
    }
}
