/*
 * Names a parent node by its identity string and optionally carries HandleResult, which turns that
 * parent's task into the argument value. The one-argument constructor leaves HandleResult null, so
 * the parent's Result is used.
 */
using System;
using System.Threading.Tasks;

namespace Core.Utils.TasksGraph
{
  public struct DependencyIdentity
  {
    public DependencyIdentity(string identity) : this(identity, null)
    {
      
    }
    
    public DependencyIdentity(string identity, Func<Task, Task<object>> handleResult)
    {
      Identity = identity;
      HandleResult = handleResult;
    }
    
    public string Identity { get; private set; }
    public Func<Task, Task<object>> HandleResult { get; private set; }
  }
}
