using System.Threading;
using System.Threading.Tasks;
using Core.Events;

namespace Core.Threading
{
  public static class EventSourceExtensions
  {
    /// <summary>
    /// Completes with the value of the next Raise; throws OperationCanceledException when the
    /// token is cancelled first.
    /// </summary>
    public static async Task<T> WaitFirstAsync<T>(this EventSource<T> source, CancellationToken token)
    {
      var result = await source.WaitSafeAsync(token);
      token.ThrowIfCancellationRequested();
      return result.Result;
    }
  }
}
