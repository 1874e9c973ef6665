/*
 * Registers the date picker controller and its item and padding views. Both views are marked
 * externally owned, so the container leaves their disposal to their users.
 */
namespace BB.Features.Common.DatePicker.Composition
{
    using Ioc;
    using BB.Features.Composition.Infra;
    using BB.Features.Common.DatePicker.Views;
    using BB.Controllers;

    internal class DatePickerModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterController<DatePickerController>();
            container.Register<DatePickerItemView>().ExternallyOwned();
            container.Register<DatePickerPaddingView>().ExternallyOwned();
        }
    }
}
