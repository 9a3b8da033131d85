namespace MediaScene.Core.Interfaces
{
    /// <summary>
    /// A point of interest as the player shows it.
    /// </summary>
    public interface IPoi
    {
    }
}
