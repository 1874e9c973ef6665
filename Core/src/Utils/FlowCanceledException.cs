using System;

namespace Core.Utils
{
  /// <summary>
  /// Thrown by a flow step to end the flow; Flow.Run stops quietly when it sees it.
  /// </summary>
  public class FlowCanceledException : OperationCanceledException
  {
    public FlowCanceledException(string message) : base(message)
    {
    }
  }
}
