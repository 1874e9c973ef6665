/*
 * Sets progress as value out of maxValue, or returns an action that animates progress from one
 * value to another.
 */
using Monosyne.Actions;

namespace BB.Features.Chef.External.Tips.Common;

internal interface IChefMissionProgressComponent
{
    void SetupProgress(int value, int maxValue);
    AbstractAction GetProgressAnimationAction(int fromValue, int toValue, int maxValue);
}
