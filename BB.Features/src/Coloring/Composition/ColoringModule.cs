/*
 * Registers the coloring feature's services, controllers and views with the container builder.
 * ColoringDataContext and ColoringEventAggregator live once per lifetime scope tagged
 * "Authenticated". The data context is exposed under four interfaces, so every consumer in that
 * scope shares one state object. Views are marked ExternallyOwned, and two registrations are keyed
 * so that they are picked for the coloring game type and the coloring dock item.
 */
using BB.Features.Coloring.Analytics;
using BB.Features.Coloring.Common;
using BB.Features.Coloring.Common.Communication.Api;
using BB.Features.Coloring.Common.Communication.Services;
using BB.Features.Coloring.Common.Converters;
using BB.Features.Coloring.Common.DrawingEditor;
using BB.Features.Coloring.Common.DrawingEditor.Commands;
using BB.Features.Coloring.Common.DrawingEditor.Common;
using BB.Features.Coloring.Common.DrawingEditor.Components;
using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Common;
using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Components;
using BB.Features.Coloring.Common.DrawingEditor.GalleryWidget.Views;
using BB.Features.Coloring.Common.DrawingEditor.Painters;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Common;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Components;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Controllers;
using BB.Features.Coloring.Common.DrawingEditor.Painters.Views;
using BB.Features.Coloring.Common.DrawingEditor.Views;
using BB.Features.Coloring.Common.DrawingGallery;
using BB.Features.Coloring.Common.DrawingGallery.Views;
using BB.Features.Coloring.Common.Drawing.Views;
using BB.Features.Coloring.Common.Resources;
using BB.Features.Coloring.Common.Studio;
using BB.Features.Coloring.Common.Studio.Views;
using BB.Features.Coloring.Common.Tutorial;
using BB.Features.Coloring.Common.Tutorial.Common;
using BB.Features.Coloring.Common.Tutorial.Views;
using BB.Features.Coloring.Common.Utils;
using BB.Features.Coloring.Common.Win;
using BB.Features.Coloring.Common.Win.Views;
using BB.Features.Coloring.FeaturedDocks;
using BB.Features.Composition.Infra;
using BB.Features.FeaturedDocks.Models;
using BB.Features.FeaturedDocks.Views;
using BB.Features.SaveUpGame;
using BB.Features.SaveUpGame.Common.NavigationOptionsParsers;
using BB.Features.SaveUpGame.Infrastructure;
using Ioc;

