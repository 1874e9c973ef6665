/*
 * Wraps a fly-reward view together with a reward amount view so that both sit under one node. The
 * constructor puts the fly view into the amount view's placeholder, then puts the amount view
 * under a new root container created for the amount view's game. Content exposes that root, so
 * moving the wrapper moves both views.
 */
using System.Threading.Tasks;
using BB.Assets;
using BB.Features.Models.Rewards;
using Monosyne.Components;
using Monosyne.Scene.V3;

namespace BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views
{
    internal class AnounceFlyRewardViewWrapper : ContentViewBase, IFlyRewardView
    {
        private readonly IFlyRewardView _view;
        private readonly ContainerNode _root;
        
        public AnounceFlyRewardViewWrapper(IFlyRewardView view, IRewardAmountView amountView)
        {
            _view = view;
            amountView.Placeholder.AddChild(_view);
            _root = new ContainerNode(amountView.Content.Game);
            _root.AddChild(amountView);
        }

        public override ContainerNode Content => _root;

        /// <summary>
        /// Every state call is forwarded to the inner fly view; the amount view is not touched by
        /// any of them.
        /// </summary>
        public void ChangeStateByRewardId(RewardType id)
        {
            _view.ChangeStateByRewardId(id);
        }

        public void RotateStateByRewardId(RewardType id)
        {
            _view.RotateStateByRewardId(id);
        }

        public Task RotateStateByRewardIdAsync(RewardType id)
        {
            return _view.RotateStateByRewardIdAsync(id);
        }

        public void SetDoubleState(bool isSmall)
        {
            _view.SetDoubleState(isSmall);
        }

        public void SetPlaceState(int place)
        {
            _view.SetPlaceState(place);
        }

        public void SetWinState()
        {
            _view.SetWinState();
        }

        public void Reset()
        {
            _view.Reset();
        }
    }
}
