/*
 * Runs the left/right road choice. Button clicks are forwarded as LeftButtonClicked and
 * RightButtonClicked, Show reveals both options, and each choose method marks the chosen side,
 * hides the other, and resets the timer. The timer component is built from the timer node's
 * "timer_states" holder and exposed for callers to drive.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Common.MiniGame.Timer;
using BB.MonosyneExt;
using BB.MonosyneExt.Utils;
using BB.Utils;
using Core.Utils;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Widgets;

namespace BB.Bingo.RoomModules.StoryTrail.MiniGame.Views
{
    internal class StoryTrailRoadChooserComponent : IStoryTrailRoadChooserComponent
    {
        private readonly IControlComponentHolder _leftButtonStates;
        private readonly IControlComponentHolder _rightButtonStates;
        
        public event Action RightButtonClicked = delegate { };
        public event Action LeftButtonClicked = delegate { };

        public StoryTrailRoadChooserComponent(AbstractNode chooseLeftNode, AbstractNode chooseRightNode, AbstractNode timerNode)
        {
            _leftButtonStates = chooseLeftNode.FindByIdAndVerify<IControlComponentHolder>("choose_left");
            _rightButtonStates = chooseRightNode.FindByIdAndVerify<IControlComponentHolder>("choose_right");
            var chooseLeftButton = chooseLeftNode.FindByIdAndVerify<AbstractButtonNode>("choose_left_btn");
            // The lambda calls whatever handlers are attached at click time. The event starts with
            // an empty delegate, so a click with no subscribers still works.
            chooseLeftButton.Clicked += () => LeftButtonClicked();
            var chooseRightButton = chooseRightNode.FindByIdAndVerify<AbstractButtonNode>("choose_right_btn");
            chooseRightButton.Clicked += () => RightButtonClicked();
            Timer = new TimerComponent(timerNode.FindByIdAndVerify<IControlComponentHolder>("timer_states"));
        }

        public ITimerComponent Timer { get; }
        
        public void Show()
        {
            _leftButtonStates.ToState("show");
            _rightButtonStates.ToState("show");
        }

        public Task ChooseLeftAsync()
        {
            // The chosen side enters "choose" while the other hides. The returned task comes from
            // the timer reset, so awaiting it waits for that reset.
            _leftButtonStates.ToState("choose");
            _rightButtonStates.ToState("hide");
            return Timer.ResetAsync();
        }

        public Task ChooseRightAsync()
        {
            _rightButtonStates.ToState("choose");
            _leftButtonStates.ToState("hide");
            return Timer.ResetAsync();
        }
    }
}
