using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BB.Bingo.Room.Round.Common;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen;
using BB.Bingo.RoomBasis.RoundSummary.SummaryScreen.Common.Actions;
using BB.Features.Models.Rewards;
using BB.MonosyneExt.Utils;
using Monosyne;
using Monosyne.Actions;

namespace BB.Bingo.RoomBasis.BingoCards.Common
{
    /// <summary>
    /// Flies the cards' rewards one after another to their counters on the round summary, as the
    /// summary's reward lists do; with doubled XP the XP reward flies with the double badge, as the
    /// double payout's rewards do.
    /// </summary>
    internal class BingoCardsAnimator : IBingoCardsAnimator
    {
        private readonly IRoundSummaryRewardsAnimationsFactory _animationsFactory;

        public BingoCardsAnimator(IRoundSummaryRewardsAnimationsFactory animationsFactory)
        {
            _animationsFactory = animationsFactory;
        }

        public async Task ShowBingoCardsRewardsAsync(
            IRoundSummaryView roundSummaryView,
            RoundSummaryContext context,
            IFramePulse framePulse,
            IReadOnlyCollection<RewardModel> rewards,
            bool doubleXp,
            CancellationToken token)
        {
            var xp = doubleXp ? rewards.Where(r => r.Type == RewardType.Xp).ToList() : new List<RewardModel>();
            var actions = (await _animationsFactory.CreateAccuredFlyRewardsAnimationsAsync(
                rewards.Except(xp).ToList(), roundSummaryView, context, token)).ToList();
            if (token.IsCancellationRequested)
            {
                return;
            }

            actions.AddRange(xp.Select(r => _animationsFactory.CreateDoubleAccuredFlyAnimation(r, roundSummaryView, context, false)));
            if (actions.Count == 0)
            {
                return;
            }

            await new Sequence(actions).StartActionAsync(framePulse, token);
        }
    }
}
