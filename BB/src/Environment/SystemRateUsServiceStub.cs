/*
 * Rate-us service that shows nothing and always reports false.
 */
using System.Threading.Tasks;

namespace BB.Environment
{
    public class SystemRateUsServiceStub : ISystemRateUsService
    {
        public Task<bool> ShowPopupAsync()
        {
            return Task.FromResult(false);
        }
    }
}
