/*
 * Applies a won bingo for the card in a "bingoWon" card event. It takes the next reward from the
 * round's bingo rewards and updates the card, the user, the sounds and the view. It then either
 * ends the round or resumes the ball draw. The info provider supplies the shared round model, and
 * the animator stops the pattern-cell flashing that FtueCellDaubedHandler starts.
 */
using BB.Features.FtueRound.Infrastructure;
using BB.Features.FtueRound.Models;
using BB.Features.FtueRound.Views;

namespace BB.Features.FtueRound.EventHandlers
{
    internal class FtueBingoWonHandler : IFtueRoundEventHandler
    {
        private readonly IFtueRoundInfoProvider _infoProvider;
        private readonly IFtueRoundSoundsPlayer _soundsPlayer;
        private readonly IFtueFlashBingoPatternCellsAnimator _flashPatternCellsAnimator;

        public FtueBingoWonHandler(
            IFtueRoundInfoProvider infoProvider,
            IFtueRoundSoundsPlayer soundsPlayer,
            IFtueFlashBingoPatternCellsAnimator flashPatternCellsAnimator)
        {
            _infoProvider = infoProvider;
            _soundsPlayer = soundsPlayer;
            _flashPatternCellsAnimator = flashPatternCellsAnimator;
        }

        public FtueTutorialEventHandlerPriority Priority => FtueTutorialEventHandlerPriority.Normal;

        public bool TryHandle(FtueEvent e, IFtueRoundView view, out FtueTutorialEventHandlerResult result)
        {
            result = FtueTutorialEventHandlerResult.Unhandled;

            if (e.Name == "bingoWon")
            {
                if (e is FtueCardEvent cardEvent)
                {
                    FtueCard card = cardEvent.Card;

                    FtueRoundModel roundModel = _infoProvider.RoundModel;
                    FtueBingoRewards bingoRewards = roundModel.BingoRewards;
                    // WinReward is called once per win. The same reward supplies the Place for the
                    // win sound, is credited to the user and is stored on the card.
                    FtueBingoReward wonReward = bingoRewards.WinReward();

                    if (card.CollectionItem != null)
                    {
                        view.ShowCollectionItemAchieved(card);
                    }

                    card.WinBingo();

                    _soundsPlayer.PlayWinBingoSound(wonReward.Place);

                    // BingoLeft is read after WinReward has been called for this win, and the same
                    // value goes to both the view and the sound.
                    int bingosLeft = bingoRewards.BingoLeft;
                    view.SetBingosLeft(bingosLeft);
                    _soundsPlayer.PlayBingosLeftSound(bingosLeft);

                    roundModel.Players.User.WinBingoReward(wonReward);

                    card.WonBingoReward = wonReward;

                    // Once the card has won, the delayed actions queued for it are cancelled and
                    // its remaining daub alerts are hidden.
                    view.CancelCardDelayedActions(card);

                    view.HideDaubAlerts(card.NotDaubedCells);

                    _flashPatternCellsAnimator.StopFlashing();

                    // The pointer is hidden only if it is shown, so a win without a pointer skips
                    // this call.
                    if (view.IsBingoPointerShown)
                    {
                        view.HideBingoPointer(card);
                    }

                    // At round end, duplicate collection items from chest rewards are replaced.
                    // Alerts are hidden across the whole round and the balls are paused before
                    // EndRound. Otherwise the balls resume only while the sequence still has
                    // balls; if none are left, they are not resumed.
                    if (roundModel.IsRoundOver)
                    {
                        roundModel.ReplaceDuplicateCollectionItemsFromChestRewards();
                        view.HideDaubAlerts(roundModel.NotDaubedCells);
                        view.PauseBalls();
                        view.EndRound();
                    }
                    else if (roundModel.HasBallsInSequence)
                    {
                        view.ResumeBalls();
                    }

                    result = FtueTutorialEventHandlerResult.Handled;
                }
            }

            return result != FtueTutorialEventHandlerResult.Unhandled;
        }
    }

}
