/*
 * Declares contracts, enums and constants that the featured-system modules are written against;
 * nothing here has behaviour of its own. Several contracts pair an asynchronous, cancellable
 * member with a synchronous one that takes a Preload model: the styled-UI and reward presenters,
 * IComponentBinder, and the two create-view commands. Outcomes are mostly wrapped in
 * OperationResult or IOperationResult, so a failure can be carried in the return value.
 * IFeaturedViewFacade is the shared surface that ISetupAsset and IComponentBinder receive as a
 * parameter.
 */
using BB.Assets;
using BB.Assets.Download;
using BB.Controllers;
using BB.Features.Assets.Common;
using BB.Features.Assets.Models;
using BB.Features.FeaturedSystem.Actions.Handler;
using BB.Features.FeaturedSystem.Actions.Model;
using BB.Features.FeaturedSystem.Components.Model;
using BB.Features.FeaturedSystem.Features.Content;
using BB.Features.FeaturedSystem.Features.Content.Binding;
using BB.Features.FeaturedSystem.Features.Model;
using BB.Features.FeaturedSystem.GameLinks.Models;
using BB.Features.FeaturedSystem.Modules.Animation.Components;
using BB.Features.FeaturedSystem.Modules.Button.Components;
using BB.Features.FeaturedSystem.Modules.ImageLoader.Components;
using BB.Features.FeaturedSystem.Modules.MultiReward.Components;
using BB.Features.FeaturedSystem.Modules.StyledUi.Components;
using BB.Features.FeaturedSystem.Modules.SubmitForm.Views;
using BB.Features.FeaturedSystem.Modules.TimeCounter.Components;
using BB.Features.FeaturedSystem.Modules.TrsTextField.Components;
using BB.Features.FeaturedSystem.Preloading.Models;
using BB.Features.FeaturedSystem.Views;
using BB.Features.Feed.Model;
using BB.Features.GiftCenter.Models;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Scene.Renderers;
using ContentSystem.Scenes;
using Core;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Countdown = BB.Features.Utils.Countdown;

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace BB.Features.FeaturedSystem.Modules.DynamicText.Components
{
    /// <summary>
    /// Produces the IRenderGlyphLineRendererDecorator type that
    /// IFeaturedViewFacade.DecorateTextRenderer accepts, built from a CrossOutModel.
    /// </summary>
    public interface ICrossOutRenderGlyphLineRendererDecoratorFactory
    {
        IRenderGlyphLineRendererDecorator CreateDecorator(CrossOutModel crossOutModel);
    }
}

namespace BB.Features.FeaturedSystem.Modules.ImageLoader.Assets
{
    /// <summary>
    /// Pairs a path test, CanSetup, with Setup. Setup receives the image loader component and the
    /// view facade, so an implementation can call any IFeaturedViewFacade member.
    /// </summary>
    public interface ISetupAsset
    {
        bool CanSetup(string path);
        void Setup(ImageLoaderComponent component, IFeaturedViewFacade viewFacade);
    }
}

namespace BB.Features.FeaturedSystem.Modules.OverlayConfig.Components
{
    /// <summary>
    /// No values are assigned, so Center is 0 and TopLeft is 1; an unset field of this type reads
    /// as Center.
    /// </summary>
    public enum OverlayConfigAlign
    {
        Center,
        TopLeft,
    }
}

namespace BB.Features.FeaturedSystem.Modules.StyledUi.Views
{
    /// <summary>
    /// PresentAsync works asynchronously and can be cancelled. Setup is synchronous and starts from
    /// a PreloadStyledUiComponentModel. Both take the same container node and binding context.
    /// </summary>
    public interface IStyledUiComponentPresenter
    {
        Task PresentAsync(AbstractNode containerNode, StyledUiComponent styledUiComponent, IComponentsBindingContext bindingContext, System.Threading.CancellationToken token);
        void Setup(AbstractNode containerNode, Modules.StyledUi.Preloading.PreloadStyledUiComponentModel preloadComponent, IComponentsBindingContext bindingContext);
    }
}

namespace BB.Features.FeaturedSystem.Modules.MultiReward.Views
{
}

