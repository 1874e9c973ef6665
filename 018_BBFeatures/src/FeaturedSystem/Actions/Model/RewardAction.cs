namespace BB.Features.FeaturedSystem.Actions.Model
{
    /// <summary>
    /// Has no state, so the single Default instance is shared.
    /// </summary>
    public class RewardAction : ActionModel
	{
		public static readonly RewardAction Default = new RewardAction();

		
		private RewardAction() : base (ActionType.Reward)
		{
		}
	}
}
