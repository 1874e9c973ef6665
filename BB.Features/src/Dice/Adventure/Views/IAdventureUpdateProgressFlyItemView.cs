/*
 * Declares a fly item view whose skin is set by UpdateProgressSkinType and which returns a claim
 * reward interval action to the caller.
 */
using BB.Assets;
using BB.Features.Dice.Communication.Dtos.GetData.Actions;
using ContentSystem.Scenes;
using Monosyne.Actions.Interval;

namespace BB.Features.Dice.Adventure.Views
{
    internal interface IAdventureUpdateProgressFlyItemView : IContentView, IDisposableOwner
    {
        void SetSkinType(UpdateProgressSkinType skinType);

        AbstractIntervalAction GetClaimRewardAction();
    }
}
