/*
 * Round summary state that shows an earned VIP XP reward and then flies it away. On entering it
 * creates the state view, fly view and icon together and finishes early if that creation is
 * cancelled. Otherwise it runs a flow: attach the state view, set icon and percentage, play show
 * and hide, move the icon to the fly view and play the accrued fly animation, and then exits. The
 * fly view is disposed when that block ends.
 */
namespace BB.Bingo.RoomModules.VipXp.RoundSummary
{
    using System.Linq;
    using System.Threading.Tasks;
    using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
    using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Views;
    using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
    using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States.Generic;
    using BB.Bingo.RoomModules.VipXp.RoundSummary.Views;
    using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
    using BB.Features.Resources;
    using BB.MonosyneExt.Utils;
    using Core;
    using Core.Utils;
    using BB.UnitOfWork;
    using BB.Assets;
    using BB.Features.Resources.Remote.Models;

    internal class VipXpState : RoundSummaryState<IRoundSummaryFrameStateView>
    {
        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;
        private readonly ICreateResourceCommand _createResourceCommand;
        private readonly IVipXpStatePathResolver _pathResolver;
        private readonly Features.Models.Rewards.RewardModel _vipXpReward;


        public VipXpState(RoundSummaryStateParameters parameters, IUiFactory uiFactory, IRoundSummaryCollectItemsHandler[] itemsHandlers,
            IRoundSummaryRewardsAnimationsFactory animationsFactory, ICreateResourceCommand createResourceCommand, IVipXpStatePathResolver pathResolver) : base(parameters, uiFactory,
            itemsHandlers)
        {
            // First throws if Rewards is empty; VipXpStateFactory builds these parameters from the
            // one claimed VIP XP reward.
            _vipXpReward = parameters.Rewards.First();
            _animationsFactory = animationsFactory;
            _createResourceCommand = createResourceCommand;
            _pathResolver = pathResolver;
        }

        public override int Order => 43;

        protected override async Task OnEnteringAsync()
        {
            // All three views are created with the state's cancellation token; the icon view needs
            // no path because its class declares its scene resource.
            var result = await TransactionsFacade.CreateAllOrDisposeAsync(
                () => _createResourceCommand.ExecuteAsync<IVipXpStateView>(_pathResolver.ResolveVipXpStateViewPath(),
                    DownloadSettings.Default, CancellationToken),
                () => _createResourceCommand.ExecuteAsync<IVipXpFlyRewardView>(_pathResolver.ResolveVipXpFlyItemViewPath(),
                    DownloadSettings.Default, CancellationToken),
                () => _createResourceCommand.ExecuteAsync<IVipXpIconView>(DownloadSettings.Default, CancellationToken), CancellationToken);
            // On cancellation the state ends through DoFinish instead of DoExit, and nothing is
            // shown.
            if (result.IsCancelled)
            {
                DoFinish();
                return;
            }

            var (stateView, flyRewardView, vipXpIcon) = result.Result;

            // Only the fly view is disposed by this block; the state view and icon are not
            // disposed here.
            using (flyRewardView)
            {
                // The flow's steps are listed in the order they are chained, and DoExit is reached
                // only after the awaited Run completes.
                await new Flow(CancellationToken, "VipXpState").WithVoid(() =>
                {
                    StateView.SetView(stateView);
                }).WithVoid(StateView.Static).WithVoid(() =>
                {
                    stateView.SetIcon(vipXpIcon);
                    // The percentage is taken as prepared text from the reward's options.
                    stateView.SetXpPercentage(_vipXpReward.Options.VipXpReward.VipXpPercentageText);
                }).WithTask(stateView.ShowVipXpAsync).WithTask(stateView.HideVipXpAsync).WithVoid(() =>
                {
                    // Removing detaches the icon without destroying it, so the same icon object
                    // passed on to the fly view stays usable. Change this order with care.
                    stateView.RemoveIcon(vipXpIcon);
                    flyRewardView.SetIcon(vipXpIcon);
                }).WithTask(() => ShowRewardAnimationAsync(flyRewardView)).Run();

                DoExit();
            }
        }
        

        private Task ShowRewardAnimationAsync(IVipXpFlyRewardView vipXpFlyRewardView)
        {
            // The fly animation starts at the view's start point for VIP_XP rewards and is driven
            // by FramePulse with the state's cancellation token.
            return _animationsFactory.CreateVipXpAccruedFlyAnimation(_vipXpReward, vipXpFlyRewardView, View,
                 RoundSummaryContext, View.GetFlyRewardStartPoint(Features.Models.Rewards.RewardType.VIP_XP)).StartActionAsync(FramePulse, CancellationToken);
        }
    }
}
