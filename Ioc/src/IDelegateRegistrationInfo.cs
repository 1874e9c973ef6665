namespace Ioc
{
    /// <summary>
    /// Fluent registration whose objects come from a factory delegate.
    /// </summary>
    public interface IDelegateRegistrationInfo :
        IRegistrationInfo,
        IAsRegistrationInfo<IDelegateRegistrationInfo>,
        IKeyedRegistrationInfo<IDelegateRegistrationInfo>,
        IReuseRegistrationInfo<IDelegateRegistrationInfo>,
        IExternallyOwnedRegistrationInfo<IDelegateRegistrationInfo>
    {
    }
}
