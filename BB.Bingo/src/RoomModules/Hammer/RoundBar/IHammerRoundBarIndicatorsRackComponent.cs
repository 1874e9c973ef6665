
/*
 * Contract for a rack of round-bar indicators that sets how many are supported and gets or fills
 * one by number.
 */
namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
    public interface IHammerRoundBarIndicatorsRackComponent
    {
        void SetSupportIndicatorsAmount(int amount);

        HammerRoundProgressBarIndicatorComponent GetIndicator(int number);

        void FillIndicator(int number);
    }
}
