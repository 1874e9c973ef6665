/*
 * Fluent steps that choose a registration's Reuse mode, each returning T for chaining.
 */
namespace Ioc
{
    public interface IReuseRegistrationInfo<out T>
    {
        T SingleInstance();
        T InstancePerMatchingLifetimeScope(string scopeName);
        T InstancePerLifetimeScope();
    }
}
