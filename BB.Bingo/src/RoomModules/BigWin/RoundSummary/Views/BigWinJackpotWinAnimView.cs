/*
 * Partial round-summary view for a jackpot win. It drives the "play" state on its root node and
 * the "hide" state on the "summary_win" node, and forwards the amount to a jackpot reels component
 * built on the same root. It also gives a world-space start point, taken from the
 * "start_placeholder" node, where reward flights begin.
 */
using System.Threading.Tasks;
using BB.Bingo.RoomBasis.RoundSummary.Common;
using BB.Bingo.RoomModules.BigWin.JackpotWheel.Views;
using BB.Features.Models.Rewards;
using Monosyne;
using BB.MonosyneExt.Utils;
using Monosyne.Content;
using Monosyne.Scene.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomModules.BigWin.RoundSummary.Views
{
    internal class BigWinJackpotWinAnimView : RoundSummaryPartialViewBase, IBigWinJackpotWinAnimView
    {
        private readonly IControlComponentHolder _summaryWin;
        private readonly IJackpotWheelReelsComponent _jackpotReelsComponent;
        private readonly AbstractNode _startPlaceholder;
        private readonly IControlComponentHolder _stateNode;

        public BigWinJackpotWinAnimView(ContainerNode rootNode, IHierarchicContentManager contentManager) : base(rootNode, contentManager)
        {
            _summaryWin = rootNode.FindById<IControlComponentHolder>("summary_win");
            _startPlaceholder = rootNode.FindById("start_placeholder");
            _jackpotReelsComponent = new JackpotWheelReelsComponent(rootNode);
            // The root is cast with "as", and PlayAsync uses this field to switch the root to
            // "play".
            _stateNode = rootNode as IControlComponentHolder;
        }

        public void SetAmount(int amount)
        {
            // The amount is passed straight to the reels component, which handles its display.
            _jackpotReelsComponent.SetJackpotAmount(amount);
        }

        public Task HideAsync()
        {
            return _summaryWin.ToStateAsync("hide");
        }

        public Vector2D GetFlyRewardStartPoint(RewardType type)
        {
            // Every reward type gets the same point: the local origin of the start placeholder,
            // mapped into world space.
            return _startPlaceholder.CalculateLocalToWorld(Vector2D.Zero);
        }

        public void HideRewardIcon()
        {
        }

        public Task PlayAsync()
        {
            return _stateNode.ToStateAsync("play");
        }
    }
}
