/*
 * Begin and End pairs for updating and for creating resources, where each Begin takes a timeout
 * defaulting to -1 and returns a bool; IDisposable-returning forms take the same timeout.
 */
using System;

namespace BB.Features.Resources.Remote.Update
{
    public interface IRemoteResourceSynchronizationContext
    {
        bool BeginUpdateResources(int timeoutMilliseconds = -1);
        void EndUpdateResources();
        bool BeginCreateResources(int timeoutMilliseconds = -1);
        void EndCreateResources();
        IDisposable UpdateResources(int timeoutMilliseconds = -1);
        IDisposable CreateResources(int timeoutMilliseconds = -1);
    }
}
