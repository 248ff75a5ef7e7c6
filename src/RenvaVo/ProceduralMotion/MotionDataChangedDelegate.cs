namespace RenvaVo.ProceduralMotion
{
    /// <summary>
    /// This type of delegate is used when motion data is changed. 
    /// The delegate is fired when SetMotionData is called, or when the motion logic updates with changed data.
    /// </summary>
    public delegate void MotionDataChangedDelegate(bool forceUpdate);
}
