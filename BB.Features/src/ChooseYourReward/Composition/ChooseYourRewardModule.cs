/*
 * Registers the choose-your-reward parts with the container: command handling, path resolving, the
 * popup controller, the view factory and views, dynamic config, and the communication service with
 * its API and select-model converter.
 */
using BB.Features.ChooseYourReward.Common;
using BB.Features.ChooseYourReward.Common.Communication;
using BB.Features.ChooseYourReward.Popup;
using BB.Features.ChooseYourReward.Popup.View;
using BB.Features.Composition.Infra;
using Ioc;

namespace BB.Features.ChooseYourReward.Composition
{
    internal class ChooseYourRewardModule : ICompositionModule
    {
        public void Load(ContainerBuilder builder)
        {
            builder.Register<IHandleChooseYourRewardCommand, HandleChooseYourRewardCommand>();
            builder.Register<IChooseYourRewardPathResolver, ChooseYourRewardPathResolver>();

            builder.RegisterController<ChooseYourRewardPopupController>();

            builder.Register<IChooseYourRewardViewFactory, ChooseYourRewardViewFactory>();
            // The popup view and the wrapper view are the only registrations here marked
            // externally owned.
            builder.Register<IChooseYourRewardPopupView, ChooseYourRewardPopupView>().ExternallyOwned();
            builder.Register<IRewardWrapperView, RewardWrapperView>().ExternallyOwned();

            builder.Register<IChooseYourRewardDynamicConfig, ChooseYourRewardDynamicConfig>();

            builder.Register<IChooseYourRewardCommunicationService, ChooseYourRewardCommunicationService>();
            builder.Register<IChooseYouRewardApi, ChooseYourRewardApi>();
            builder.Register<IChooseYourRewardSelectModelConverter, ChooseYourRewardSelectModelConverter>();
        }
    }
}
