/*
 * Registers the joker feature with the IoC container. The controller is registered through
 * RegisterController. Settings, commands, the path resolver, API, analytics and the reward view
 * factory are plain interface-to-class registrations. Popups and views are marked externally
 * owned.
 */
using BB.Features.Composition.Infra;
using BB.Features.Joker.Communication;
using BB.Features.Joker.Controllers;
using BB.Features.Joker.Views;
using BB.Features.Joker.Views.Items;
using BB.Features.Joker.Views.Popups;
using BB.Features.Joker.Views.Reward;
using Ioc;

namespace BB.Features.Joker.Composition
{
    internal class JokerModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            // The controller has its own registration helper, separate from the interface mappings
            // below.
            builder.RegisterController<JokerController>();
            
            builder.Register<IJokerSettings, JokerSettings>();
            builder.Register<IHandleJokerRewardCommand, HandleJokerRewardCommand>();
            builder.Register<IJokerExchangeCommand, JokerExchangeCommand>();
            builder.Register<IJokerPathResolver, JokerPathResolver>();
            builder.Register<IJokerApi, JokerApi>();
            builder.Register<IJokerAnalytics, JokerAnalytics>();
            
            builder.Register<IJokerRewardViewFactory, JokerRewardViewFactory>();

            // ExternallyOwned tells the container not to dispose these instances, so whoever uses
            // them must release them; JokerController, for example, disposes its popups container
            // in OnDispose.
            builder.Register<IJokerConfirmationPopup, JokerConfirmationPopup>().ExternallyOwned();
            builder.Register<IJokerInstructionPopup, JokerInstructionPopup>().ExternallyOwned();
            builder.Register<IJokerSelectionPopup, JokerSelectionPopup>().ExternallyOwned();
            builder.Register<IJokerExchangePopup, JokerExchangePopup>().ExternallyOwned();
            
            // Item and table views follow the same ownership rule as the popups.
            builder.Register<IJokerItemTemplateView, JokerItemTemplateView>().ExternallyOwned();
            builder.Register<IJokerItemsTableView, JokerItemsTableView>().ExternallyOwned();

            // The reward views and the popups container are also left to their users to dispose.
            builder.Register<IJokerRewardContainerView, JokerRewardContainerView>().ExternallyOwned();
            builder.Register<IJokerRewardView, JokerRewardView>().ExternallyOwned();
            builder.Register<IJokerPopupsContainerView, JokerPopupsContainerView>().ExternallyOwned();
        }
    }
}
