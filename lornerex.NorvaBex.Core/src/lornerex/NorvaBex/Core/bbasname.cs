namespace lornerex.NorvaBex.Core
{
    /// <summary>
    /// Name of this assembly: the background services of the core log under it.
    /// </summary>
    internal static class bbasname
    {
        public static readonly string Name = typeof(bbasname).Assembly.GetName().Name;
    }
}
