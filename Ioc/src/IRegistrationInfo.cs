/*
 * Exposes the underlying RegistrationInfo record behind a fluent registration wrapper.
 */
namespace Ioc
{
    public interface IRegistrationInfo
    {
        RegistrationInfo RegistrationInfo { get; }
    }
}
