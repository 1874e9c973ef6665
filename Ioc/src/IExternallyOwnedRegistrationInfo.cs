/*
 * Fluent step that marks a registration externally owned and returns T.
 */
namespace Ioc
{
    public interface IExternallyOwnedRegistrationInfo<out T>
    {
        T ExternallyOwned();
    }
}
