namespace RenvaVo
{
    /// <summary>
    /// How a sound player picks the next clip from its list.
    /// </summary>
    public enum SelectionType
    {
        Random,
        RandomExcludeLast,
        Sequence
    }
}
