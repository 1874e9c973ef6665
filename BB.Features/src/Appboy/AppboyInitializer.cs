/*
 * Initializes a platform service by calling the Appboy service factory once; the returned service
 * is discarded and the task completes at once.
 */
using System;
using System.Threading.Tasks;
using BB.Environment;

namespace BB.Features.Appboy
{
    public class AppboyInitializer : IPlatformServiceInitializer
    {
        private readonly Func<IAppboyService> _appBoyService;

        public AppboyInitializer(Func<IAppboyService> appBoyService)
        {
            _appBoyService = appBoyService;
        }

        public Task InitializeAsync()
        {
            _appBoyService.Invoke();
            return Task.CompletedTask;
        }
    }
}
