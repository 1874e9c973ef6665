/*
 * Wraps the scene nodes of the boost widget, which the constructor finds by id. It forwards the
 * two button clicks as events and moves named states for the teaser, the fly items, the mode
 * layout and the buy button. As the boost timer view, it receives time updates and activate/expire
 * calls that switch the buy button between its booster and timer looks.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.Bingo.RoomModules.Thanksgiving.Common.Models;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using ContentSystem.Scenes;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.Thanksgiving.PreRoundProgressWidget.Views
{
    internal class ThanksgivingPreRoundBffWidgetView : UiControl, IThanksgivingPreRoundBffWidgetView, IBoostTimerView
    {
        private readonly IControlComponentHolder _teaserStates;
        private readonly IControlComponentHolder _itemHolderStates;
        private readonly IControlComponentHolder _layoutHolderStates;
        private readonly AbstractButtonNode      _minigameButton;
        private readonly AbstractButtonNode      _buyButton;
        private readonly AbstractTextRendererNode _timerTextNode;
        private bool _isBoostActivated;

        public ThanksgivingPreRoundBffWidgetView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode,
                                                                                                                          contentManager)
        {

            _minigameButton  = rootNode.FindByIdAndVerify<AbstractButtonNode>("unwrap_btn");
            _buyButton       = rootNode.FindByIdAndVerify<AbstractButtonNode>("buy_btn");
            _teaserStates    = rootNode.FindByIdAndVerify<IControlComponentHolder>("teaser");
            _timerTextNode   = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("timer_txt");
            _itemHolderStates   = _rootNode.FindByIdAndVerify<IControlComponentHolder>("item_selector");
            _layoutHolderStates = _rootNode.FindByIdAndVerify<IControlComponentHolder>("layout_selector");
            // The click lambdas call Invoke without a null check, which works because both events
            // start with an empty handler.
            _buyButton.Clicked += () =>
            {
                BuyButtonClicked.Invoke();
            };
            _minigameButton.Clicked += () =>
            {
                MinigameButtonClicked.Invoke();
            };
            TooltipNode = _rootNode.FindByIdAndVerify<ControlNode>("teaser_top");
            // Taken from the buy button; the controller uses it to time the wait between teaser
            // passes.
            FramePulse  = _buyButton.FramePulse;
        }

        public AbstractNode TooltipNode { get; }
        public IFramePulse FramePulse { get; }

        public event Action BuyButtonClicked = () =>
        {
        };

        public event Action MinigameButtonClicked = () =>
        {
        };

        public void SetButtonEnabled(bool enabled)
        {
            _minigameButton.Disabled = !enabled;
        }

        /// <summary>
        /// Returns the state transition as a task, so the teaser loop can await it and then start
        /// the next wait.
        /// </summary>
        public Task ShowTeaserAsync(bool withTooltip, CancellationToken token)
        {
            return _teaserStates.ToStateAsync(withTooltip ? "with_tooltip" : "without_tooltip", token);
        }

        public void HideTeaser()
        {
            _teaserStates.ToState("empty");
        }

        public void SetTime(TimeSpan timeSpan)
        {
            _timerTextNode.SetText(TimeFormatter.ToShortDescriptionString(timeSpan));
        }

        /// <summary>
        /// The guard keeps repeated activation calls from replaying the booster-to-timer
        /// transition. SetActivatedState, by contrast, jumps straight to the final timer state.
        /// </summary>
        public void SetActivateState()
        {
            if(!_isBoostActivated)
            {
                _isBoostActivated = true;
                _buyButton.ToState("booster_to_timer");
            }
        }

        public void SetActivatedState()
        {
            _isBoostActivated = true;
            _buyButton.ToState("up_timer");
        }

        /// <summary>
        /// The animated counterpart of SetExpiredState, which goes straight to the plain button
        /// state.
        /// </summary>
        public void SetExpireState()
        {
            _isBoostActivated = false;
            _buyButton.ToState("timer_to_booster");
        }

        public void SetExpiredState()
        {
            _isBoostActivated = false;
            _buyButton.ToState("up");
        }

        /// <summary>
        /// Builds the state name from the index: for example, 2 gives "mode_2", and
        /// ShowPreviousFlyItem(2) gives "mode_2_back".
        /// </summary>
        public void ShowNextFlyItem(int modeIndex)
        {
            _itemHolderStates.ToState($"mode_{modeIndex}");
        }

        public void ShowPreviousFlyItem(int modeIndex)
        {
            _itemHolderStates.ToState($"mode_{modeIndex}_back");
        }

        /// <summary>
        /// The state name uses the mode count, not the index: a maximum index of 2 selects
        /// "layout_3".
        /// </summary>
        public void SetModesLayout(int modeMaxIndex)
        {
            _layoutHolderStates.ToState($"layout_{modeMaxIndex + 1}");
        }

        /// <summary>
        /// Blocks input on both buttons without changing how they look.
        /// </summary>
        public void DisableWidget()
        {
            _minigameButton.BlockEvents = true;
            _buyButton.BlockEvents = true;
        }
    }
}
