/*
 * Collects a node's name, identity and parent lists while the node is being described, and links
 * back to the graph builder that receives the finished node. Both lists stay null until their
 * first add, which dependency building treats as having no parents.
 */
using System.Collections.Generic;

namespace Core.Utils.TasksGraph
{
  public class TaskNodeData
  {
    public TaskNodeData(TasksGraphBuilder graphBuilder, string name)
    {
      GraphBuilder = graphBuilder;
      Name = name;
    }
    
    public TasksGraphBuilder GraphBuilder { get; private set; }
    
    public string Identity { get; set; }
    
    public string Name { get; set; }
    
    /// <summary>
    /// Order matters, because entries are resolved in this order and their results fill the
    /// argument array at the same index.
    /// </summary>
    public List<DependencyIdentity> ResultParents { get; private set; }
    
    public List<string> SimpleParents { get; private set; }

    public void AddResultParent(string id)
    {
      AddResultParent(new DependencyIdentity(id));
    }
    
    public void AddResultParent(DependencyIdentity dependencyIdentity)
    {
      if (ResultParents == null)
        ResultParents = new List<DependencyIdentity>();
          
      ResultParents.Add(dependencyIdentity);
    }
    
    public void AddSimpleParent(string id)
    {
      if (SimpleParents == null)
        SimpleParents = new List<string>();
        
      SimpleParents.Add(id);
    }
  }
}
