/*
 * Lets only one application exit prompt run at a time, and runs that prompt through the main
 * thread environment's task scheduler. A call made while a prompt is pending returns false at once
 * rather than queueing a second prompt.
 */
using System.Threading;
using Monosyne.Threading;
using System.Threading.Tasks;

namespace BB.Environment
{
    public class ApplicationExitDecorator : IApplicationExit
    {
        private readonly IApplicationExit _applicationExit;
        private readonly TaskFactory _mainThreadTaskFactory;
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);

        public ApplicationExitDecorator(IApplicationExit applicationExit, IThreadEnvironment mainThreadEnvironment)
        {
            _applicationExit = applicationExit;
            _mainThreadTaskFactory = new TaskFactory(mainThreadEnvironment.TaskScheduler);
        }

        public async Task<bool> PromptExitAsync()
        {
            // A zero timeout makes Wait return false immediately when the slot is held. The
            // finally block frees the slot even if the wrapped prompt throws.
            if (_semaphore.Wait(System.TimeSpan.Zero))
            {
                try
                {
                    return await _mainThreadTaskFactory.StartNew(() => _applicationExit.PromptExitAsync()).Unwrap();
                }
                finally
                {
                    _semaphore.Release();
                }
            }
            return false;
        }
    }
}
