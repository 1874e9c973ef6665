// Replaces the RemoteResources library's clonable-item interface (stand-in written from the game's callers).
namespace RemoteResources
{
    /// <summary>
    /// An item that makes a copy of itself.
    /// </summary>
    public interface ICanClone<out T>
    {
        T Clone();
    }
}
