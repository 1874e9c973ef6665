/*
 * Empty abstract base for the parameter kinds that WithParameter stores.
 */
namespace Ioc
{
    public abstract class Parameter
    {
    }
}
