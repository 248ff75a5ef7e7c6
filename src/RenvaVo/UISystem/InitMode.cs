namespace RenvaVo.UISystem
{
    /// <summary>
    /// The message in which a player UI behaviour attaches to the local player.
    /// </summary>
    public enum InitMode
    {
        Awake,
        Start
    }
}
