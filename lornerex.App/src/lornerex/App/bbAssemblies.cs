namespace lornerex.App;

using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Assemblies registered for reflection (resources, localisation keys), in registration order.
/// </summary>
public class bbAssemblies
{
    private readonly object lockObj = new();
    private readonly List<Assembly> items = new();

    public void RegisterAssembly(Assembly assembly)
    {
        if (assembly == null) return;
        lock (lockObj)
        {
            if (!items.Contains(assembly)) items.Add(assembly);
        }
    }

    public List<Assembly> GetItems()
    {
        lock (lockObj) return new List<Assembly>(items);
    }
}
