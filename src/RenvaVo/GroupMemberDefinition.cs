using RenvaVo.SydaRix.Code.Runtime.Utilities.DataDefinition;

namespace RenvaVo
{
    /// <summary>
    /// A definition that belongs to a group definition of type TGroup.
    /// </summary>
    public abstract class GroupMemberDefinition<T, TGroup> : DataDefinition<T>
        where T : GroupMemberDefinition<T, TGroup>
        where TGroup : GroupDefinition<TGroup, T>
    {
    }
}
