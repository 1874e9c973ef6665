/*
 * Round win variant of the Blast win popup that takes a round number.
 */
namespace BB.Features.Blast.Common.Minigame.Win.Views
{
    internal interface IBlastRoundBlastWinPopupView : IBlastBlastWinPopupView
    {
        void SetRoundData(int round);

    }
}
