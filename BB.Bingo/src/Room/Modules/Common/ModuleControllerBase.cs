/*
 * LoadAsync links the caller's token with the controller's DisposeToken, so OnLoadAsync sees
 * cancellation when the caller cancels or the controller is disposed. The linked source is
 * disposed after the load finishes or fails, and by default OnLoadAsync completes at once.
 */
using System.Threading;
using System.Threading.Tasks;
using BB.Controllers;
using JetBrains.Annotations;

namespace BB.Bingo.Room.Modules.Common
{
    [PublicAPI]
    public abstract class ModuleControllerBase : ControllerBase
    {
        public async Task LoadAsync(CancellationToken token)
        {
            using (var linkedTokenSource = CancellationTokenSource.CreateLinkedTokenSource(token, DisposeToken))
            {
                await OnLoadAsync(linkedTokenSource.Token);
            }
        }

        protected virtual Task OnLoadAsync(CancellationToken token)
        {
            return Task.CompletedTask;
        }
    }
}