namespace BB.Features.FeaturedSystem.Modules.RewardView.Views
{
    /// <summary>
    /// Same shape as the styled-UI presenter. PresentRewardAsync is async and cancellable over a
    /// RewardViewModel. Setup is synchronous over a PreloadRewardViewComponentModel. Both target
    /// one reward node.
    /// </summary>
    public interface IRewardViewPresenter
    {
        Task PresentRewardAsync(AbstractNode rewardNode,
                                RewardViewModel rewardViewModel,
                                System.Threading.CancellationToken token);

        void Setup(AbstractNode rewardNode, Preloading.PreloadRewardViewComponentModel preloadComponent);
    }
}

namespace BB.Features.FeaturedSystem.Processing
{
    /// <summary>
    /// Neither method takes a CancellationToken, and checkFeaturesInRepository defaults to true in
    /// both. The parameter order differs, though. In EnqueueFeaturesAndProcessAsync, viewContext
    /// comes last and defaults to null. ProcessFeaturesImmediatelyAsync requires viewContext before
    /// the flag. So a positional call cannot be moved from one to the other unchanged.
    /// </summary>
    public interface IFeatureProcessor
    {
        Task<bool> EnqueueFeaturesAndProcessAsync(ControllerBase controller, IEnumerable<FeatureModel> features,
                                                  bool checkFeaturesInRepository = true, IViewContext viewContext = null);

        Task<bool> ProcessFeaturesImmediatelyAsync(ControllerBase controller, IEnumerable<FeatureModel> features,
                                                   IViewContext viewContext, bool checkFeaturesInRepository = true);
    }
}

namespace BB.Features.FeaturedSystem.Processing
{
    /// <summary>
    /// Both processors return a ProcessFeatureResult for a single feature; only the popup variant
    /// takes an IViewContext.
    /// </summary>
    public interface IFeaturePopupProcessor
    {
        Task<ProcessFeatureResult> ProcessAsync(ControllerBase controller, FeatureModel feature, IViewContext viewContext, System.Threading.CancellationToken token);
    }

    public interface IFeatureDeepLinkProcessor
    {
        Task<ProcessFeatureResult> ProcessAsync(ControllerBase controller, FeatureModel feature, System.Threading.CancellationToken token);
    }
}

namespace BB.Features.FeaturedSystem.Preloading.Commands
{
    /// <summary>
    /// Synchronous counterpart of ICreateFeaturedSystemViewCommand, taking the same rendering
    /// model, feature context and error handler but returning directly with no Task or token.
    /// </summary>
    public interface ICreatePreloadedFeaturedSystemViewCommand
    {
        OperationResult<IContentView> Execute(RenderingModel renderingModel, IFeatureContext featureContext, IBindingErrorHandler bindingErrorHandler);
    }
}

namespace BB.Features.FeaturedSystem.Preloading.Commands
{
    /// <summary>
    /// Returns OperationResult&lt;bool&gt; rather than a view. It takes only the rendering model
    /// and a token, without the feature context or error handler the create commands take.
    /// </summary>
    public interface IPreloadFeaturedSystemViewCommand
    {
        Task<OperationResult<bool>> ExecuteAsync(RenderingModel renderingModel, System.Threading.CancellationToken token);
    }
}

namespace BB.Features.FeaturedSystem.Features.Content
{
    /// <summary>
    /// Has the same three input shapes as IFeaturedViewProvider (rendering model, asset model, or
    /// asset string with type), but is synchronous and takes no token.
    /// </summary>
    public interface ICreatePreloadedFeaturedViewCommand
    {
        OperationResult<IContentView> Execute(RenderingModel preloadedRenderingModel);
        OperationResult<IContentView> Execute(AssetModel preloadedAssetModel);
        OperationResult<IContentView> Execute(string preloadedAsset, FeatureAssetType assetType);
    }
}

namespace BB.Features.FeaturedSystem.Features.Content
{
    /// <summary>
    /// Async, cancellable counterpart with the same three input shapes as
    /// ICreatePreloadedFeaturedViewCommand; each reports a bool result.
    /// </summary>
    public interface IPreloadFeaturedViewCommand
    {
        Task<OperationResult<bool>> ExecuteAsync(RenderingModel renderingModel, System.Threading.CancellationToken token);
        Task<OperationResult<bool>> ExecuteAsync(AssetModel assetModel, System.Threading.CancellationToken token);
        Task<OperationResult<bool>> ExecuteAsync(string asset, FeatureAssetType assetType, System.Threading.CancellationToken token);
    }

