/*
 * Serializes session-token refreshes: the one-slot semaphore makes concurrent callers wait, so
 * only one refresh runs at a time.
 */
using System.Threading;
using System.Threading.Tasks;

namespace BB.Features.UserService.Login.Command
{
    public class RefreshSessionTokenCommand : IRefreshSessionTokenCommand
    {
        private readonly IRefreshSessionTokenService _refreshSessionTokenService;
        private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1);

        public RefreshSessionTokenCommand(IRefreshSessionTokenService refreshSessionTokenService)
        {
            _refreshSessionTokenService = refreshSessionTokenService;
        }

        /// <summary>
        /// Release sits in finally so that a failed refresh still lets the next waiter proceed;
        /// waiting has no timeout or cancellation.
        /// </summary>
        public async Task RefreshAsync(string currentSessionToken)
        {
            await _semaphore.WaitAsync();
            try
            {
                await _refreshSessionTokenService.RefreshAsync(currentSessionToken);
            }
            finally
            {
                _semaphore.Release();
            }
        }
    }
}
