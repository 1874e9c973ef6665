namespace lornerex.App;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Assemblies of the application, written as a collection initialiser of types; each type stands for
/// the assembly that declares it.
/// </summary>
public class bbAppManifest_Assemblies : IEnumerable<Assembly>
{
    private readonly List<Assembly> items = new();

    public void Add(Type type) => Add(type.Assembly);

    public void Add(Assembly assembly)
    {
        if (assembly != null && !items.Contains(assembly)) items.Add(assembly);
    }

    public IEnumerator<Assembly> GetEnumerator() => items.GetEnumerator();
    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}

/// <summary>Window of the application: client size, icon resource and start state.</summary>
public class bbAppManifest_UI
{
    public int ClientWidth { get; init; } = 1280;
    public int ClientHeight { get; init; } = 800;

    /// <summary>Pattern of the embedded icon resource (end of its manifest name); empty = no icon.</summary>
    public string Icon { get; init; } = "";

    public bbAppWindowState WindowState { get; init; } = bbAppWindowState.Windowed;
}

/// <summary>Server services of the application; all off without an API key.</summary>
public class bbAppManifest_Server
{
    /// <summary>API key sent to the server (X-App-Key); empty = no server.</summary>
    public string ApiKey { get; init; } = "";

    public bool Localization { get; init; } = true;
    public bool Updating { get; init; } = true;
    public bool Licensing { get; init; } = true;
}