    /// <summary>
    /// Both format methods take a FontName and a caller-supplied predicate over a string and a
    /// FontName, so that check comes from the caller, not the formatter. FormatPrice starts from a
    /// Product. FormatPriceAsync starts from an ActionModel and can be cancelled.
    /// </summary>
    public interface IFeaturedSystemPriceFormatter
    {
        string FormatPrice(InAppPurchases.Product product, string originalPrice, FontName font, Func<string, FontName, bool> supportsFormattedPriceWithCurrencySymbol);
        Task<string> FormatPriceAsync(ActionModel action, string originalPrice, FontName font, Func<string, FontName, bool> supportsFormattedPriceWithCurrencySymbol, System.Threading.CancellationToken token);
        /// <summary>
        /// The currency code of the store's prices; empty when no product is available or the
        /// token is cancelled.
        /// </summary>
        Task<string> GetCurrencyCodeAsync(System.Threading.CancellationToken token);
    }
}

namespace BB.Features.FeaturedSystem.Features.Content.Binding
{
    public interface IActionsBinder
    {
        void BindWithFeatureContext(FeatureComponentsBinderParameters parameters, IFeatureContext context);
    }

    /// <summary>
    /// Three hooks a handler supplies. ComponentNotSupported receives the ComponentModel, OnError
    /// receives a ComponentException, and ShouldThrow answers per exception with a bool.
    /// </summary>
    public interface IBindingErrorHandler
    {
        void ComponentNotSupported(ComponentModel component);
        void OnError(ComponentException componentPrepareException);
        bool ShouldThrow(ComponentException componentException);
    }

    /// <summary>
    /// Each binder declares a single SupportedComponent type. TryPrepare differs from Prepare in
    /// returning a bool. Bind works synchronously from a PreloadComponentModel, while
    /// BindComponentAsync works from a ComponentModel and returns a Task. Finalize takes the same
    /// component and view facade.
    /// </summary>
    public interface IComponentBinder
    {
        ComponentType SupportedComponent { get; }

        void Prepare(ComponentModel component, IFeaturedViewFacade viewFacade);
        bool TryPrepare(ComponentModel component, IFeaturedViewFacade viewFacade);
        void Bind(PreloadComponentModel preloadComponent, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext);
        Task BindComponentAsync(ComponentModel component, IFeaturedViewFacade viewFacade, IComponentsBindingContext bindingContext);
        void Finalize(ComponentModel component, IFeaturedViewFacade viewFacade);
    }

    /// <summary>
    /// Has the same signature as IFeatureComponentsBindingFacade.BindAsync;
    /// IPreloadedComponentsBinder.Bind takes the same inputs without the token and returns
    /// synchronously.
    /// </summary>
    public interface IComponentsBinder
    {
        Task<OperationResult<IComponentsBindingContext>> BindAsync(RenderingModel renderingModel, IContentView view, IBindingErrorHandler bindingErrorHandler, FeaturedViewFacadeParameters featuredViewFacadeParameters, System.Threading.CancellationToken token);
    }



    /// <summary>
    /// notifyServer defaults to false and customHandlers to null, so a call passing only the
    /// context and component uses those values.
    /// </summary>
    public interface IFeatureActionHandler
    {
        void HandleAction(IFeatureContext context, ComponentModel component, bool notifyServer = false, IComponentActionHandler[] customHandlers = null);
    }

    public interface IPreloadedComponentsBinder
    {
        OperationResult<IComponentsBindingContext> Bind(RenderingModel renderingModel, IContentView view, IBindingErrorHandler bindingErrorHandler, FeaturedViewFacadeParameters featuredViewFacadeParameters);
    }
}

namespace BB.Features.FeaturedSystem.GameLinks
{
    /// <summary>
    /// Internal, so only code in the same assembly can implement or call it.
    /// </summary>
    internal interface IFeaturedSystemLinkActionData
    {
        void SetFeaturedSystemContext(ComponentModel featuredSystemComponent);
    }

