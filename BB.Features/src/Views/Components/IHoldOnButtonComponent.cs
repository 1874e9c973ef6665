/*
 * Button component whose hold-on can also be started and stopped directly from code.
 */
namespace BB.Features.Views.Components
{
    public interface IHoldOnButtonComponent : IButtonComponent
    {
        void StartHoldOn();
        void StopHoldOn();
    }
}
