/*
 * Drives the round feature bar that sits in the top rank panel. It owns the boost timer component
 * and switches the timer, mode and counter states. It shows the count of collected bingos and
 * gives the world point where flying bingo items land. The controller creates it, hands
 * BoostTimerView to the boost holder, and after each item lands calls SetBingoCount and then
 * ShowBingoAnimationAsync.
 */
using BB.Assets;
using BB.Bingo.Room.Common.Boosts;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Content;
using Monosyne.Scene.V3;
using Monosyne.Scene.Components;
using System;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.WomenSoccer.RoundFeatureBar.Views
{
    internal class WomenSoccerRoundFeatureBarView : UiControl, IWomenSoccerRoundFeatureBarView
    {
        public WomenSoccerRoundFeatureBarView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            var boostTimerNode = rootNode.FindByIdAndVerify<ControlNode>("boost_timer");
            BoostTimerView = new BoostTimerComponent(boostTimerNode);
            // The timer starts at zero so that no stale time shows before the boost holder drives
            // it.
            BoostTimerView.SetTime(TimeSpan.Zero);
            
            // The timer node itself is the state holder that shows or hides the timer.
            _timerStates = boostTimerNode;
            _targetNode = rootNode.FindByIdAndVerify<AbstractNode>("target_ph");
            _modeStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("modes");
            _bingoAnimationStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("item");
            _boostCounterTextNode = rootNode.FindByIdAndVerify<AbstractTextRendererNode>("multiplier_text");
            _counterStates = rootNode.FindByIdAndVerify<IControlComponentHolder>("counter_container");
        }
        
        private readonly AbstractNode _targetNode;
        private readonly IControlComponentHolder _timerStates;
        private readonly IControlComponentHolder _modeStates;
        private readonly AbstractTextRendererNode _boostCounterTextNode;
        private readonly IControlComponentHolder _bingoAnimationStates;
        private readonly IControlComponentHolder _counterStates;

        public IBoostTimerView BoostTimerView { get; }

        public Vector2D FlyingItemFlyEndWordPosition => _targetNode.TransformModel.WorldTransform.Position;

        public void SetBoostState(bool isBoostActive)
        {
            _timerStates.ToState(isBoostActive ? "show" : "hide");
            _modeStates.ToState(isBoostActive ? "boost" : "no_boost");
        }

        public void SetMode(int modeIndex)
        {
            // Mode states are named by index, so index 2 selects "mode_2". SetBoostState writes to
            // this same holder.
            _modeStates.ToState(string.Format("mode_{0}", modeIndex));
        }

        public Task ShowBingoAnimationAsync()
        {
            // Resetting to "default" first means every call starts the "jump" transition from the
            // same state.
            _bingoAnimationStates.ToState("default");
            return _bingoAnimationStates.ToStateAsync("jump");
        }

        public void SetBingoCount(int bingoCount)
        {
            // A count of 3 shows "x3". A count of zero or less clears the text and leaves the
            // counter in "default" without the "update" state.
            _boostCounterTextNode.SetText(bingoCount > 0 ? "x" + bingoCount : string.Empty);
            _counterStates.ToState("default");
            if (bingoCount > 0)
            {
                _counterStates.ToState("update");
            }
        }
    }
}