    /// <summary>
    /// IGameLinkActionConverter and IGameLinkConverter declare the identical Convert(destination,
    /// gameLink) signature yet are unrelated types. An instance of one cannot be passed where the
    /// other is expected unless it implements both.
    /// </summary>
    public interface IGameLinkActionConverter
    {
        GameLinkAction Convert(string destination, string gameLink);
    }

    public interface IGameLinkConverter
    {
        GameLinkAction Convert(string destination, string gameLink);
    }

    /// <summary>
    /// Resolves the navigator and the converter separately from the same game-link string. Each is
    /// wrapped in an OperationResult, so a failure to resolve can come back as a result.
    /// </summary>
    public interface IGameLinkDependenciesResolver
    {
        OperationResult<IGameLinkNavigator> ResolveNavigatorByGameLink(string gameLink);
        OperationResult<IGameLinkConverter> ResolveConverterByGameLink(string gameLink);
    }

    /// <summary>
    /// Navigate is synchronous despite taking a token, and returns a LinkActionHandlingResult
    /// rather than an OperationResult.
    /// </summary>
    public interface IGameLinkNavigator
    {
        LinkActionHandlingResult Navigate(string link, LinkActionData linkActionData, GameLinkContext gameLinkContext, System.Threading.CancellationToken token);
    }
}

namespace BB.Features.FeaturedSystem.GameLinks.Preloading
{
    /// <summary>
    /// Has the same query-and-preload pair as IFeatureActionPreloader, but keyed by GameLinkAction
    /// and internal to the assembly.
    /// </summary>
    internal interface IGameLinkNavigationActionPreloader
    {
        bool HasPreloadingActionsFor(GameLinkAction action);
        Task<IOperationResult> PreloadAsync(GameLinkAction action, System.Threading.CancellationToken token);
    }
}

namespace BB.Features.FeaturedSystem.Payments
{
    /// <summary>
    /// Handle returns nothing, while HandleAsync reports its outcome as an IOperationResult; both
    /// take the controller, the payment event and a token.
    /// </summary>
    public interface IFeaturedSystemPaymentEventHandler
    {
        void Handle(ControllerBase controller, FeaturedSystemPaymentEvent paymentEvent, System.Threading.CancellationToken token);
        Task<IOperationResult> HandleAsync(ControllerBase controller, FeaturedSystemPaymentEvent paymentEvent, System.Threading.CancellationToken token);
    }
}

namespace BB.Features.FeaturedSystem.Preloading
{
    /// <summary>
    /// Pairs a synchronous query, HasPreloadingActionsFor, with the asynchronous PreloadAsync for
    /// the same ActionModel. IFeatureActionsPreloader declares the same two members as a separate
    /// type.
    /// </summary>
    public interface IFeatureActionPreloader
    {
        bool HasPreloadingActionsFor(ActionModel actionModel);
        Task<IOperationResult> PreloadAsync(ActionModel actionModel, System.Threading.CancellationToken token);
    }

    public interface IFeatureActionsPreloader
    {
        bool HasPreloadingActionsFor(ActionModel actionModel);
        Task<IOperationResult> PreloadAsync(ActionModel componentAction, System.Threading.CancellationToken token);
    }

    public interface IFeatureComponentPreloader
    {
        bool HasPreloadingActionsFor(PreloadComponentModel preloadComponentModel);
        Task<IOperationResult> PreloadAsync(PreloadComponentModel preloadComponentModel, System.Threading.CancellationToken token);
    }

    /// <summary>
    /// The in modifier makes TPreloadModel contravariant, so an
    /// IFeatureComponentPreloader&lt;PreloadComponentModel&gt; can be assigned where one for any
    /// derived model type is expected. Because the interface extends the non-generic one, an
    /// implementer supplies both PreloadAsync overloads plus HasPreloadingActionsFor.
    /// </summary>
    public interface IFeatureComponentPreloader<in TPreloadModel> : IFeatureComponentPreloader
        where TPreloadModel : PreloadComponentModel
    {
        Task<IOperationResult> PreloadAsync(TPreloadModel preloadComponentModel, System.Threading.CancellationToken token);
    }

