namespace MediaScene.Core.Model
{
    /// <summary>
    /// The player's orientation: as set up, or turned round (MainWindow's RotateGroup states).
    /// </summary>
    public enum Rotate
    {
        Normal,
        Rotated
    }
}
