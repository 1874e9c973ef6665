/*
 * Drives the main craft mini-game popup. It relays the spend, rules, map and close buttons as
 * events, shows the event-symbol balance and the round counter, hosts a swappable round-progress
 * view and the market placeholder, and plays character animations. The presenting code subscribes
 * to the events, calls SetupConfig and SetRoundProgress, and awaits the animation tasks, which
 * finish when each character state transition ends. BlockControls hands out the handle returned by
 * BlockEvents.
 */
using System;
using System.Threading.Tasks;
using BB.Assets;
using BB.Controllers;
using BB.Features.Utils;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Actions;
using BB.MonosyneExt.Utils;
using BB.UI;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using Monosyne.Utils;
using BB.Utils;

namespace BB.Features.Craft.MiniGame.Views
{
    internal class CraftMiniGamePopupView : PopupViewBase<Unit>,  ICraftMiniGamePopupView
    {
        /// <summary>
        /// Each event starts with an empty delegate, so the button relays can invoke it without a
        /// null check even before anyone subscribes.
        /// </summary>
        public event Action SpendClicked = delegate { };
        public event Action RulesClicked = delegate { };
        public event Action MapClicked = delegate { };
        public event Action CloseClicked = delegate { };

        public ContainerNode MarketPlaceholder { get; }

        /// <summary>
        /// Held only for callers to read back; this view does not use it itself.
        /// </summary>
        public CraftMiniGameConfig Config { get; private set; }
        public ICraftRoundProgressView RoundProgressView { get; private set; }
        
        private readonly ContainerNode _roundProgressPlaceholder;
        private readonly AbstractTextRendererNode _eventSymbolsTextRendererNode;
        private readonly AbstractTextRendererNode _roundText;
        private readonly IControlComponentHolder _characterStates;
        
        private readonly ITooltipComponent _outOfBalanceTooltip;

        public CraftMiniGamePopupView(
            ContainerNode rootNode, 
            IHierarchicContentManager contentManager,
            InputManager inputManager) 
            : base(rootNode, contentManager)
        {
            MarketPlaceholder =
                rootNode.FindByIdAndVerify<ContainerNode>("market_ph");
            _roundProgressPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("pot_ph");
            _eventSymbolsTextRendererNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_event_currency");
            _roundText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");
            // The tooltip uses the "no_balance_tooltip" node both as its container and as its
            // state holder.
            _outOfBalanceTooltip = new TooltipComponent(
                inputManager,
                rootNode.FindByIdAndVerify<ContainerNode>("no_balance_tooltip"),
                rootNode.FindByIdAndVerify<IControlComponentHolder>("no_balance_tooltip"),
                null,
                null,
                null,
                true,
                "show",
                "default",
                false
            );

            IgnoreBackButton();

            rootNode.AddProgressBarScale(null, null, "scale_pbar");
            _characterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("character");
            
            // The lambdas read each event field at click time, so subscribers added after
            // construction still receive clicks. Subscribing the event's delegate directly would
            // capture only the empty one.
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_convert").Clicked += () => SpendClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_rules").Clicked += () => RulesClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_map").Clicked += () => MapClicked();
            rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_close").Clicked += () => CloseClicked();
        }

        public void SetupConfig(CraftMiniGameConfig config)
        {
            Config = config;
        }

        public IDisposable BlockControls() 
            => this.BlockEvents();

        /// <summary>
        /// Detaches the previously set view before storing the new one and adding it under the
        /// "pot_ph" placeholder, so repeated calls replace the view rather than stacking views.
        /// </summary>
        public void SetRoundProgress(ICraftRoundProgressView roundProgressView)
        {
            RoundProgressView.RemoveFromParentSafe();
            RoundProgressView = roundProgressView;
            _roundProgressPlaceholder.AddChild(RoundProgressView);
        }

        public void SetBalance(int eventSymbolsBalance) 
            => _eventSymbolsTextRendererNode.SetText(eventSymbolsBalance.ToCommaSeparatedString());
        
        /// <summary>
        /// Animates the balance label from oldBalance to newBalance over durationMs with linear
        /// interpolation. Each value is formatted with "#,0" group separators, so 12345 shows as
        /// 12,345.
        /// </summary>
        public AbstractAction GetUpdateBalanceAction(int oldBalance, int newBalance, int durationMs)
            => new AnimateTextLabelIntValueAction(
                _eventSymbolsTextRendererNode,
                oldBalance,
                newBalance,
                durationMs,
                MathHelper.LinearIntInterpolationDelegate,
                format: "#,0");
        
        /// <summary>
        /// Writes the round counter as current over maximum; for example, round 3 of 10 shows
        /// "3/10".
        /// </summary>
        public void SetMapWidgetProgress(int currentRound, int maxRoundNumber)
            => _roundText.SetText($"{currentRound}/{maxRoundNumber}");

        /// <summary>
        /// The tooltip appears at once, while the returned task follows the character's "sad"
        /// transition.
        /// </summary>
        public Task ShowNotEnoughBalanceAsync()
        {
            _outOfBalanceTooltip.Show();
            return _characterStates.ToStateAsync("sad");
        }

        public Task AnimateStartSpendingAsync()
            => _characterStates.ToStateAsync("start_pot");

        public Task AnimateEndSpendingAsync()
            => _characterStates.ToStateAsync("end_pot");

        public Task AnimateCompleteRoundAsync() 
            => _characterStates.ToStateAsync("final_anim");
    }
}
