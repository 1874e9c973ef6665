// Replaces the RemoteResources library's context-bound executor (stand-in written from the game's callers).
using System;
using System.Threading;

namespace RemoteResources
{
    /// <summary>
    /// Runs posted work through the given synchronization context (the game thread's), so all of
    /// it runs on that context one piece at a time.
    /// </summary>
    public class ThreadWithContext
    {
        private readonly SynchronizationContext _context;

        public ThreadWithContext(SynchronizationContext context)
        {
            _context = context;
        }

        public void Post(Action action)
        {
            _context.Post(_ => action(), null);
        }
    }
}