    public interface IFeatureComponentsBindingFacade
    {
        Task<OperationResult<IComponentsBindingContext>> BindAsync(RenderingModel renderingModel, IContentView view, IBindingErrorHandler bindingErrorHandler, FeaturedViewFacadeParameters featuredViewFacadeParameters, System.Threading.CancellationToken token);
    }

    /// <summary>
    /// Takes a read-only list of ComponentRenderingContext in one call and returns a single
    /// IOperationResult for the whole list.
    /// </summary>
    public interface IFeatureComponentsPreloader
    {
        Task<IOperationResult> PreloadAsync(IReadOnlyList<ComponentRenderingContext> componentContexts, System.Threading.CancellationToken token);
    }

    internal interface IFeaturePreloader
    {
        Task<IOperationResult> PreloadAsync(FeatureModel featureModel, System.Threading.CancellationToken token);
    }
}

namespace BB.Features.FeaturedSystem.Preloading.Settings
{
    public interface IFeaturedSystemPreloadingSettings
    {
        bool IsPreloadingEnabled { get; }
    }
}

namespace BB.Features.FeaturedSystem.Processing
{
    /// <summary>
    /// Returns a bare bool for a view and feature, with no message or result wrapper.
    /// </summary>
    public interface IFullScreenPopupValidator
    {
        bool Validate(IContentView view, FeatureModel feature);
    }
}

namespace BB.Features.FeaturedSystem.Features.Commands
{
    public interface ICheckFeaturesExpirationCommand
    {
        Task ExecuteAsync(IViewContext viewContext, System.Threading.CancellationToken cancellationToken);
    }
}

namespace BB.Features.FeaturedSystem.Skin
{
    /// <summary>
    /// Disposable, and raises three events. SkinExpired carries a ulong, SkinUpdated a T, and
    /// SkinAppeared both. ProcessConfigFeature takes a FeatureModel, while ProcessExistedFeature
    /// takes nothing.
    /// </summary>
    public interface IFeatureSkinObserverBase<T> : IDisposable
    {
        event System.Action<ulong> SkinExpired;
        event System.Action<T> SkinUpdated;
        event System.Action<ulong, T> SkinAppeared;

        void ProcessConfigFeature(FeatureModel feature);
        void ProcessExistedFeature();
    }
}

namespace BB.Features.FeaturedSystem.Triggering
{


    public interface IRequestableFeaturesTriggeringSystem
    {   
        Task<IOperationResult> TriggerSingleFeatureAsync(RequestableFeaturesParams parameters, ControllerBase controller, IViewContext viewContext, System.Threading.CancellationToken token);
    }
}

namespace BB.Features.FeaturedSystem.Views
{
    /// <summary>
    /// Exposes the timer and close-button nodes and a matching pair of methods that turn closing on
    /// the back button on and off.
    /// </summary>
    public interface IClosableFeaturedPopup
    {
        ControlNode TimerNode { get; }
        AbstractNode CloseButtonNode { get; }

        void EnablePopupCloseOnBackButton();
        void DisablePopupCloseOnBackButton();
    }

    public interface IFeaturedCloseButtonTimerComponent : IDisposable
    {
        event System.Action CloseButtonIsShown;

        void Start(FeaturePopupCloseButtonModel closeButtonModel, System.Threading.CancellationToken token);
    }

    public interface IFeaturedClosePopupComponent : IDisposable
    {
        void ConfigureCloseButton(FeaturePopupCloseButtonModel closeButtonModel, System.Threading.CancellationToken token);
    }

    /// <summary>
    /// Combines several inherited contracts, among them a content view with a bool result and
    /// IDisposable. SetContent and RemoveContent manage an inner content view, and
    /// ConfigureContainer takes two hide flags and the close-button model.
    /// </summary>
    public interface IFeaturedPopup : IContentViewWithResult<bool>, IContentView, IDisposableOwner, IDisposable, ICancallable
    {
        void SetContent(IContentView contentView);
        void RemoveContent();
        void ConfigureContainer(bool hideBackground, bool hideTitleRibbon, FeaturePopupCloseButtonModel closeButtonModel);
    }

