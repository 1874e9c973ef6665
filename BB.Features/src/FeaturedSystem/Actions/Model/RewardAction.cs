namespace BB.Features.FeaturedSystem.Actions.Model
{
    /// <summary>
    /// Components get their own instances, since each sets its ComponentModel.
    /// </summary>
    public class RewardAction : ActionModel
	{
		internal RewardAction() : base (ActionType.Reward)
		{
		}
	}
}
