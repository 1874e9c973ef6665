/*
 * Registers default resources in one parameterless call.
 */
namespace BB.Features.Resources.Remote.Default
{
    public interface IDefaultResourceRegistrar
    {
        void Register();
    }
}
