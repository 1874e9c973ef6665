/*
 * Declares a paired Lock and Unlock contract with no arguments or results.
 */
namespace BB.Features.Utils
{
    public interface ILocker
    {
        void Lock();
        void Unlock();
    }
}
