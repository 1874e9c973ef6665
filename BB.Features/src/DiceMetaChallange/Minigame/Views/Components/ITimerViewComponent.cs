/*
 * Receives a timer start value together with the frame pulse the view is to use.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Views.Components
{
    using Monosyne;
    using Monosyne.Scene.V3.Widgets;

    public interface ITimerViewComponent
    {
        void SetStartTime(int startTime, IFramePulse framePulse);
    }
}
