/*
 * Declares the goal view. The Get...Action methods return interval actions for the caller to run
 * or combine, and ShowAsync is the only awaitable member. SetProgress takes int bounds and a float
 * value, while GetChangeProgressAction takes a float target and an int duration that the parameter
 * name marks as milliseconds.
 */
using BB.Assets;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;
using System.Threading.Tasks;

namespace BB.Features.Dice.Adventure.Views
{
    internal interface IAdventureGoalView : IContentView, IDisposableOwner
    {
        AbstractIntervalAction GetChangeProgressAction(float value, int durationMs);

        AbstractIntervalAction GetHideAction(UpdateProgressSkinType skinType);

        AbstractIntervalAction GetIncreaseAction(UpdateProgressSkinType skinType);

        AbstractIntervalAction GetDecreaseAction(UpdateProgressSkinType skinType);

        Task ShowAsync();

        void Idle();

        void SetProgress(int minValue, int maxValue, float value);
    }
}
