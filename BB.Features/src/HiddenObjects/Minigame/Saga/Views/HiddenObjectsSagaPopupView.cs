/*
 * Main saga popup for the hidden-objects minigame. It exposes sub-components (cards, hints,
 * completion rewards, background music) and raises events for the symbols widget, rules button and
 * easter-egg widget. The constructor resolves every node by id, builds the cards component through
 * the injected factory, and wires each click to its event. Animated updates return tasks that
 * finish when a state or action sequence ends. ShowFadeAsync and SetPostcardView return
 * disposables, so the caller owns undoing the fade or removing the view. BlockControls and
 * UnblockControls toggle input on the whole content.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.HiddenObjects.Minigame.Saga.Components;
using BB.Features.HiddenObjects.Minigame.Sounds;
using BB.Features.Infra.Coordinators;
using BB.Features.Utils;
using BB.Features.Utils.Showing.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI;
using BB.Utils;
using IAsyncDisposable = BB.Utils.IAsyncDisposable;
using Core.Utils;
using Monosyne;
using Monosyne.Actions.Interval;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Renderers;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;

namespace BB.Features.HiddenObjects.Minigame.Saga.Views
{
    internal class HiddenObjectsSagaPopupView : PopupViewBase<Unit>,
                                                IHiddenObjectsSagaPopupView
    {
        /// <summary>
        /// States on "flow_states", used only for the fade shown and hidden by ShowFadeAsync.
        /// </summary>
        private readonly IControlComponentHolder _flowStates;
        private readonly AbstractTextRendererNode _titleTextNode;
        private readonly IControlComponentHolder _titleStates;
        private readonly AbstractTextRendererNode _symbolsBalanceTextNode;
        private readonly IControlComponentHolder _symbolsBalanceStates;
        private readonly ContainerNode _postcardPlaceholder;
        /// <summary>
        /// Its "exit_anim" and "enter_anim" states drive level transitions, and its FramePulse
        /// drives the symbols balance animation.
        /// </summary>
        private readonly IControlComponentHolder _transitionStates;

        /// <summary>
        /// Each event starts with an empty delegate so the constructor's lambdas can invoke it
        /// without a null check.
        /// </summary>
        public event Action SymbolsClicked = () => { };

        public event Action RulesClicked = () => { };

        public event Action EasterEggClicked = () => { };

        public HiddenObjectsSagaPopupView(ContainerNode rootNode,
                                          IHierarchicContentManager contentManager,
                                          InputManager inputManager,
                                          Func<AbstractNode, IHiddenObjectsSagaCardsComponent>
                                              cardsComponentFactory)
            : base(rootNode, contentManager)
        {
            _flowStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("flow_states");
            _titleTextNode =
                rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");
            _titleStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("round_indicator");
            _symbolsBalanceTextNode =
                rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_event_symbols");
            _symbolsBalanceStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("btn_event_widget");
            _postcardPlaceholder =
                rootNode.FindByIdAndVerify<ContainerNode>("postcard_ph");
            _transitionStates =
                rootNode.FindByIdAndVerify<IControlComponentHolder>("transition");

            // The factory receives the popup's root node and builds the cards component from it.
            CardsComponent = cardsComponentFactory(rootNode);
            HintsComponent =
                AddOwnership(new HiddenObjectsHintsComponent(rootNode, inputManager));
            CompleteRewardsComponent =
                rootNode.FindAndWrapWithVisibleRewardsComponent("event_rewards");

            BackgroundMusicPlayback =
                new HiddenObjectsSoundPlayer(rootNode);

            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_event_widget")
                    .Clicked += () => SymbolsClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_rules")
                    .Clicked += () => RulesClicked();

            // The easter egg is a plain WidgetNode, so it is wrapped in TouchableWidgetComponent
            // to get a Clicked event; the click argument is ignored.
            var widget = new TouchableWidgetComponent(
                rootNode.FindByIdAndVerify<WidgetNode>("btn_easter_egg"));

            widget.Clicked += e => EasterEggClicked();

            // btn_close uses the plain overload with no close value.
            HandleCloseButton(rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close"));

            rootNode.AddProgressBarScale();
        }

        public IHiddenObjectsSagaCardsComponent CardsComponent { get; }

        public IHiddenObjectsHintsComponent HintsComponent { get; }

        public IVisibleRewardsComponent CompleteRewardsComponent { get; }

        public IMusicPlayback BackgroundMusicPlayback { get; }

        public void SetSymbolsBalance(int value)
        {
            _symbolsBalanceTextNode.SetText(value.ToCommaSeparatedString());
        }

        /// <summary>
        /// A null or empty title sets the indicator to "default", and any other title sets it to
        /// "show".
        /// </summary>
        public void SetTitle(string title)
        {
            _titleTextNode.SetText(title);
            _titleStates.ToState(!string.IsNullOrEmpty(title)
                                     ? "show"
                                     : "default");
        }

        /// <summary>
        /// Each call adds the view without removing earlier ones. The returned IDisposable
        /// permanently removes that same view, so the caller owns its removal.
        /// </summary>
        public IDisposable SetPostcardView(IContentView view)
        {
            _postcardPlaceholder.AddWithScaling(view, StretchMode.Fit);

            return new Disposable(() => _postcardPlaceholder.RemoveChild(view, ComponentRemoveMode.PermanentRemove));
        }

        /// <summary>
        /// isEntering true selects "exit_anim" and false selects "enter_anim" on the transition
        /// states.
        /// </summary>
        public Task AnimateLevelAsync(bool isEntering)
        {
            return _transitionStates.ToStateAsync(isEntering ? "exit_anim" : "enter_anim");
        }

        /// <summary>
        /// The text animation takes its duration from the "increase_anim" state action, so the
        /// count finishes with the state. For example, 120 to 200 reaches 200 exactly when
        /// "increase_anim" ends. Both actions run in parallel, driven by
        /// _transitionStates.FramePulse and cancellable through the token.
        /// </summary>
        public Task UpdateSymbolsBalanceAsync(int oldValue,
                                              int newValue,
                                              CancellationToken token)
        {
            var changeStateAction = _symbolsBalanceStates.ChangeStateAndWait("increase_anim");

            return _symbolsBalanceTextNode.StartActionAsync(
                new ParallelInterval(
                    changeStateAction,
                    new AnimateTextLabelIntValueAction(_symbolsBalanceTextNode,
                                                       oldValue,
                                                       newValue,
                                                       changeStateAction.DurationInMilliseconds,
                                                       MathHelper.LinearIntInterpolationDelegate)),
                _transitionStates.FramePulse,
                token);
        }

        /// <summary>
        /// Completes only after "show_fade" finishes. Disposing the result plays "hide_fade", so
        /// callers should dispose it after the work the fade covers.
        /// </summary>
        public async Task<IAsyncDisposable> ShowFadeAsync()
        {
            await _flowStates.ToStateAsync("show_fade");

            return new AsyncDisposable(() => _flowStates.ToStateAsync("hide_fade"));
        }

        /// <summary>
        /// BlockControls and UnblockControls set a single flag rather than a count, so one
        /// UnblockControls call undoes any number of BlockControls calls.
        /// </summary>
        public void BlockControls()
        {
            Content.BlockEvents = true;
        }

        public void UnblockControls()
        {
            Content.BlockEvents = false;
        }
    }
}
