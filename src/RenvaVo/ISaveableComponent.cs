namespace RenvaVo
{
    /// <summary>
    /// A component whose state the save system keeps: SaveMembers gives its members in a fixed
    /// order and LoadMembers takes them back in that order.
    /// </summary>
    public interface ISaveableComponent
    {
        void LoadMembers(object[] members);
        object[] SaveMembers();
    }
}
