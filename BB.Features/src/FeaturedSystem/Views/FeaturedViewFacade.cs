/*
 * Binds data into a pre-built UI scene for featured content. Each public Setup method builds a
 * node id from a component type and id, finds that node under the current root, and fills it with
 * text, timers, remote images, emoticons, collected-item views, animations or caller-supplied
 * presenters. All lookups are relative to _currentRoot, which BeginScope moves into a
 * purchase-product or complex component and EndScope restores from a stack, so scope calls must be
 * paired and nested. A missing required node raises ComponentNodeNotFoundException, while a
 * missing text field only logs a warning. Text goes through SetupTextNode, which picks the
 * renderer found under a field id, remaps its font unless PreserveTextNodes is set, and adds a
 * custom-glyph sibling.
 */
namespace BB.Features.FeaturedSystem.Views
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Assets.Common;
    using Assets.Models;
    using BB.Assets;
    using BB.Assets.Download;
    using BB.Features.Models.Rewards;
    using BB.Utils;
    using Chat.Emoticons.Views;
    using Components.Model;
    using ContentSystem;
    using Core;
    using CustomGlyph;
    using ErrorHandling;
    using ErrorHandling.ErrorReporter;
    using Features.Content;
    using Features.Model;
    using GiftCenter.Models;
    using InviteFriends.Views;
    using Inventory.CustomDaubers;
    using Modules.SubmitForm.Views;
    using Modules.TimeCounter.Components;
    using Monosyne;
    using Monosyne.Events;
    using Monosyne.Fsm;
    using Monosyne.Renderers;
    using Monosyne.Scene.Components;
    using Monosyne.Scene.V3;
    using Monosyne.Scene.V3.Widgets;
    using MonosyneExt;
    using MonosyneExt.Scene.Renderers;
    using MonosyneExt.Utils;
    using Resources.Remote;
    using Rewards;
    using Utils;
    using BB.Features.ErrorHandling;

    public class FeaturedViewFacade : IFeaturedViewFacade
    {
        /// <summary>
        /// Bitmap font names that begin with this prefix are treated as stroke fonts, so the
        /// remapped bitmap font keeps the stroke style instead of switching to regular.
        /// </summary>
        private const string StrokeFont = "stroke";
        /// <summary>
        /// Text that both begins and ends with this symbol, such as "#title#" or a lone "#", is
        /// treated as an unfilled placeholder and is not written into a field.
        /// </summary>
        private const string SharpSymbol = "#";
        private static readonly XLog.Logger Log = FeaturedSystemFeature.GetLogger(nameof(FeaturedViewFacade));

        private readonly IThreadGuard _threadGuard;
        private readonly ICommonFonts _fonts;
        private readonly ICommonSounds _sounds;
        private readonly IUiFactory _uiFactory;
        private readonly ICollectedItemViewFactory _collectedItemViewFactory;
        private readonly IContentProvider _contentProvider;
        private readonly ICustomGlyphViewProvider _customGlyphViewProvider;
        private readonly FeaturedViewFacadeParameters _parameters;
        private readonly IRemoteResourceLoader _loader;
        private readonly IErrorHandler _errorHandler;
        /// <summary>
        /// Pulse taken from the ControlNode the constructor adds to the root; it drives the fade
        /// animator for remote assets, while countdowns use the current root's own pulse.
        /// </summary>
        private readonly IFramePulse _framePulse;
        /// <summary>
        /// Per-path load result shared by both external-source methods: true once loaded or
        /// created, false after a failed async load. A recorded path is never loaded again, so a
        /// failure stays false for the life of the facade.
        /// </summary>
        private readonly Dictionary<string, bool> _externalResources = new Dictionary<string, bool>();

        /// <summary>
        /// Roots saved by BeginScope and restored by EndScope; the stack depth equals the number of
        /// open scopes.
        /// </summary>
        private readonly Stack<ContainerNode> _previousRoots;
        /// <summary>
        /// Node under which every id lookup runs; it starts as the content of the root view passed
        /// to the constructor and moves only through BeginScope and EndScope.
        /// </summary>
        private ContainerNode _currentRoot;

        public FeaturedViewFacade(
            IThreadGuard threadGuard,
            IContentView rootNode,
            ICommonFonts fonts,
            ICommonSounds sounds,
            IUiFactory uiFactory,
            ICollectedItemViewFactory collectedItemViewFactory,
            IContentProvider contentProvider,
            ICustomGlyphViewProvider customGlyphViewProvider,
            FeaturedViewFacadeParameters parameters,
            IRemoteResourceLoader loader,
            IErrorHandler errorHandler)
        {
            _currentRoot = rootNode.Content;
            _threadGuard = threadGuard;
            _fonts = fonts;
            _sounds = sounds;
            _uiFactory = uiFactory;
            _collectedItemViewFactory = collectedItemViewFactory;
            _contentProvider = contentProvider;
            _customGlyphViewProvider = customGlyphViewProvider;
            _parameters = parameters;
            _loader = loader;
            _errorHandler = errorHandler;
            // This ControlNode only supplies the frame pulse; it stays attached as a child of the
            // root content.
            var controlNode = new ControlNode(rootNode.Content.Game);
            rootNode.Content.AddChild(controlNode);
            _framePulse = controlNode.FramePulse;
            _previousRoots = new Stack<ContainerNode>();
        }

        /// <summary>
        /// Only the three listed component types can open a scope; any other throws before the
        /// stack is touched. Example: PurchaseProduct with id "42" looks up "purchaseProduct_42"
        /// under the current root, so a nested scope searches inside the outer one.
        /// </summary>
        public void BeginScope(ComponentType type, string id)
        {
            string typePrefix;
            switch (type)
            {
                case ComponentType.PurchaseProduct:
                    typePrefix = "purchaseProduct_";
                    break;
                case ComponentType.ComplexComponent:
                    typePrefix = "complex_";
                    break;
                case ComponentType.IacPurchaseProduct:
                    typePrefix = "purchaseProductIAC_";
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(type), type, "Not supported scope");
            }

            // The push happens before the lookup, so if the node is missing the exception leaves
            // the stack holding the unchanged current root; a matching EndScope then pops back to
            // that same root and the pairing stays intact.
            _previousRoots.Push(_currentRoot);
            var node = _currentRoot.FindById<ContainerNode>(typePrefix + id);
            if (node == null)
            {
                throw new ScopeComponentNodeNotFoundException("Can not begin scope id=" + id);
            }

            _currentRoot = node;
        }

        /// <summary>
        /// Restores the root saved by the latest BeginScope; calling it with no open scope makes
        /// Stack.Pop throw InvalidOperationException.
        /// </summary>
        public void EndScope()
        {
            _currentRoot = _previousRoots.Pop();
        }

        /// <summary>
        /// Looks the button up first by its typed full id, then by a fallback made from the raw id
        /// lowercased with spaces turned into underscores, e.g. "Buy Now" becomes "buy_now". A null
        /// label keeps the existing caption; otherwise the label goes into the child field
        /// "tf_cta". A click handler playing the button sound is attached on each call, and the
        /// button is returned for further wiring.
        /// </summary>
        public ButtonNode SetupButton(string id, string label, FontName font)
        {
            var buttonId = GetFullComponentId(ComponentType.Button, id);
            var button = _currentRoot.FindById<ButtonNode>(buttonId);
            var replacedId = string.Empty;
            if (button == null)
            {
                replacedId = id.ToLowerInvariant().Replace(" ", "_");
                button = _currentRoot.FindById<ButtonNode>(replacedId);
            }

            ThrowComponentNodeNotFoundExceptionIfNull(button, "ButtonNode id='" + buttonId + "' or id='" + replacedId + "'");

            if (label != null)
            {
                SetText(button, "tf_cta", label, font);
            }

            button.Clicked += () => { _sounds.PlayButtonSound(); };
            return button;
        }

        /// <summary>
        /// Delegates to the common fonts, checking the text against the regular variant of the
        /// given font.
        /// </summary>
        public bool CanShowButtonLabel(string text, FontName font)
        {
            return _fonts.CanShowText(font, FontType.Regular, text);
        }

        /// <summary>
        /// Uses the same typed-id then lowercase/underscore fallback lookup as SetupButton. A null
        /// or empty state leaves the node as it is; a state the node does not have is reported
        /// through the error handler with the component id instead of throwing, and the node keeps
        /// its current state.
        /// </summary>
        public void SetupControlComponentProperties(
            string id, ComponentType type, ulong componentId, ControlComponentProperties controlComponentProperties)
        {
            var nodeId = GetFullComponentId(type, id);
            var node = _currentRoot.FindById<ControlNode>(nodeId);
            var replacedId = string.Empty;
            if (node == null)
            {
                replacedId = id.ToLowerInvariant().Replace(" ", "_");
                node = _currentRoot.FindById<ControlNode>(replacedId);
            }

            ThrowComponentNodeNotFoundExceptionIfNull(node, "ControlNode id='" + nodeId + "' or id='" + replacedId + "'");

            var state = controlComponentProperties.State;
            if (string.IsNullOrEmpty(state))
            {
                return;
            }

            if (!node.HasState(state))
            {
                var error = new ReportableError(Errors.FeaturedSystemControlComponentStateNotFoundError, $"State {state} not found for node {node.Id}. Component id: {componentId}.");
                _errorHandler.Handle(error);
                return;
            }

            node.ToState(state);
        }

        /// <summary>
        /// Unhides the time-counter container and drives it with a new countdown toward zeroTime.
        /// The helpers subscribe their handlers before Start, so the first update already reaches
        /// the text. The countdown is attached to the container with AddOwnership and also returned
        /// so the caller can observe it.
        /// </summary>
        public Countdown SetupTimeCounter(
            string id,
            DateTime zeroTime,
            bool descriptive,
            TimeCounterType timeType)
        {
            var nodeId = GetFullComponentId(ComponentType.TimeCounter, id);
            var container = _currentRoot.FindById<ControlNode>(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "ControlNode id=" + nodeId);
            container.Hidden = false;
            var countdown = new Countdown(_currentRoot.GetFramePulse(), 300f, 1000f);

            if (timeType == TimeCounterType.Split)
            {
                // Compared against local time; a zeroTime at or before now makes the split display
                // show zero straight away instead of waiting for the countdown to stop.
                var isActive = zeroTime > DateTime.Now;
                SetupSplitTimeCounter(container, countdown, isActive);
            }
            else
            {
                SetupDefaulTimeCounter(container, countdown, descriptive);
            }

            countdown.Start(zeroTime);
            container.AddOwnership(countdown);
            return countdown;
        }

        /// <summary>
        /// Writes the remaining time into "tf_time" in AvenirBlack, formatted by the descriptive or
        /// the compact formatter; once the countdown stops the field shows "Expired".
        /// </summary>
        private void SetupDefaulTimeCounter(ControlNode container, ICountdown countdown, bool descriptive)
        {
            const FontName font = FontName.AvenirBlack;
            const string text = "tf_time";
            Log.Trace($"SetupTimeCounter :: {container.Id}.{text} :: {font}");
            SetupTextNode(container, text, font, out Action<string> setText);
            Func<TimeSpan, string> toCountdown;
            if (descriptive)
            {
                toCountdown = TimeFormatter.ToDescriptiveCountdown;
            }
            else
            {
                toCountdown = TimeFormatter.ToCountdown;
            }

            countdown.Updated += t => setText(toCountdown(t));
            countdown.Stopped += t => setText("Expired");
        }

        /// <summary>
        /// Split mode fills separate part fields instead of one time string; each part shows a zero
        /// span when the countdown stops, or immediately when the counter is not active.
        /// </summary>
        private void SetupSplitTimeCounter(ControlNode container, ICountdown countdown, bool isActive)
        {
            const FontName font = FontName.HelveticaHeavy;
            const string text = "tf_time";
            Log.Trace($"SetupSplitTimeCounter :: {container.Id}.{text} :: {font}");
            SetSplitTimerCounterText(container, font, out Action<TimeSpan> setSplitTimerCounterText);

            countdown.Updated += t => setSplitTimerCounterText(t);
            countdown.Stopped += t => setSplitTimerCounterText(TimeSpan.Zero);

            if (!isActive)
            {
                setSplitTimerCounterText(TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Collects a setter and a format string for each entry of FeaturedViewConstants.TimerParts
        /// whose node exists in the container, skipping parts the layout lacks. The returned action
        /// formats one TimeSpan with every collected format string, so a layout holding only some
        /// parts updates just those.
        /// </summary>
        private void SetSplitTimerCounterText(AbstractNode container, FontName font, out Action<TimeSpan> setParts)
        {
            var setTextActions = new List<KeyValuePair<Action<string>, string>>();
            foreach (var pair in FeaturedViewConstants.TimerParts)
            {
                var nodeId = pair.Key;
                var nodeToSetup = container.FindById(nodeId);
                if (nodeToSetup == null)
                {
                    continue;
                }

                SetupTextNode(container, nodeId, font, out Action<string> setTextAction);
                setTextActions.Add(new KeyValuePair<Action<string>, string>(setTextAction, pair.Value));
            }

            // The span is the only format argument, so each part's own format string decides which
            // components of the span it displays.
            setParts = (timeSpan) =>
            {
                foreach (var pair in setTextActions)
                {
                    var setTextAction = pair.Key;
                    var formatString = pair.Value;
                    setTextAction($"{string.Format(formatString, timeSpan)}");
                }
            };
        }

        /// <summary>
        /// Looks for "mc_placeholder" directly under the current root rather than inside a typed
        /// component, and appends the given view there.
        /// </summary>
        public void SetupContent(IContentView content)
        {
            var container = _currentRoot.FindById<ContainerNode>("mc_placeholder");
            ThrowComponentNodeNotFoundExceptionIfNull(container, "ContainerNode id=mc_placeholder");
            container.AddChild(content);
        }

        /// <summary>
        /// Goes through SetText, so an empty or #...# value returns early and leaves the field and
        /// the container's hidden state unchanged.
        /// </summary>
        public void SetupDynamicText(string id, string text, FontName font)
        {
            var container = GetDynamicTextNodeById(id);
            SetText(container, "tf_text", text, font);
        }

        /// <summary>
        /// Unlike SetupDynamicText, the container is unhidden and the editor configured even when
        /// the text is empty or a #...# placeholder; only the write is skipped. For editor fields
        /// the text becomes the watermark.
        /// </summary>
        public void SetupInputText(string id, string text, FontName font)
        {
            var container = GetDynamicTextNodeById(id);
            SetupEditText(container, "tf_text", text, font);
        }

        /// <summary>
        /// Gives the caller's presenter the found container, a setter that writes into its
        /// "tf_text" field in AvenirBlack, and a token that is never cancelled, then returns the
        /// presenter's task.
        /// </summary>
        public Task SetupTrsTextFieldAsync(string id, Func<ContainerNode, Action<string>, System.Threading.CancellationToken, Task> presentTrsAction)
        {
            var nodeId = GetFullComponentId(ComponentType.TrsTextField, id);
            var container = _currentRoot.FindById<ContainerNode>(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "ContainerNode id=" + nodeId);
            FontName font = FontName.AvenirBlack;
            const string text = "tf_text";

            return presentTrsAction(container, t => SetText(container, text, t, font), System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Synchronous form of SetupTrsTextFieldAsync, handing the caller the same container and
        /// the same "tf_text" setter.
        /// </summary>
        public void SetupTrsTextField(string id, Action<ContainerNode, Action<string>> setupTrsAction)
        {
            var nodeId = GetFullComponentId(ComponentType.TrsTextField, id);
            var container = _currentRoot.FindById<ContainerNode>(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "ContainerNode id=" + nodeId);
            FontName font = FontName.AvenirBlack;
            const string text = "tf_text";
            setupTrsAction(container, t => SetText(container, text, t, font));
        }

        /// <summary>
        /// Streams the resource at url into the image loader's "mc_placeholder" using the loader
        /// passed in, not the facade's own loader.
        /// </summary>
        public void SetupRemoteLoader(string id, string url, IRemoteResourceLoader loader)
        {
            var nodeId = GetFullComponentId(ComponentType.ImageLoader, id);
            var container = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + nodeId);
            SetupRemoteLoaderInternal(container, url, loader);
        }

        /// <summary>
        /// The component lookup runs synchronously, so a missing component throws from this call
        /// before any task exists, while a missing "mc_placeholder" surfaces through the returned
        /// task.
        /// </summary>
        public Task SetupRemoteAssetAsync(string id, string asset, FeatureAssetType assetType, IFeaturedViewProvider provider)
        {
            var nodeId = GetFullComponentId(ComponentType.ImageLoader, id);
            var container = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + nodeId);
            return LoadAndSetupRemoteAssetInternalAsync(container, asset, assetType, provider);
        }

        /// <summary>
        /// Same flow as the string overload, but the provider is asked by asset model.
        /// </summary>
        public Task SetupRemoteAssetAsync(string id, AssetModel assetModel, IFeaturedViewProvider provider)
        {
            var nodeId = GetFullComponentId(ComponentType.ImageLoader, id);
            var container = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + nodeId);
            return LoadAndSetupRemoteAssetInternalAsync(container, assetModel, provider);
        }

        /// <summary>
        /// Calls the factory once and places the view only when the returned operation is
        /// completed; otherwise nothing is added and no error is raised.
        /// </summary>
        public void SetupRemoteAsset(string id, Func<OperationResult<IContentView>> assetViewFactory)
        {
            var nodeId = GetFullComponentId(ComponentType.ImageLoader, id);
            var container = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + nodeId);
            var placeholder = container.FindById<ContainerNode>("mc_placeholder");
            ThrowComponentNodeNotFoundExceptionIfNull(placeholder, "id=mc_placeholder");
            var operation = assetViewFactory();
            if (operation.IsCompleted)
            {
                SetupRemoteAssetInternal(operation.Result, placeholder);
            }
        }

        /// <summary>
        /// Loads the dauber image, moves it to the midpoint of its own bounds and tints it with the
        /// red custom dauber color.
        /// </summary>
        public void SetupRemoteDauber(string id, string url, IRemoteResourceLoader loader)
        {
            var nodeId = GetFullComponentId(ComponentType.ImageLoader, id);
            var container = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + nodeId);
            var remoteResourceNode = SetupRemoteLoaderInternal(container, url, loader);

            remoteResourceNode.TransformModel.Position = remoteResourceNode.BoundingRect.GetMidpoint();
            remoteResourceNode.TransformModel.Color = CustomDauberColors.Red;
        }

        /// <summary>
        /// Centering is on by default; with center false the node keeps the position the loader
        /// gave it.
        /// </summary>
        public void SetupRemoteMappedScene(string id, string url, IRemoteResourceLoader loader, bool center = true)
        {
            var nodeId = GetFullComponentId(ComponentType.ImageLoader, id);
            var container = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + nodeId);
            var remoteResourceNode = SetupRemoteLoaderInternal(container, url, loader);
            if (center)
            {
                remoteResourceNode.TransformModel.Position = remoteResourceNode.BoundingRect.GetMidpoint();
            }
        }

        /// <summary>
        /// Emoticons are placed in image-loader components; lookup, detaching and centering are
        /// done by SetEmoticonInternal.
        /// </summary>
        public void SetupEmoticon(string id, int emoticonId)
        {
            var containerId = GetFullComponentId(ComponentType.ImageLoader, id);
            SetEmoticonInternal(emoticonId, containerId);
        }

        /// <summary>
        /// The web image node is added to the placeholder first and its Url assigned afterwards.
        /// </summary>
        public void SetupImageLoader(string id, string url, WebImageLoader loader)
        {
            var nodeId = GetFullComponentId(ComponentType.ImageLoader, id);
            var container = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + nodeId);
            var placeholder = container.FindById<ContainerNode>("mc_placeholder");
            ThrowComponentNodeNotFoundExceptionIfNull(placeholder, "ContainerNode id=mc_placeholder");
            var node = new WebImageNode(_currentRoot.Game, _threadGuard, loader);
            placeholder.AddChild(node);
            node.Url = url;
        }

        /// <summary>
        /// Builds a friends view sized to the "friend_list_ph" node under the current root, adds it
        /// there and fills it from the list.
        /// </summary>
        public void SetupFriendsList(IList<FriendViewModel> friends)
        {
            var placeholder = _currentRoot.FindById<ContainerNode>("friend_list_ph");
            ThrowComponentNodeNotFoundExceptionIfNull(placeholder, "ContainerNode id=friend_list_ph");
            var friendsView = new FriendsView(_currentRoot.Game, _uiFactory, placeholder.BoundingRect.Size(), 3);
            placeholder.AddChild(friendsView);
            friendsView.UpdateData(friends, 6);
        }

        /// <summary>
        /// Shows a remote image and a MemphisBold description inside an item-display component; the
        /// description is skipped when empty or a #...# placeholder, and the image is centered only
        /// when centerElement is true.
        /// </summary>
        public void SetupItemDisplay(
            string id,
            string uri,
            string description,
            IRemoteResourceLoader loader,
            bool centerElement = false)
        {
            var nodeId = GetFullComponentId(ComponentType.ItemDisplay, id);
            var container = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + nodeId);
            var remoteResourceNode = SetupRemoteLoaderInternal(container, uri, loader);
            SetText(container, "tf_description", description, FontName.MemphisBold);
            if (centerElement)
            {
                remoteResourceNode.TransformModel.Position = remoteResourceNode.BoundingRect.GetMidpoint();
            }
        }

        /// <summary>
        /// Dauber form of SetupItemDisplay: the image is always centered and tinted red through the
        /// private SetupRemoteDauber.
        /// </summary>
        public void SetupDauberItemDisplay(string id, string uri, string description, IRemoteResourceLoader loader)
        {
            var nodeId = GetFullComponentId(ComponentType.ItemDisplay, id);
            var container = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + nodeId);
            var remoteResourceNode = SetupRemoteLoaderInternal(container, uri, loader);
            SetText(container, "tf_description", description, FontName.MemphisBold);
            SetupRemoteDauber(remoteResourceNode);
        }

        /// <summary>
        /// The description goes into a "tf_description" field looked up under the placeholder
        /// container that SetEmoticonInternal returns.
        /// </summary>
        public void SetupEmoticonItemDisplay(
            string id,
            int emoticonId,
            string description,
            IRemoteResourceLoader loader)
        {
            var containerId = GetFullComponentId(ComponentType.ItemDisplay, id);
            var container = SetEmoticonInternal(emoticonId, containerId);
            SetText(container, "tf_description", description, FontName.MemphisBold);
        }

        /// <summary>
        /// Asks the collected-item factory for an album sticker view sized to the placeholder,
        /// passing the album id and the rarity cast to RewardRarity through options, then centers
        /// the view on the placeholder's midpoint.
        /// </summary>
        public void SetupAlbumSticker(string id, int albumId, int albumStickerId, int rarity)
        {
            var componentId = GetFullComponentId(ComponentType.ImageLoader, id);
            var container = _currentRoot.FindById(componentId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + componentId);
            var placeholder = container.FindById<ContainerNode>("mc_placeholder");
            ThrowComponentNodeNotFoundExceptionIfNull(placeholder, "id=mc_placeholder");

            var options = new CollectedItemViewFactoryOptions()
            {
                FeatureId = albumId,
                Rarity = (RewardRarity)rarity
            };

            var view = _collectedItemViewFactory.Create(RewardType.AlbumSticker, albumStickerId, placeholder.BoundingRect.Size(), options);
            view.Content.TransformModel.Position = placeholder.BoundingRect.GetMidpoint();
            placeholder.AddChild(view);
        }
        /// <summary>
        /// Same flow as SetupAlbumSticker for a chef ingredient; only the chef id is set in the
        /// options, so rarity keeps the options' default.
        /// </summary>
        public void SetupChefIngredient(string id, int chefId, int ingredientId)
        {
            var componentId = GetFullComponentId(ComponentType.ImageLoader, id);
            var container = _currentRoot.FindById(componentId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + componentId);
            var placeholder = container.FindById<ContainerNode>("mc_placeholder");
            ThrowComponentNodeNotFoundExceptionIfNull(placeholder, "id=mc_placeholder");

            var options = new CollectedItemViewFactoryOptions()
            {
                FeatureId = chefId
            };

            var view = _collectedItemViewFactory.Create(RewardType.ChefIngredient, ingredientId, placeholder.BoundingRect.Size(), options);
            view.Content.TransformModel.Position = placeholder.BoundingRect.GetMidpoint();
            placeholder.AddChild(view);
        }

        /// <summary>
        /// Accepts any component type and returns its inner "mc_placeholder", leaving all video
        /// setup to the caller.
        /// </summary>
        public ContainerNode GetVideoContainerNode(ComponentType componentType, string id)
        {
            var nodeId = GetFullComponentId(componentType, id);
            var container = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "id=" + nodeId);
            var placeholder = container.FindById<ContainerNode>("mc_placeholder");
            ThrowComponentNodeNotFoundExceptionIfNull(placeholder, "id=mc_placeholder");
            return placeholder;
        }

        /// <summary>
        /// Sends the animation type as a string event to the node's BaseState machine; a node
        /// without a BaseState component is left as it is without any error.
        /// </summary>
        public void SetupAnimation(string id, string animtype)
        {
            var nodeId = GetFullComponentId(ComponentType.Animation, id);
            var node = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(node, "id=" + nodeId);

            var container = node.GetComponent<BaseState>();
            container?.SendEvent(new ParamEvent<string>(animtype));
        }

        /// <summary>
        /// Only validates that the animation node exists and returns it so the caller can drive it.
        /// </summary>
        public AbstractNode SetupManageableAnimation(string id)
        {
            var nodeId = GetFullComponentId(ComponentType.Animation, id);
            var node = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(node, "id=" + nodeId);
            return node;
        }

        /// <summary>
        /// The facade only finds the form node and hands it to the factory; all wiring is done by
        /// the presenter the factory builds.
        /// </summary>
        public void SetupSubmitForm(string id, Func<AbstractNode, ISubmitFormPresenter> presenterFactory)
        {
            var nodeId = GetFullComponentId(ComponentType.Form, id);
            var container = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, $"AbstractNode id='{nodeId}'");
            presenterFactory(container);
        }

        /// <summary>
        /// Applies Visible to any typed component after the usual lookup; a missing node throws.
        /// </summary>
        public void SetupVisible(ComponentType type, string id, bool visible)
        {
            var nodeId = GetFullComponentId(type, id);
            var node = _currentRoot.FindById(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(node, "id=" + nodeId);
            node.Visible = visible;
        }

        /// <summary>
        /// Wraps the glyph-line renderer of the first TextRendererNode found under the dynamic-text
        /// container; when there is no such node or it has no line renderer, nothing changes.
        /// </summary>
        public void DecorateTextRenderer(string id, IRenderGlyphLineRendererDecorator decorator)
        {
            var node = GetDynamicTextNodeById(id);
            var descendantNodes = node.FindByType<TextRendererNode>();
            var renderer = descendantNodes.FirstOrDefault()?.TextLineRenderer;
            if (renderer != null)
            {
                renderer.RenderGlyphLineRenderer =
                    decorator.Decorate(renderer.RenderGlyphLineRenderer);
            }
        }

        /// <summary>
        /// Hands the typed container and a never-cancelled token to the caller's presenter and
        /// returns its task; a missing container throws before the presenter runs.
        /// </summary>
        public Task SetupContainerViewAsync(ComponentType componentType, string id, Func<AbstractNode, System.Threading.CancellationToken, Task> presentAction)
        {
            var fullComponentId = GetFullComponentId(componentType, id);
            var container = _currentRoot.FindById<ContainerNode>(fullComponentId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "ContainerNode id=" + fullComponentId);
            return presentAction(container, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Synchronous form of SetupContainerViewAsync with the same lookup.
        /// </summary>
        public void SetupContainerView(ComponentType componentType, string id, Action<AbstractNode> setupAction)
        {
            var fullComponentId = GetFullComponentId(componentType, id);
            var container = _currentRoot.FindById<ContainerNode>(fullComponentId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "ContainerNode id=" + fullComponentId);
            setupAction(container);
        }

        /// <summary>
        /// Loads a path at most once per facade: the first call awaits the loader and records
        /// success or failure, later calls return the recorded flag without loading. On success the
        /// loaded view is owned by the root current at that moment; on failure a reportable error
        /// carrying the feature id and path is raised and false is returned, also on later calls.
        /// </summary>
        public async Task<bool> LoadExternalSrcAsync(string path, ulong featureId)
        {
            if (!_externalResources.ContainsKey(path))
            {
                var result = await _loader.LoadAsync<RemoteResourceContentView>(path, System.Threading.CancellationToken.None);
                if (result.IsCompleted)
                {
                    _externalResources.Add(path, true);
                    _currentRoot.AddOwnership(result.Result);
                }
                else
                {
                    _externalResources.Add(path, false);
                    _errorHandler.Handle(new ReportableError(Errors.FeaturedSystemCannotLoadExternalSrcError).WithErrorContext(new FeatureStructureErrorContext(
                        featureId,
                        path,
                        DomainCode.FeaturedSystem)));
                }
            }

            return _externalResources[path];
        }

        /// <summary>
        /// Creates the view through the UI factory and marks the path as loaded without checking
        /// the result. It shares the cache with LoadExternalSrcAsync, so either method skips paths
        /// the other already recorded, and the async one then returns true.
        /// </summary>
        public void LoadExternalSrc(string path, ulong featureId)
        {
            if (!_externalResources.ContainsKey(path))
            {
                var content = _uiFactory.Create<RemoteResourceContentView>(path, true);
                _externalResources.Add(path, true);
                _currentRoot.AddOwnership(content);
            }
        }

        /// <summary>
        /// Example: if ComponentsTypeIds maps a type to prefix P, id "a" becomes P + "a"; for a
        /// type missing from the table the id becomes "type:a".
        /// </summary>
        private static string GetFullComponentId(ComponentType type, string id)
        {
            return FeaturedViewConstants.ComponentsTypeIds.TryGetValue(type, out var value) 
                ? value + id 
                : "type:" + id;
        }

        /// <summary>
        /// Shared by SetupDauberItemDisplay; it centers the node on its own bounds and applies the
        /// red dauber tint.
        /// </summary>
        private static void SetupRemoteDauber(RemoteResourceNode<RemoteResourceContentView> remoteResourceNode)
        {
            remoteResourceNode.TransformModel.Position = remoteResourceNode.BoundingRect.GetMidpoint();
            remoteResourceNode.TransformModel.Color = CustomDauberColors.Red;
        }

        private static void ThrowComponentNodeNotFoundExceptionIfNull(AbstractNode node, string whatIsNotFound)
        {
            if (node == null)
            {
                throw new ComponentNodeNotFoundException("Can not find " + whatIsNotFound);
            }
        }

        /// <summary>
        /// Shrinks a single-line bitmap text box to 75% of its height and moves it down by half the
        /// removed height, keeping it vertically centered. Example: height 40 gives 30, overflow 5,
        /// PositionY increases by 5 and the size becomes width by 30; height 41 gives Round(30.75)
        /// = 31 and an overflow of 5.
        /// </summary>
        private static void SetupTextRendererNode(ITextLineRenderer textRenderer, Monosyne.Models.TransformModel transformModel)
        {
            const float fontMarginScaleFactor = 0.75f;

            textRenderer.StretchMode = StretchMode.UniformToFill;
            var textRendererSize = textRenderer.Size;
            var textHeight = Convert.ToInt32(Math.Round(textRendererSize.Height * fontMarginScaleFactor));
            var overflowHeight = (textRendererSize.Height - textHeight) / 2f;
            transformModel.PositionY += (float)Math.Round(overflowHeight);
            textRenderer.Size = new Monosyne.Size(textRendererSize.Width, textHeight);
        }

        /// <summary>
        /// Dynamic-text containers must exist; a missing one throws, unlike a missing field inside
        /// it.
        /// </summary>
        private ContainerNode GetDynamicTextNodeById(string id)
        {
            var nodeId = GetFullComponentId(ComponentType.DynamicText, id);
            var container = _currentRoot.FindById<ContainerNode>(nodeId);
            ThrowComponentNodeNotFoundExceptionIfNull(container, "ContainerNode id=" + nodeId);
            return container;
        }

        /// <summary>
        /// Fetches through the provider and places the view only when the operation completed;
        /// otherwise the placeholder stays empty and no error is raised.
        /// </summary>
        private async Task LoadAndSetupRemoteAssetInternalAsync(AbstractNode container, string asset, FeatureAssetType assetType, IFeaturedViewProvider provider)
        {
            var placeholder = container.FindById<ContainerNode>("mc_placeholder");
            ThrowComponentNodeNotFoundExceptionIfNull(placeholder, "id=mc_placeholder");

            var token = System.Threading.CancellationToken.None;
            var operation = await provider.GetAsync(asset, assetType, token);
            if (token.IsCancellationRequested)
            {
                operation.DisposeIfCompleted();
                return;
            }

            if (operation.IsCompleted)
            {
                SetupRemoteAssetInternal(operation.Result, placeholder);
            }
        }

        private async Task LoadAndSetupRemoteAssetInternalAsync(AbstractNode container, AssetModel assetModel, IFeaturedViewProvider provider)
        {
            var placeholder = container.FindById<ContainerNode>("mc_placeholder");
            ThrowComponentNodeNotFoundExceptionIfNull(placeholder, "id=mc_placeholder");
            var token = System.Threading.CancellationToken.None;
            var operation = await provider.GetAsync(assetModel, token);
            if (token.IsCancellationRequested)
            {
                operation.DisposeIfCompleted();
                return;
            }

            if (operation.IsCompleted)
            {
                SetupRemoteAssetInternal(operation.Result, placeholder);
            }
        }

        /// <summary>
        /// Scales the view to fill the placeholder without shrinking it, gives its content the
        /// placeholder's rect, adds it, then fades the placeholder in using the constructor's frame
        /// pulse.
        /// </summary>
        private void SetupRemoteAssetInternal(IContentView view, ContainerNode placeholder)
        {
            view.Scale(placeholder, StretchMode.UniformToFill, StretchDirection.UpOnly);
            view.Content.BoundingRect = placeholder.BoundingRect;
            placeholder.AddChild(view);
            placeholder.AddFadeAnimator(_framePulse, 500).Start();
        }

        /// <summary>
        /// Takes one emoticon node out of a freshly created StaticEmoticons view, moves it into the
        /// target's "mc_placeholder", scales it to fill and centers it by setting its origin to its
        /// own midpoint and its position to the placeholder's midpoint. The moved node takes
        /// ownership of the emoticon content, and the temporary view is disposed on the game's
        /// context in finally, whether the lookups succeed or throw.
        /// </summary>
        private ContainerNode SetEmoticonInternal(int emoticonId, string nodeId)
        {
            var emoticons = _uiFactory.Create<StaticEmoticons>(false);
            var id = StaticEmoticons.GetEmoticonId(emoticonId);
            try
            {
                var emoticonNode = emoticons.Content.FindById(id);
                ThrowComponentNodeNotFoundExceptionIfNull(emoticonNode, $"Emoticon id={id}");
                var node = _currentRoot.FindById(nodeId);
                ThrowComponentNodeNotFoundExceptionIfNull(node, "id=" + nodeId);
                var container = node.FindById<ContainerNode>("mc_placeholder");
                ThrowComponentNodeNotFoundExceptionIfNull(container, "ContainerNode id=mc_placeholder");
                // Detached before being re-added so the node leaves the temporary view, which is
                // disposed in the finally block.
                emoticonNode.RemoveFromParent();
                emoticonNode.AddOwnership(_contentProvider.Get("external/features/chat/emoticons"));
                emoticonNode.Scale(container, StretchMode.UniformToFill, StretchDirection.UpOnly);

                emoticonNode.TransformModel.Origin = emoticonNode.BoundingRect.GetMidpoint();
                emoticonNode.TransformModel.Position = container.BoundingRect.GetMidpoint();
                container.AddChild(emoticonNode);
                return container;
            }
            finally
            {
                ContextMarshaller.MarshalAsync(emoticons.Content.Game, () => emoticons.Dispose());
            }
        }

        private void SetupEditText(AbstractNode container, string field, string text, FontName font)
        {
            container.Hidden = false;
            SetupTextNode(container, field, font, out Action<string> setTextAction);
            if (!(string.IsNullOrEmpty(text) ||
                  text.StartsWith(SharpSymbol, StringComparison.Ordinal) && text.EndsWith(SharpSymbol, StringComparison.Ordinal)))
            {
                setTextAction(text);
            }
        }

        /// <summary>
        /// Returns before unhiding anything, so an empty or #...# text leaves a hidden container
        /// hidden.
        /// </summary>
        private void SetText(AbstractNode container, string field, string text, FontName font)
        {
            if (string.IsNullOrEmpty(text) ||
                text.StartsWith(SharpSymbol, StringComparison.Ordinal) && text.EndsWith(SharpSymbol, StringComparison.Ordinal))
            {
                return;
            }

            Log.Trace($@"SetText :: {container.Id}.{field} :: {font} :: [""{text}""]");
            container.Hidden = false;
            SetupTextNode(container, field, font, out Action<string> setTextAction);
            setTextAction(text);
        }

        /// <summary>
        /// Probes the field id for each supported text node type in a fixed order; every match
        /// overwrites the setter and node, so if several types share the id the last match wins,
        /// with the editor nodes checked last. With no match the setter only logs a warning. Unless
        /// PreserveTextNodes is set, fonts are remapped and the renderer is set to shrink-only
        /// uniform fill. A custom-glyph node built over the renderer is then added beside it.
        /// </summary>
        private void SetupTextNode(AbstractNode container, string field, FontName font, out Action<string> setTextAction)
        {
            var node = default(AbstractTextRendererNode);
            void Fallback(string text) => Log.Warn($"Setting text to missing element: {container.Id}.{field}");

            setTextAction = Fallback;
            var bitmapTextNode = container.FindById<BitmapTextNode>(field);
            if (bitmapTextNode != null)
            {
                if (!_parameters.PreserveTextNodes)
                {
                    SetupBitmapTextNode(bitmapTextNode, font);
                }

                void SetText(string text)
                {
                    bitmapTextNode.SetText(text);
                }

                setTextAction = SetText;
                node = bitmapTextNode;
            }

            var multilineBitmapTextNode = container.FindById<MultilineBitmapTextNode>(field);
            if (multilineBitmapTextNode != null)
            {
                if (!_parameters.PreserveTextNodes)
                {
                    SetupMultilineBitmapTextNode(multilineBitmapTextNode, font);
                }

                void FitText(string text)
                {
                    multilineBitmapTextNode.FitText(text);
                }

                setTextAction = FitText;
                node = multilineBitmapTextNode;
            }

            var ttfTextNode = container.FindById<TtfTextNode>(field);
            if (ttfTextNode != null)
            {
                if (!_parameters.PreserveTextNodes)
                {
                    SetupTtfGlyphMapComponentFont(ttfTextNode.TtfGlyphMapComponent, font);
                }

                void SetText(string text)
                {
                    ttfTextNode.SetText(text);
                }

                setTextAction = SetText;
                node = ttfTextNode;
            }

            var ttfTextNode2 = container.FindById<TtfTextNode2>(field);
            if (ttfTextNode2 != null)
            {
                if (!_parameters.PreserveTextNodes)
                {
                    SetupTtfGlyphMapComponentFont(ttfTextNode2.TtfGlyphMapComponent, font);
                }

                void SetText(string text)
                {
                    ttfTextNode2.SetText(text);
                }

                setTextAction = SetText;
                node = ttfTextNode2;
            }

            var multilineTtfTextNode = container.FindById<MultilineTtfTextNode>(field);
            if (multilineTtfTextNode != null)
            {
                if (!_parameters.PreserveTextNodes)
                {
                    SetupTtfGlyphMapComponentFont(multilineTtfTextNode.TtfGlyphMapComponent, font);
                }

                void FitText(string text)
                {
                    multilineTtfTextNode.FitText(text);
                    // After fitting, the font size drops by one per pass until the text bounds are
                    // no taller than the renderer box.
                    while (multilineTtfTextNode.TextRenderer.TextBounds.Height >
                        multilineTtfTextNode.TextRenderer.Size.Height)
                    {
                        multilineTtfTextNode.TtfGlyphMapComponent.Context.Size -= 1;
                    }
                }

                setTextAction = FitText;
                node = multilineTtfTextNode;
            }

            var multilineTtfTextNode2 = container.FindById<MultilineTtfTextNode2>(field);
            if (multilineTtfTextNode2 != null)
            {
                if (!_parameters.PreserveTextNodes)
                {
                    SetupTtfGlyphMapComponentFont(multilineTtfTextNode2.TtfGlyphMapComponent, font);
                }

                void FitText(string text)
                {
                    multilineTtfTextNode2.FitText(text);
                    // Same shrink-to-fit loop as for MultilineTtfTextNode, applied to the second
                    // multiline variant.
                    while (multilineTtfTextNode2.TextRenderer.TextBounds.Height >
                        multilineTtfTextNode2.TextRenderer.Size.Height)
                    {
                        multilineTtfTextNode2.TtfGlyphMapComponent.Context.Size -= 1;
                    }
                }

                setTextAction = FitText;
                node = multilineTtfTextNode2;
            }

            // For editor nodes the setter changes only when the view is a TtfTextNode2 or
            // MultilineTtfTextNode2; node becomes the view either way, so the stretch and glyph
            // steps below still apply.
            var textLineEditor = container.FindById<TextLineEditorNode>(field);
            if (textLineEditor != null)
            {
                SetupEditableTextNode(textLineEditor.View, font, ref setTextAction);
                node = textLineEditor.View;
            }

            var textBlockEditor = container.FindById<TextBlockEditorNode>(field);
            if (textBlockEditor != null)
            {
                SetupEditableTextNode(textBlockEditor.View, font, ref setTextAction);
                node = textBlockEditor.View;
            }

            // DownOnly lets the text shrink to fit its box but never grow beyond its font size.
            if (node != null && !_parameters.PreserveTextNodes)
            {
                node.TextRenderer.StretchMode = StretchMode.UniformToFill;
                node.TextRenderer.StretchDirection = StretchDirection.DownOnly;
                node.ReInitialize();
            }

            // Block renderers get the block custom-glyph node; any other node that is not a
            // TextRendererNode, including no match at all, gets none.
            if (node is TextBlockRendererNode blockNode)
            {
                var customGlyphTextBlockNode = new CustomGlyphTextBlockRendererNode(blockNode, _customGlyphViewProvider);
                node.AddSibling(customGlyphTextBlockNode);
            }
            else
            {
                if (!(node is TextRendererNode textNode))
                {
                    return;
                }

                var customGlyphTextNode = new CustomGlyphTextRendererNode(textNode, _customGlyphViewProvider);
                node.AddSibling(customGlyphTextNode);
            }
        }

        /// <summary>
        /// For editors the given text is shown as the watermark, not as editable content. When
        /// fonts are being remapped, a white watermark color is changed to gray. For any other view
        /// type the setter passed in is left as it was.
        /// </summary>
        private void SetupEditableTextNode(AbstractNode textNode, FontName font, ref Action<string> setTextAction)
        {
            if (textNode is TtfTextNode2 ttfTextNode2)
            {
                if (!_parameters.PreserveTextNodes)
                {
                    SetupTtfGlyphMapComponentFont(ttfTextNode2.TtfGlyphMapComponent, font);
                    if (ttfTextNode2.WatermarkColor.Color.Equals(Color.White))
                    {
                        ttfTextNode2.WatermarkColor.Color = Color.Gray;
                    }
                }

                void SetText(string text)
                {
                    ttfTextNode2.TextRenderer.Watermark = text;
                }

                setTextAction = SetText;
            }
            else if (textNode is MultilineTtfTextNode2 multilineTtfTextNode2)
            {
                if (!_parameters.PreserveTextNodes)
                {
                    SetupTtfGlyphMapComponentFont(multilineTtfTextNode2.TtfGlyphMapComponent, font);
                    if (multilineTtfTextNode2.WatermarkColor.Color.Equals(Color.White))
                    {
                        multilineTtfTextNode2.WatermarkColor.Color = Color.Gray;
                    }
                }

                void FitText(string text)
                {
                    multilineTtfTextNode2.TextRenderer.Watermark = text;
                    // Same shrink-to-fit loop as the multiline text setters, measured after the
                    // watermark is assigned.
                    while (multilineTtfTextNode2.TextRenderer.TextBounds.Height >
                        multilineTtfTextNode2.TextRenderer.Size.Height)
                    {
                        multilineTtfTextNode2.TtfGlyphMapComponent.Context.Size -= 1;
                    }
                }

                setTextAction = FitText;
            }
        }

        /// <summary>
        /// Creates a remote resource node that fills the placeholder's rect with uniform fill, adds
        /// it, then assigns the path; the node is returned so callers can center or tint it.
        /// </summary>
        private RemoteResourceNode<RemoteResourceContentView> SetupRemoteLoaderInternal(AbstractNode container, string url, IRemoteResourceLoader loader)
        {
            var placeholder = container.FindById<ContainerNode>("mc_placeholder");
            ThrowComponentNodeNotFoundExceptionIfNull(placeholder, "id=mc_placeholder");
            var node = new RemoteResourceNode<RemoteResourceContentView>(_currentRoot.Game, loader, true)
            {
                StretchMode = StretchMode.UniformToFill,
                BoundingRect = placeholder.BoundingRect
            };
            placeholder.AddChild(node);
            node.Path = url;
            return node;
        }

        /// <summary>
        /// Keeps the stroke or regular style of the current font name while mapping the requested
        /// font to a bitmap font; single-line nodes also get the 75% height box first.
        /// </summary>
        private void SetupBitmapTextNode(BitmapTextNode node, FontName fontName)
        {
            SetupTextRendererNode(node.TextLineRenderer, node.TransformModel);
            var type = node.FontName.StartsWith(StrokeFont, StringComparison.Ordinal) ? FontType.Stroke : FontType.Regular;
            node.FontName = _fonts.GetBitmapFontName(fontName, type);
            node.ReInitialize();
        }

        private void SetupMultilineBitmapTextNode(MultilineBitmapTextNode node, FontName fontName)
        {
            var type = node.FontName.StartsWith(StrokeFont, StringComparison.Ordinal) ? FontType.Stroke : FontType.Regular;
            node.FontName = _fonts.GetBitmapFontName(fontName, type);
            node.ReInitialize();
        }

        /// <summary>
        /// Maps the requested font to its TrueType name through the common fonts; shared by every
        /// TTF and editor text node.
        /// </summary>
        private void SetupTtfGlyphMapComponentFont(
            TtfGlyphMapComponent glyphMapComponent, FontName fontName)
        {
            glyphMapComponent.FontName = _fonts.GetTrueTypeFontName(fontName);
        }
    }
}