    /// <summary>
    /// Most setup members are keyed by a string id. BeginScope takes a ComponentType and id, and
    /// EndScope takes nothing, so no handle links a begin to its end. SetupTrsTextField,
    /// SetupRemoteAsset, SetupContainerView and LoadExternalSrc each come in sync and async forms;
    /// LoadExternalSrcAsync alone returns a bool. Defaults differ: center on SetupRemoteMappedScene
    /// defaults to true, while centerElement on SetupItemDisplay defaults to false.
    /// </summary>
    public interface IFeaturedViewFacade
    {
        void BeginScope(ComponentType type, string id);
        void EndScope();
        ButtonNode SetupButton(string id, string label, FontName font);
        bool CanShowButtonLabel(string text, FontName font);
        Countdown SetupTimeCounter(string id, DateTime zeroTime, bool descriptive, TimeCounterType timeType);
        void SetupContent(IContentView content);
        void SetupDynamicText(string id, string text, FontName font);
        void SetupInputText(string id, string text, FontName font);
        Task SetupTrsTextFieldAsync(string id, Func<ContainerNode, System.Action<string>, System.Threading.CancellationToken, Task> presentTrsAction);
        void SetupTrsTextField(string id, System.Action<ContainerNode, System.Action<string>> setupTrsAction);
        void SetupRemoteLoader(string id, string url, IRemoteResourceLoader loader);
        Task SetupRemoteAssetAsync(string id, string asset, FeatureAssetType assetType, IFeaturedViewProvider provider);
        Task SetupRemoteAssetAsync(string id, AssetModel assetModel, IFeaturedViewProvider provider);
        void SetupRemoteAsset(string id, Func<OperationResult<IContentView>> assetViewFactory);
        void SetupImageLoader(string id, string url, WebImageLoader loader);
        void SetupFriendsList(IList<FriendViewModel> friends);
        void SetupRemoteMappedScene(string id, string url, IRemoteResourceLoader loader, bool center = true);
        void SetupRemoteDauber(string id, string url, IRemoteResourceLoader loader);
        void SetupEmoticon(string id, int emoticonId);
        void SetupItemDisplay(string id, string uri, string description, IRemoteResourceLoader loader, bool centerElement = false);
        void SetupDauberItemDisplay(string id, string uri, string description, IRemoteResourceLoader loader);
        void SetupEmoticonItemDisplay(string id, int emoticonId, string description, IRemoteResourceLoader loader);
        void SetupAlbumSticker(string id, int albumId, int albumStickerId, int rarity);
        void SetupChefIngredient(string id, int chefId, int ingredientId);
        ContainerNode GetVideoContainerNode(ComponentType componentType, string id);
        void SetupAnimation(string id, string animtype);
        AbstractNode SetupManageableAnimation(string id);
        void SetupSubmitForm(string id, Func<AbstractNode, ISubmitFormPresenter> presenterFactory);
        void SetupVisible(ComponentType type, string fullId, bool visible);
        void DecorateTextRenderer(string id, IRenderGlyphLineRendererDecorator renderGlyphLineRenderer);
        Task SetupContainerViewAsync(ComponentType componentType, string id, Func<AbstractNode, System.Threading.CancellationToken, Task> presentAction);
        void SetupContainerView(ComponentType componentType, string id, System.Action<AbstractNode> setupAction);
        Task<bool> LoadExternalSrcAsync(string path, ulong featureId);
        void LoadExternalSrc(string path, ulong featureId);
        void SetupControlComponentProperties(string id, ComponentType type, ulong componentId, ControlComponentProperties controlComponentProperties);
    }

    /// <summary>
    /// Adds a write-only Title; with no getter, the value cannot be read back through this
    /// interface.
    /// </summary>
    public interface IFrameFeaturedPopup : IFeaturedPopup
    {
        string Title { set; }
    }
}

namespace BB.Features.Feed
{
    /// <summary>
    /// The second PostAsync overload takes a factory from a string to a FeedpostModel plus an image
    /// stream, instead of a ready model. Both overloads report only a bool.
    /// </summary>
    public interface IFeedpostSender
    {
        Task<bool> PostAsync(FeedpostModel details);
        Task<bool> PostAsync(System.Func<string, FeedpostModel> detailsFactory, System.IO.Stream imageStream);
    }
}

