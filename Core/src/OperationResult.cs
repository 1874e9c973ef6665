namespace Core
{
  /// <summary>
  /// Outcome without a value: completed, cancelled, or failed with a reason. Completed and
  /// Cancelled are shared instances.
  /// </summary>
  public class OperationResult : IOperationResult
  {
    public static readonly OperationResult Completed = new OperationResult(true, true, null);
    public static readonly OperationResult Cancelled = new OperationResult(false, true, null);

    protected OperationResult(bool isCompleted, bool isCancelled, string error)
    {
      IsCompleted = isCompleted;
      IsCancelled = isCancelled && !isCompleted;
      Error = error;
    }

    /// <summary>
    /// A failed operation is neither completed nor cancelled; the reason is kept in Error.
    /// </summary>
    public static OperationResult Fail(string error)
    {
      return new OperationResult(false, false, error);
    }

    public bool IsCompleted { get; }
    public bool IsCancelled { get; }
    public string Error { get; }

    public override string ToString()
    {
      return IsCompleted ? "Completed" : IsCancelled ? "Cancelled" : "Failed: " + Error;
    }
  }

  /// <summary>
  /// Outcome that carries a value when completed. The parameterless constructor makes a cancelled
  /// result; the one taking a value makes a completed one.
  /// </summary>
  public class OperationResult<T> : IOperationResult<T>
  {
    private readonly T _result;

    public OperationResult()
    {
      IsCompleted = false;
    }

    public OperationResult(T result)
    {
      _result = result;
      IsCompleted = true;
    }

    /// <summary>
    /// A failed operation: not completed, with the exception kept.
    /// </summary>
    public OperationResult(System.Exception exception)
    {
      Exception = exception;
    }

    public System.Exception Exception { get; }

    public bool IsCompleted { get; }
    public bool IsCancelled => !IsCompleted;

    public static OperationResult<T> Cancelled() => new OperationResult<T>();

    /// <summary>
    /// The default of T when the operation was cancelled.
    /// </summary>
    public T Result => _result;

    public override string ToString()
    {
      return IsCompleted ? "Completed: " + _result : "Cancelled";
    }
  }
}
