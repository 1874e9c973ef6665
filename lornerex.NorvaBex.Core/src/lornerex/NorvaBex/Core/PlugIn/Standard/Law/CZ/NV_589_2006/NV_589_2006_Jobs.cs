using lornerex.NorvaBex.PlugIn;

namespace lornerex.NorvaBex.Core.PlugIn.Standard.Law.CZ.NV_589_2006
{
    /// <summary>The jobs of the driving and rest plug-in.</summary>
    class NV_589_2006_Jobs : Jobs
    {
    }

    /// <summary>The jobs of the working-time plug-in.</summary>
    class NV_589_2006_PD_Jobs : Jobs
    {
    }
}
