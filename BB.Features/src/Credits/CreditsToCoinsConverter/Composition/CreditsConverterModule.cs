/*
 * Lets consumers resolve each command and the popup by interface, each mapped to one concrete
 * class; the popup class is the scene-backed converter view.
 */
using BB.Assets;
using BB.Controllers;
using BB.Features;
using BB.Features.Composition.Infra;
using BB.Features.Credits.CreditsToCoinsConverter.Views;
using Ioc;

namespace BB.Features.Credits.CreditsToCoinsConverter.Composition
{
    /// <summary>
    /// Registers the converter's commands, controller and popup view with the container.
    /// </summary>
    internal class CreditsConverterModule : ICompositionModule
    {
        public void Load(Ioc.ContainerBuilder builder)
        {
            builder.Register<Commands.IPurchaseCoinsCommand, Commands.PurchaseCoinsCommand>();
            // Registered by concrete type only, with no interface, unlike the commands and the
            // popup.
            builder.RegisterController<CreditsConverterController>();
            builder.Register<Commands.IShowCreditsConverterCommand, Commands.ShowCreditsConverterCommand>();
            builder.RegisterContentView<ICreditsConverterPopup, CreditsConverterPopup>();
        }
    }
}
