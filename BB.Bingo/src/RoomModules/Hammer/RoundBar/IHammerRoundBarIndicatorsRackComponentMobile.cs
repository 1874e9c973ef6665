using BB.Bingo.Common.Views;

namespace BB.Bingo.RoomModules.Hammer.RoundBar
{
    /// <summary>
    /// Indicators of the mobile round bar: a rack for the collapsed and one for the normal layout,
    /// kept in step.
    /// </summary>
    public interface IHammerRoundBarIndicatorsRackComponentMobile : IHammerRoundBarIndicatorsRackComponent, ICollapsibleView
    {
    }
}
