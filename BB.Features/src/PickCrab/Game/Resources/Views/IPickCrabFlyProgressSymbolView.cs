using BB.Features.SaveUpGame.Animations.Views;

namespace BB.Features.PickCrab.Game.Resources.Views
{
    /// <summary>
    /// Progress symbol that flies from the crab to the progress bar.
    /// </summary>
    internal interface IPickCrabFlyProgressSymbolView : ISaveUpFlyRewardView
    {
    }
}
