/*
 * Income modifier categories; None is the zero value and so the enum default.
 */
namespace _Project.Scripts.Runtime.IncomeSystem
{
    public enum IncomeModifierCategory
    {
        None,
        ParkingStaff,
        Decor
    }
}
