/*
 * Adds a fly interval action and a hide action to an animated reward view.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Actions;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.Common.Views
{
    internal interface IFlyAnimRewardView : IAnimRewardView
    {
        AbstractIntervalAction GetFlyAction();
        /// <summary>
        /// The hide action is a plain action, not an interval action.
        /// </summary>
        AbstractAction GetHideAction();
    }
}
