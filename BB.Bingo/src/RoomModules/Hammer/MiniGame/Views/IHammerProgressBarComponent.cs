/*
 * Contract for the hammer progress bar: progress is set at once or animated by a returned action
 * from a start to an end value. It exposes a flames placeholder and two reward components, one for
 * the grand reward and one for the win animation. Disable takes a map of int keys to availability
 * flags.
 */
using System.Collections.Generic;
using BB.Assets;
using BB.Features.Views.Components;
using Monosyne.Actions;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.Hammer.MiniGame.Views
{
    public interface IHammerProgressBarComponent
    {
        ControlNode FlamesPlaceholder { get; }

        IRewardsComponent GrandRewardsComponent { get; }

        IRewardsComponent WinAnimationGrandRewardsComponent { get; }

        void SetProgress(int value);

        AbstractAction GetIncreaseProgressAction(int startValue, int endValue);

        AbstractAction GetBigWinAction();

        void Disable(Dictionary<int, bool> progressBarAvailability);
    }
}
