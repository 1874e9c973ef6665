using BB.Assets;
using BB.Controllers;
using BB.Features;
using BB.Features.Composition.Infra;
using BB.Features.Credits.CreditsToCoinsConverter.Views;

namespace BB.Features.Credits.CreditsToCoinsConverter.Composition
{
    /// <summary>
    /// Registers the converter's commands, controller and popup view with the container.
    /// </summary>
    internal class CreditsConverterModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder
                .Register<Commands.IPurchaseCoinsCommand, Commands.PurchaseCoinsCommand>()
                .RegisterController<CreditsConverterController>()
                .Register<Commands.IShowCreditsConverterCommand, Commands.ShowCreditsConverterCommand>()
                .RegisterContentView<ICreditsConverterPopup, CreditsConverterPopup>();
        }
    }
}
