namespace BB.Features.OneReward.Views
{
    /// <summary>
    /// The reward tier icon with the tier's name written beside it.
    /// </summary>
    public interface IOneRewardTierWithTextView : IOneRewardTierView
    {
    }
}
