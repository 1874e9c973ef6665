/*
 * Reward view base with write-only text and duration strings and a call that sets the inner reward
 * content view.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Layouts;

namespace BB.Features.MapMilestones.Views
{
    public interface IMapMilestoneRewardViewBase : IContentView, IDisposableOwner, ILayoutElementHolder
    {
        string Text { set; }
        string Duration { set; }

        void SetReward(IContentView reward);
    }
}
