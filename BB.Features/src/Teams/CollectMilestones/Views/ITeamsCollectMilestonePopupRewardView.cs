/*
 * Declares a reward view in the collect popup that is set up from another content view and an
 * amount. It scales in and out asynchronously, shows or hides itself and its text, and can replace
 * or add to its amount. Its bounds are fetched asynchronously, and it can be placed at a node.
 */
using System.Threading.Tasks;
using Monosyne;
using Monosyne.Scene.V3;

namespace BB.Features.Teams.CollectMilestones.Views
{
    internal interface ITeamsCollectMilestonePopupRewardView : global::BB.Assets.IContentView
    {
        void Setup(global::BB.Assets.IContentView contentView, long amount);

        Task ScaleInAsync();

        Task ScaleOutAsync();

        void SetVisible();

        void Hide();

        void HideText();

        void HideTextAnimated();

        void SetAmount(long amount);

        void SumUpAmount(long amount);

        Task<Rectangle> GetRewardBoundsWhenReadyAsync();

        void SetPosition(AbstractNode node);
    }
}
