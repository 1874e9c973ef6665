/*
 * Drives the minigame's heads-up panel. The constructor resolves every button, text node and state
 * holder by id, and button clicks are re-raised as the component's own events, so callers never
 * touch scene nodes. Update methods write the round, balance and timer text, while state holders
 * switch the timer, top panel, badge and panel animations. The elite widget is attached and
 * removed through a placeholder node. The last-round badge keeps a flag so its show and hide
 * states are entered only when the value actually changes.
 */
using BB.Assets;
using BB.Features.Common.Extension;
using BB.Features.SaveUpGame.Common.Hud;
using BB.Features.SaveUpGame.Common.Hud.EliteWidget.Views;
using BB.Features.Views.Components;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;
using Monosyne.Components;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;
using System;

namespace BB.Features.Blast.Common.Minigame.Views.Components
{
    internal class BlastHudComponent : ISaveUpHudComponent
    {
        /// <summary>
        /// Empty default handlers let the button callbacks raise these events without null checks.
        /// </summary>
        public event Action RulesButtonClicked = () => { };

        public event Action CurrencyButtonClicked = () => { };

        public event Action MapButtonClicked = () => { };

        public event Action EliteButtonClicked = () => { };

        private readonly AbstractTextRendererNode _currencyTextNode;
        private readonly AbstractButtonNode _rulesButton;
        private readonly AbstractButtonNode _mapButton;
        private readonly AbstractTextRendererNode _roundText;
        private readonly IControlComponentHolder _timerStates;
        private readonly AbstractTextRendererNode _timeText;
        private readonly IControlComponentHolder _currencyPanelStates;
        private readonly IControlComponentHolder _badgeStates;
        private readonly IControlComponentHolder _topPanelWidgetState;
        private readonly ContainerNode _eliteWidgetPlaceholder;
        private readonly IControlComponentHolder _panelAnimStates;
        private readonly AbstractButtonNode _currencyButton;
        /// <summary>
        /// Records which badge state was last applied, so repeated Show or Hide calls don't replay
        /// the transition. It starts false, so the first ShowLastRoundBadge call always switches
        /// state.
        /// </summary>
        private bool _lastRoundBadgeShown;

        public BlastHudComponent(ContainerNode rootNode)
        {
            _rulesButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_rules");
            _currencyTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_currency");
            _mapButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_map");
            _roundText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_round");

            _currencyPanelStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("currency_panel");
            _badgeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("event_reward_states");
            _panelAnimStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("panel_anim");

            _timerStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("timer");
            _timeText = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("tf_time");
            BoardRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("round_reward");
            EventRewardsComponent = rootNode.FindAndWrapWithRewardsComponent("event_reward");

            // The lambdas read the event field when the click happens, so handlers added after
            // construction are still reached.
            _rulesButton.Clicked += () => RulesButtonClicked();
            _mapButton.Clicked += () => MapButtonClicked();
            // btn_currency is looked up apart from the other buttons but wired the same way, and
            // Enable/Disable cover it too.
            _currencyButton = rootNode.FindByIdAndVerify<AbstractButtonNode>("btn_currency");
            _currencyButton.Clicked += () => CurrencyButtonClicked();

            _topPanelWidgetState = rootNode.FindByIdAndVerify<IControlComponentHolder>("panel_states");
            _eliteWidgetPlaceholder = rootNode.FindByIdAndVerify<ContainerNode>("elite_widget_ph");
            FramePulse = rootNode.GetFramePulse();
        }

        public IFramePulse FramePulse { get; }

        public IRewardsComponent BoardRewardsComponent { get; }

        public IRewardsComponent EventRewardsComponent { get; }

        /// <summary>
        /// Only the rules, map and currency buttons are toggled here; clicks on an attached elite
        /// widget are not affected.
        /// </summary>
        public void Enable()
        {
            _rulesButton.BlockEvents = false;
            _mapButton.BlockEvents = false;
            _currencyButton.BlockEvents = false;
        }

        public void Disable()
        {
            _rulesButton.BlockEvents = true;
            _mapButton.BlockEvents = true;
            _currencyButton.BlockEvents = true;
        }

        public void UpdateTitle(int current, int total)
        {
            // For example, current 2 and total 5 shows "2/5". Nothing here checks that current
            // lies within total.
            _roundText.SetText(current + "/" + total);
        }

        public void UpdateCurrencyBalance(int value)
        {
            _currencyTextNode.SetText(value.ToString());
        }

        public void UpdateTimer(string text)
        {
            _timeText.SetText(text);
        }

        public void SetTimerExpired()
        {
            _timerStates.ToState("expired");
        }

        /// <summary>
        /// Returns an action for the caller to run or sequence instead of switching state right
        /// away. The panel animation getter below builds its action with ChangeStateAndWait on its
        /// own holder.
        /// </summary>
        public AbstractAction GetCurrencyPanelAction()
        {
            return _currencyPanelStates.GetActionToChangeStateAndWait("anim");
        }

        public AbstractAction GetPanelAnimationAction()
        {
            return _panelAnimStates.ChangeStateAndWait("anim");
        }

        public void AddEliteWidget(ISaveUpHudEliteWidget eliteWidget)
        {
            _eliteWidgetPlaceholder.AddChild(eliteWidget);
            eliteWidget.Clicked += () => EliteButtonClicked();
            // The top panel is in "elite" while a widget is attached, and RemoveEliteWidget puts
            // it back to "regular".
            _topPanelWidgetState.ToState("elite");
        }

        public void RemoveEliteWidget(ISaveUpHudEliteWidget eliteWidget)
        {
            // The widget is removed with the Dispose mode rather than simply detached, so callers
            // should treat the instance as finished afterwards.
            _eliteWidgetPlaceholder.RemoveChild(eliteWidget, ComponentRemoveMode.Dispose);
            _topPanelWidgetState.ToState("regular");
        }

        public void ShowLastRoundBadge()
        {
            // The flag guard makes this idempotent: calling it twice enters
            // "show_last_round_badge" only once.
            if (!_lastRoundBadgeShown)
            {
                _lastRoundBadgeShown = true;
                _badgeStates.ToState("show_last_round_badge");
            }
        }

        public void HideLastRoundBadge()
        {
            if (_lastRoundBadgeShown)
            {
                _lastRoundBadgeShown = false;
                _badgeStates.ToState("hide_last_round_badge");
            }
        }
    }
}
