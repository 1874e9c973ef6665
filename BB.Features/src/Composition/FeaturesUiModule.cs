/*
 * Registers the shared UI content views. They include common fonts and sounds, the tutorial mask
 * scene, error and information popups, frame title views, other generic popups, and the generic
 * tooltip.
 */
using BB.Features.Assets.Common;
using BB.Features.Composition.Infra;
using BB.Features.Tutorial.Views;
using BB.Features.Views.Generic;
using Ioc;

namespace BB.Features.Composition
{
    public class FeaturesUiModule : ICompositionModule
    {
        public void Load(ContainerBuilder container)
        {
            container.RegisterContentView<CommonFonts>();
            container.RegisterContentView<CommonSounds>();

            container.RegisterContentView<ITutorialMaskScene, TutorialMaskScene>();

            container.RegisterContentView<ErrorPopupTooltip>();
            // This is the same view as in FeaturesUiAuthModule, but it gets true as its bool
            // argument.
            container.RegisterContentView<IConnectionLostPopup, ConnectionLostPopup>()
                .WithParameter(new TypedParameter(typeof(bool), true));
            container.RegisterContentView<IErrorPopup, ErrorPopup>();
            container.RegisterContentView<IFrameTitleView, FrameTitleView>();
            container.RegisterContentView<IFrameTtfTitleView, FrameTtfTitleView>();
            container.RegisterContentView<IGenericPopup, GenericPopup>();
            container.RegisterContentView<IInformationPopup, InformationPopup>();
            container.RegisterContentView<ILevelDropEventExpiredPopup, LevelDropEventExpiredPopup>();
            container.RegisterContentView<ILowSpaceErrorPopup, LowSpaceErrorPopup>();
            container.RegisterContentView<IPopupFrame, PopupFrame>();
            container.RegisterContentView<ISorryPopup, SorryPopup>();
            container.RegisterContentView<IUpdatePopup, UpdatePopup>();

            container.RegisterContentView<IOopsPopup, OopsPopup>();

            container.RegisterContentView<IQuitAlertPopup, QuitAlertPopup>();

            // The tooltip is a plain registration rather than a content view. It is externally
            // owned, so the container does not dispose the instances it hands out.
            container.Register<IGenericTooltip, GenericTooltip>().ExternallyOwned();
        }
    }
}
