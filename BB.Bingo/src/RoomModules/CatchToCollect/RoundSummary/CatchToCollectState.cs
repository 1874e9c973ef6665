/*
 * Round summary step for CatchToCollect rewards, with order 5 among the summary states. It first
 * sends a message through the room communication service. It then plays a fly animation for each
 * reward in turn, each alongside a counter update, and stops early on cancellation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using BB.Assets;
using BB.Bingo.Common.Services;
using BB.Bingo.Room.Common.Mods;
using BB.Bingo.Room.Common.Mods.Factories;
using BB.Bingo.RoomBasis.RoundSummary.StateMachine.States;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;

namespace BB.Bingo.RoomModules.CatchToCollect.RoundSummary;

internal class CatchToCollectState(
    RoundSummaryStateParameters parameters,
    IUiFactory uiFactory,
    IModsSummaryViewFactory modsSummaryViewFactory,
    IRoundSummaryRewardsAnimationsFactory animationsFactory,
    IFeatureModsSoundPlayerProvider modsSoundPlayerProvider,
    IRoundSummaryCollectItemsHandler[] itemsHandlers,
    IBingoRoomCommunicationService bingoRoomCommunicationService) : SimplePlayableWithCounterStateBase(parameters, uiFactory, modsSummaryViewFactory, modsSoundPlayerProvider,
    itemsHandlers)
{
    protected override BingoModifiers Mod => BingoModifiers.CatchToCollect;
    public override int Order => 5;

    protected override async Task ShowRewardsAsync(IReadOnlyCollection<RewardModel> rewards)
    {
        // Sent once per showing, before any reward animation starts.
        bingoRoomCommunicationService.Send("SEND_MESSAGE");

        foreach (var collectModel in rewards)
        {
            var action = animationsFactory.CreateAccuredFlyRewardAnimation(collectModel, View, RoundSummaryContext, true);
            // The next reward starts only after both its fly animation and the counter update have
            // finished. The counter gets the total reward count each time.
            await Task.WhenAll(UpdateCounterAsync(rewards.Count), action.StartActionAsync(FramePulse, CancellationToken));

            // Checked after each reward, so the remaining rewards are skipped once a cancel is
            // requested.
            if (CancellationToken.IsCancellationRequested)
            {
                return;
            }
        }
    }
}
