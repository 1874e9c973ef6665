namespace Ioc
{
    /// <summary>
    /// Fluent registration of a type the container constructs itself; the only kind that takes
    /// constructor parameters.
    /// </summary>
    public interface IResolveRegistrationInfo :
        IRegistrationInfo,
        IAsRegistrationInfo<IResolveRegistrationInfo>,
        IKeyedRegistrationInfo<IResolveRegistrationInfo>,
        IReuseRegistrationInfo<IResolveRegistrationInfo>,
        IExternallyOwnedRegistrationInfo<IResolveRegistrationInfo>,
        IParameterRegistrationInfo<IResolveRegistrationInfo>
    {
    }
}
