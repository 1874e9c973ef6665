/*
 * Gets the current thread type, ensures an expected one, and can be switched on or off.
 */
using Monosyne;

namespace BB.Utils
{
    public interface IThreadGuard
    {
        ThreadGuard.ThreadType GetThreadType();
        void EnsureThread(ThreadGuard.ThreadType threadType, string additionalMessage = "");
        bool IsEnabled { get; set; }
    }
}
