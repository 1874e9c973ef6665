/*
 * Declares a counter whose GetNext yields the next request number as an int.
 */
namespace BB.Features.Ruid
{
    public interface IRequestsCounter
    {
        int GetNext();
    }
}