namespace BB.Features.Feed.Communication
{
    /// <summary>
    /// Has no access modifier, so this top-level interface is internal. Both calls take the event
    /// type, a read-only data dictionary and an isNative flag, and neither takes a cancellation
    /// token.
    /// </summary>
    interface IFeedpostApi
    {
        Task<Dto.FeedpostResponse> GetFeedpostAsync(FeedpostEventType type, IReadOnlyDictionary<string, object> data,
                                                    bool isNative);

        Task<Dto.FeedpostParamsResponse> GetFeedpostParamsAsync(FeedpostEventType type, IReadOnlyDictionary<string, object> data, bool isNative);
    }
}

namespace BB.Features.Feed
{
    internal interface IOpenGraphParametersProvider
    {
        Task<Dictionary<string, string>> GetPropertiesAsync(string url);
    }
}

namespace BB.Features.FeaturedSystem.Preloading.Models.Factory
{
    /// <summary>
    /// Maps one ComponentModel to a PreloadComponentModel, the type that IComponentBinder.Bind and
    /// IFeatureComponentPreloader consume.
    /// </summary>
    public interface IPreloadComponentFactory
    {
        PreloadComponentModel CreatePreloadComponentModel(ComponentModel component);
    }
}

namespace BB.Features.FeaturedSystem.Modules.TrsTextField.Components
{
    /// <summary>
    /// Values are implicit: None is 0 and the default, then Base is 1, X2 is 2 and X3 is 3.
    /// </summary>
    public enum TrsImageType
    {
        None,
        Base,
        X2,
        X3,
    }
}

namespace BB.Features.FeaturedSystem.Modules.TrsTextField.Components
{
    /// <summary>
    /// Both patterns are verbatim strings, so each backslash reaches the regex engine and escapes a
    /// bracket.
    /// </summary>
    internal static class TrsTextConstants
    {
        /// <summary>
        /// Matches the literal three characters [x], as in the text "Win [x] coins".
        /// </summary>
        public const string SubstituteRegex = @"\[x\]";
        /// <summary>
        /// Matches two opening brackets, one or more ASCII letters or digits, then two closing
        /// brackets. So [[X2]] and [[base]] match, while [[]] and [[x 2]] do not.
        /// </summary>
        public const string TrsImageTypeRegex = @"\[\[[a-zA-Z0-9]+\]\]";
    }
}

namespace BB.Features.FeaturedSystem.Modules.TrsTextField.Views
{
    /// <summary>
    /// Both members work over a ContainerNode and receive an Action&lt;string&gt; for setting text.
    /// PresentTrsViewAsync is async and cancellable; Setup is synchronous.
    /// </summary>
    internal interface ITrsTextComponentPresenter
    {
        Task PresentTrsViewAsync(ContainerNode node, System.Action<string> setTextAction, TrsTextComponent trsTextComponent, System.Threading.CancellationToken token);
        void Setup(ContainerNode node, System.Action<string> setupTextAction, TrsTextComponent component);
    }
}

namespace BB.Features.FeaturedSystem.Processing
{
    /// <summary>
    /// Disposable. Features are added one at a time, and FeatureExpired hands back a FeatureModel.
    /// </summary>
    public interface IFeatureExpirationObserver : IDisposable
    {
        event System.Action<FeatureModel> FeatureExpired;
        void AddFeature(FeatureModel feature);
    }
}

namespace BB.Features.FrameRateMonitoring
{
    /// <summary>
    /// No values are assigned, so NoChange is 0 and is what an unset FpsState reads as.
    /// </summary>
    public enum FpsState
    {
        NoChange,
        Increase,
        Decrease,
    }

    /// <summary>
    /// Both properties are read-only sequences of strings; nothing here adds to them.
    /// </summary>
    public interface IFrameRateDropDetectorCreationInfoRepository
    {
        IEnumerable<string> CreatedAssetsCollection { get; }
        IEnumerable<string> CreatedControllersCollection { get; }
    }
}
