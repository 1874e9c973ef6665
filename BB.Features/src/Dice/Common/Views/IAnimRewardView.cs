/*
 * Declares an animated reward view that adds dice animation actions to a placeholder. The
 * placeholder shows a reward view together with its description text.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;

namespace BB.Features.Dice.Common.Views
{
    internal interface IAnimRewardView : IDiceAnimView, IContentView
    {
        ContainerNode RewardPlaceholder { get; }

        void SetRewardWithDescription(IContentView rewardView, string description);
    }
}
