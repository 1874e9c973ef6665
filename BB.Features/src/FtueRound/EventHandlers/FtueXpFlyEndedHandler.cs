/*
 * Animates XP earned in the tutorial round on the summary screen. The two XP fly-ended events add
 * the round's daubed or bingo XP. XP is split across level boundaries, and the view animates each
 * level's fill, level change and reset in turn. Progress is kept in the round model's SummaryLevel
 * and SummaryXp, so a later call continues from where an earlier one stopped. The starting values
 * come from the user's inventory the first time.
 */
using BB.Features.Communication;
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;
using BB.Features.User.Inventory.Levels;
using BB.Features.User.Models;
using System;
using System.Threading.Tasks;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueXpFlyEndedHandler : IFtueRoundSummaryEventHandler
    {
        private readonly ILevelInfoRepository _levelInfoRepository;
        private readonly GameSession _gameSession;
        private readonly IFtueRoundInfoProvider _infoProvider;
        private readonly IFtueRoundSoundsPlayer _ftueRoundSoundsPlayer;

        public FtueXpFlyEndedHandler(
            ILevelInfoRepository levelInfoRepository,
            GameSession gameSession,
            IFtueRoundInfoProvider infoProvider, 
            IFtueRoundSoundsPlayer ftueRoundSoundsPlayer)
        {
            _levelInfoRepository = levelInfoRepository;
            _gameSession = gameSession;
            _infoProvider = infoProvider;
            _ftueRoundSoundsPlayer = ftueRoundSoundsPlayer;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundSummaryView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            var roundModel = _infoProvider.RoundModel;
            
            if (e.Name == "expFromCardFlyEnded")
            {
                // A daubed XP of zero or less skips the animation, but the event is still reported
                // as Handled.
                if (roundModel.DaubedXp > 0)
                {
                    AddXp(view, roundModel.DaubedXp, roundModel);
                }

                result = FtueTutorialEventHandlerResult.Handled;
            }
            else if (e.Name == "xpFromBingoFlyEnded")
            {
                // Bingo XP is not checked. Because AddXp uses do-while, an amount of zero still
                // runs one pass that animates from the current XP to the same value.
                AddXp(view, roundModel.BingoXp, roundModel);
                result = FtueTutorialEventHandlerResult.Handled;
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }

        /// <summary>
        /// async void: TryHandle returns Handled as soon as the first await is hit, while the rest
        /// of the animation continues later.
        /// </summary>
        private async void AddXp(IFtueRoundSummaryView view, long daubedXp, FtueRoundModel roundModel)
        {
            long restXp = daubedXp;

            // If either summary value is not positive, both are reset from the user's current
            // level and level XP.
            if (roundModel.SummaryLevel <= 0 || roundModel.SummaryXp <= 0)
            {
                roundModel.SummaryLevel = _gameSession.UserInventory.LevelInfo.Level;
                roundModel.SummaryXp = _gameSession.UserInventory.LevelExperience;
            }

            do
            {
                LevelInfoModel currentLevel = _levelInfoRepository.Get(roundModel.SummaryLevel);
                // The gain is capped at what this level still needs. Example: required 100,
                // SummaryXp 80, restXp 50 gives targetXp 80 + min(20, 50) = 100, and restXp drops
                // to 30.
                var targetXp = roundModel.SummaryXp + Math.Min(currentLevel.RequiredExperience - roundModel.SummaryXp, restXp);
                restXp -= targetXp - roundModel.SummaryXp;

                Task updateXpProgress = view.UpdateXpAsync(roundModel.SummaryXp, targetXp, currentLevel.RequiredExperience);
                // Fraction of the current level filled. In the example above it is 100 / 100 =
                // 1.0, a full bar.
                var progress = (float)targetXp / currentLevel.RequiredExperience;
                // The sound callback is passed so the view can play the XP progress sound while
                // the slider moves.
                Task updateProgressSlider = view.UpdateProgressAsync(progress, PlayUpdateXpProgressSound);
                await Task.WhenAll(updateXpProgress, updateProgressSlider);
            
                roundModel.SummaryXp = targetXp;

                // Leftover XP means the level was filled. The view then moves to the next level
                // with the bar and XP reset to 0. In the example, the next pass starts from 0 with
                // restXp 30, and the loop ends once that is spent.
                if (restXp > 0)
                {
                    var nextLevelNumber = currentLevel.Level + 1;
                    LevelInfoModel nextLevel = _levelInfoRepository.Get(nextLevelNumber);
                    // SummaryXp is reset before the awaits, so the reset view calls receive 0 as
                    // both the start and target XP.
                    roundModel.SummaryXp = 0;
                    await Task.WhenAll(
                        view.SetLevelAsync(nextLevelNumber),
                        view.UpdateProgressAsync(0, PlayUpdateXpProgressSound),
                        view.UpdateXpAsync(roundModel.SummaryXp, roundModel.SummaryXp, nextLevel.RequiredExperience));
                    // SummaryLevel advances only after the level-change animations finish; the
                    // next pass then looks up that level's required XP.
                    roundModel.SummaryLevel = nextLevel.Level;
                }
            } while (restXp > 0);
        }

        private void PlayUpdateXpProgressSound()
        {
            _ftueRoundSoundsPlayer.PlayUpdateXpProgressSound();
        }
    }
}
