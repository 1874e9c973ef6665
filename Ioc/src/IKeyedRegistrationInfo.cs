/*
 * Fluent step that attaches a key to a registration and returns T.
 */
namespace Ioc
{
    public interface IKeyedRegistrationInfo<out T>
    {
        T Keyed(object key);
    }
}
