namespace Ioc
{
    /// <summary>
    /// Fluent registration of a ready object; it has no reuse settings.
    /// </summary>
    public interface IInstanceRegistrationInfo :
        IRegistrationInfo,
        IAsRegistrationInfo<IInstanceRegistrationInfo>,
        IKeyedRegistrationInfo<IInstanceRegistrationInfo>,
        IExternallyOwnedRegistrationInfo<IInstanceRegistrationInfo>
    {
    }
}
