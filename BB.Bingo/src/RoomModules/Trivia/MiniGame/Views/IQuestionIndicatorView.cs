/*
 * Describes a question indicator view that exposes its layout element and a fly reward point node.
 * It sets a number, updates relative progress with or without a milestone reward view, and
 * switches to current synchronously. The answered, tier and tier-current transitions are
 * awaitable.
 */
using BB.Assets;
using ContentSystem.Scenes;
using Monosyne.Scene.V3;
using Monosyne.Scene.V3.Layout;
using System.Threading.Tasks;

namespace BB.Bingo.RoomModules.Trivia.MiniGame.Views
{
    internal interface IQuestionIndicatorView : IContentView, IDisposableOwner
    {
        BoundsLayoutElementNode LayoutElement { get; }

        AbstractNode FlyRewardPointNode { get; }

        void SetNumber(int number);

        void UpdateRelativeProgress(int progress);

        void UpdateRelativeProgress(int progress, IContentView milestoneRewardView);

        Task ToAnsweredAnimAsync();

        Task ToTierAnimAsync();

        Task ToTierCurrentAnimAsync();

        void ToCurrent();
    }
}
