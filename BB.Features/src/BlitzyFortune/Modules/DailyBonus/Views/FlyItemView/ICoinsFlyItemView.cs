namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView
{
    /// <summary>
    /// Fly item showing the coins icon.
    /// </summary>
    public interface ICoinsFlyItemView : IFlyItemView
    {
    }
}
