/*
 * Looks up a timeout for a path in the try pattern: returns false when there is none, and the
 * value through out otherwise.
 */
namespace BB.Features.Communication
{
    public interface ICustomTimeoutsProvider
    {
        bool TryGetValue(string path, out int timeout);
    }
}
