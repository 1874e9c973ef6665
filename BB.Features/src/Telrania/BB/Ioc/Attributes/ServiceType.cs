namespace Telrania.BB.Ioc.Attributes
{
    /// <summary>
    /// Lifetime of a service marked by ServiceAttribute.
    /// </summary>
    public enum ServiceType
    {
        Transient,
        Singleton
    }
}
