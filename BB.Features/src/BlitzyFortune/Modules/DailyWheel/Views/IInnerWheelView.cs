namespace BB.Features.BlitzyFortune.Modules.DailyWheel.Views {
    /// <summary>
    /// Inner ring of the daily wheel, set into the outer wheel.
    /// </summary>
    internal interface IInnerWheelView : IWheelView {
    }
}
