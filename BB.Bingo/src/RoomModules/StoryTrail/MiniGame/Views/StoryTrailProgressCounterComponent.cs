/*
 * Drives the collected-items counter and its tooltip through layout state holders. Text setters
 * update the two counters, the show and collect calls switch counter states, and SetMode picks a
 * numbered mode state. The layout's "character_hit" event on the counter node is forwarded as
 * ReadyToHitCharacter. The tooltip runs as an ordered flow: show, wait for the OK click or a
 * timeout, then hide.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Core.Utils;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Monosyne;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailProgressCounterComponent : IStoryTrailProgressCounterComponent
    {
        private readonly IControlComponentHolder _counterStates;
        private readonly AbstractTextRendererNode _collectedItemsCount;
        private readonly AbstractTextRendererNode _progress;
        private readonly IControlComponentHolder _modeStates;
        private readonly IControlComponentHolder _counterTooltipStates;
        private readonly AbstractButtonNode _tooltipButton;
        /// <summary>
        /// Taken from the tooltip state holder and used to drive the tooltip timeout, so that wait
        /// advances with that holder's frames.
        /// </summary>
        private readonly IFramePulse _framePulse;
        
        public event Action ReadyToHitCharacter = delegate {  };

        public StoryTrailProgressCounterComponent(AbstractNode counterNode, AbstractNode counterTooltipNode)
        {
            this._counterStates = counterNode.FindByIdAndVerify<IControlComponentHolder>("counter");
            this._collectedItemsCount = counterNode.FindByIdAndVerify<AbstractTextRendererNode>("apple_amount_tf");
            this._progress = counterNode.FindByIdAndVerify<AbstractTextRendererNode>("trail_points_amount_tf");
            this._modeStates = counterNode.FindByIdAndVerify<IControlComponentHolder>("modes");
            this._counterTooltipStates = counterTooltipNode.FindByIdAndVerify<IControlComponentHolder>("counter_tooltip");
            this._tooltipButton = counterTooltipNode.FindByIdAndVerify<AbstractButtonNode>("ok_btn");
            counterNode.FindById<ContainerNode>("counter").AddEventHandler("character_hit", _=> ReadyToHitCharacter());
            _framePulse = _counterTooltipStates.FramePulse;
        }

        public void SetProgress(int collectedItemsCount, int progress)
        {
            // Example: 5 collected items shows "x5".
            this._collectedItemsCount.SetText($"x{collectedItemsCount}");
            // The progress value is prefixed with "+" and uses the comma-separated formatting
            // helper.
            this._progress.SetText("+" + progress.ToCommaSeparatedString());
        }
        
        public Task ShowAsync()
        {
            return _counterStates.ToStateAsync("show");
        }

        public Task CollectAsync()
        {
            return _counterStates.ToStateAsync("collect");
        }
        
        public Task ShowTooltipAsync(int tooltipDurationMs, CancellationToken token)
        {
            // Subscribing to the click before the flow starts means a click during the show
            // transition still ends the wait.
            var waitForOkButtonClickedTask = TaskUtils.FromEventSafe(
                action => _tooltipButton.Clicked += action,
                action => _tooltipButton.Clicked -= action, token);
            // The steps run in order under the token. The middle step finishes on whichever comes
            // first, the OK click or the tooltipDurationMs wait, and then the hide state plays.
            return new Flow(token, "ShowCounterTooltip")
                .WithVoid(() => _counterTooltipStates.ToStateAsync("show"))
                .WithTask(() => Task.WhenAny(waitForOkButtonClickedTask, MonosyneTimer.WaitSafeAsync(tooltipDurationMs, _framePulse, token)))
                .WithTask(() => _counterTooltipStates.ToStateAsync("hide"))
                .Run();
        }

        public void SetMode(int modeIndex)
        {
            // The index becomes part of the state name. For example, 2 selects "mode_2", so that
            // state must exist in the layout.
            _modeStates.ToState($"mode_{modeIndex}");
        }
    }
}
