namespace BB.Features.BlitzyFortune.Modules.DailyBonus.Views.FlyItemView
{
    /// <summary>
    /// Fly item showing the credits icon.
    /// </summary>
    public interface ICreditsFlyItemView : IFlyItemView
    {
    }
}