namespace BB.Features.Coloring.Composition
{
    internal class ColoringModule : ICompositionModule
    {
		public void Load(ContainerBuilder builder)
		{
			// Keyed by SaveUpGameType.Coloring, so this meta module is chosen only when a scoped
			// module is resolved with that key.
			builder.Register<IScopedCompositionModule, ColoringMetaModule>().Keyed(SaveUpGameType.Coloring);

			// A single registration carries all four interfaces. As a result, code that updates
			// the data through IColoringDataUpdater or IColoringCommunicationUpdater changes the
			// same instance that IColoringDataContext readers observe. Splitting this into
			// separate registrations would give each interface its own state. Resolving it outside
			// an "Authenticated" scope cannot use the tagged scope.
			builder
				.Register<ColoringDataContext>()
				.As<IColoringDataContext>()
				.As<IColoringCommunicationUpdater>()
				.As<IColoringDataUpdater>()
				.As<IColoringEventDispatcher>()
				.InstancePerMatchingLifetimeScope("Authenticated");

			// Shares the "Authenticated" scope with the data context, so both are created and
			// released with the same session scope.
			builder.Register<ColoringEventAggregator>().AsSelf().InstancePerMatchingLifetimeScope("Authenticated");

			builder.Register<ISaveUpNavigationOptionsParser, ColoringSaveUpNavigationOptionsParser>();

			// The API, communication service, converter, path resolver and view factory below
			// carry no lifetime call, so they use the container's default lifetime.
			builder.Register<IColoringApi, ColoringApi>();

			builder.Register<IColoringCommunicationService, ColoringCommunicationService>();

			builder.Register<IColoringConverter, ColoringConverter>();

			builder.Register<IColoringPathResolver, ColoringPathResolver>();

			builder.Register<IColoringViewFactory, ColoringViewFactory>();

			// Controllers go through RegisterController rather than Register.
			builder.RegisterController<ColoringSaveUpController>();

			builder.RegisterController<ColoringFeaturedDockIconController>();

			// Views are marked ExternallyOwned, which leaves their disposal to whoever resolves
			// them rather than to the container scope.
			builder
				.Register<IColoringDockView, ColoringDockView>()
				.ExternallyOwned();

			// Keyed by ItemType.Coloring, so the featured dock resolves this wrapper for coloring
			// items.
			builder
				.Register<IDockIconWrapper, ColoringDockIconWrapper>()
				.Keyed(ItemType.Coloring)
				.ExternallyOwned();

			builder.RegisterController<ColoringStudioController>();

			builder
				.Register<IColoringStudioPopupView, ColoringStudioPopupView>()
				.ExternallyOwned();

			builder
				.Register<IColoringRulesPagePopupView, ColoringRulesPagePopupView>()
				.ExternallyOwned();

			builder
				.Register<IColoringDrawingView, ColoringDrawingView>()
				.ExternallyOwned();

			builder
				.Register<IColoringDrawingTouchView, ColoringDrawingTouchView>()
				.ExternallyOwned();

			builder.RegisterController<ColoringDrawingEditorController>();

			builder.Register<IColoringPainterApplier, ColoringPainterApplier>();

			builder
				.Register<IColoringDrawingEditorSyncProcessor, ColoringDrawingEditorSyncProcessor>()
				.ExternallyOwned();

			builder
				.Register<IColoringDrawingEditorPopupView, ColoringDrawingEditorPopupView>()
				.ExternallyOwned();

			builder
				.Register<IColoringMissionRewardWrapperView, ColoringMissionRewardWrapperView>()
				.ExternallyOwned();

			// This is the submit request popup that the drawing-complete controller shows first
			// when ShouldShowSubmitRequest is set.
			builder
				.Register<IColoringSubmitRequestPopupView, ColoringSubmitRequestPopupView>()
				.ExternallyOwned();

			builder.Register<IColoringDrawingEditorCommandsFactory, ColoringDrawingEditorCommandsFactory>();

			builder.Register<IColoringDrawingEditorAnimator, ColoringDrawingEditorAnimator>();

			builder.RegisterController<ColoringTutorialController>();

			builder
				.Register<IColoringTutorialView, ColoringTutorialView>()
				.ExternallyOwned();

			builder.Register<IColoringTutorialStudioStepsFactory, ColoringTutorialStudioStepsFactory>();

			builder.Register<IColoringTutorialDrawingEditorStepsFactory, ColoringTutorialDrawingEditorStepsFactory>();

			builder
				.Register<IColoringGalleryWidgetComponent, ColoringGalleryWidgetComponent>()
				.ExternallyOwned();

			builder
				.Register<ColoringGalleryUsersDataViewBinding>()
				.ExternallyOwned();

			builder
				.Register<ColoringGalleryUserTemplateView>()
				.ExternallyOwned();

			builder.RegisterController<ColoringPaintersController>();

			builder.RegisterController<ColoringPaintersAlwaysAvailablePackController>();

			builder.RegisterController<ColoringPaintersAvailableUntilDatePackController>();

			builder.Register<IColoringPaintersComponent, ColoringPaintersComponent>();

			builder
				.Register<ColoringPaintersDataViewBinding>()
				.ExternallyOwned();

			builder
				.Register<ColoringPainterColorTemplateView>()
				.ExternallyOwned();

			builder
				.Register<ColoringPainterPatternTemplateView>()
				.ExternallyOwned();

			// The drawing-complete controller takes the data context, view factory, communication
			// service and analytics registered in this module. Its completed and paint-again popup
			// views are registered next to it.
			builder.RegisterController<ColoringDrawingCompleteController>();

			builder
				.Register<IColoringDrawingCompletedPopupView, ColoringDrawingCompletedPopupView>()
				.ExternallyOwned();

			builder
				.Register<IColoringAlbumPrizePopupView, ColoringAlbumPrizePopupView>()
				.ExternallyOwned();

			builder
				.Register<IColoringPaintAgainPopupView, ColoringPaintAgainPopupView>()
				.ExternallyOwned();

			builder.Register<IColoringRewardViewFactory, ColoringRewardViewFactory>();

			builder
				.Register<ColoringAutoPaintTooltipComponent>()
				.ExternallyOwned();

			builder.RegisterController<ColoringDrawingGalleryController>();

			builder
				.Register<IColoringDrawingGalleryPopupView, ColoringDrawingGalleryPopupView>()
				.ExternallyOwned();

			// Registered without a lifetime call. The drawing-complete controller receives it
			// through the IColoringAnalytics interface.
			builder.Register<IColoringAnalytics, ColoringAnalytics>();
		}
	}
}
