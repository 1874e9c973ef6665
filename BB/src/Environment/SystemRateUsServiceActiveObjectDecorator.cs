/*
 * Decorator that starts the rate-us popup call on the main thread's task scheduler.
 */
using System.Threading.Tasks;
using Monosyne.Threading;

namespace BB.Environment
{
    public class SystemRateUsServiceActiveObjectDecorator : ISystemRateUsService
    {
        private readonly ISystemRateUsService _systemRateUsService;
        private readonly TaskFactory _mainThreadTaskFactory;

        public SystemRateUsServiceActiveObjectDecorator(
            ISystemRateUsService systemRateUsService,
            IThreadEnvironment mainThreadEnvironment)
        {
            _systemRateUsService = systemRateUsService;
            _mainThreadTaskFactory = new TaskFactory(mainThreadEnvironment.TaskScheduler);
        }

        public Task<bool> ShowPopupAsync()
        {
            // Unwrap makes the returned task complete with the popup's own result rather than when
            // the call was merely started.
            return _mainThreadTaskFactory.StartNew(_systemRateUsService.ShowPopupAsync).Unwrap();
        }
    }
}
