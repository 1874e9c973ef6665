using System;
using System.Threading.Tasks;

namespace Core.Utils
{
  /// <summary>
  /// A sequence of steps run one after another by Run; Flow is the implementation.
  /// </summary>
  public interface IFlow
  {
    IFlow WithTask(Func<Task> task, string name = null);
    IFlow WithVoid(Action action, string name = null);
    Task Run();
  }
}
