/*
 * Describes an operation's outcome through cancelled and completed flags, with a covariant typed
 * result in the generic form.
 */
namespace Core
{
  public interface IOperationResult<out T> : IOperationResult
  {
    T Result { get; }
  }

  public interface IOperationResult
  {
    bool IsCancelled { get; }
    bool IsCompleted { get; }
  }
}
