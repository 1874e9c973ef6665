/*
 * Reports that no path has a custom timeout, returning false with timeout -1.
 */
namespace BB.Features.Communication
{
    public class EmptyCustomTimeoutsProvider : ICustomTimeoutsProvider
    {
        public bool TryGetValue(string path, out int timeout)
        {
            timeout = -1;
            return false;
        }
    }
}
