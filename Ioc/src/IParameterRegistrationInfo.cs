/*
 * Fluent step that appends a Parameter to a registration and returns T.
 */
namespace Ioc
{
    public interface IParameterRegistrationInfo<out T>
    {
        T WithParameter(Parameter parameter);
    }
}
