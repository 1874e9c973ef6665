/*
 * Holds whether the jackpot progress bar is shown, which is fixed once built, and a jackpot value
 * that callers may change later.
 */
namespace BB.Features.DiceMetaChallange.Minigame.Infrastructure.Models
{
    public class DiceJackpotProgressModel
    {
        public readonly bool ShowProgressBar;
        public int JackpotValue;

        public DiceJackpotProgressModel(bool showProgressBar, int jackpotValue)
        {            
            ShowProgressBar = showProgressBar;
            JackpotValue = jackpotValue;
        }
    }
}
