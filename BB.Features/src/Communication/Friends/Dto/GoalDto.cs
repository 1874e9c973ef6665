namespace BB.Features.Communication.Friends.Dto
{
	/// <summary>
	/// Progress toward a milestone; completed comes before collected.
	/// </summary>
	public class GoalDto
	{
		/// <summary>
		///  completed - when user does some action needed to fulfill the goal
		/// </summary>
		public bool completed;

		/// <summary>
		///  collected - when user redeems reward for his goal.
		/// </summary>
		public bool collected;

		//// Number of remaining inbites to reach reward
		public int remaining;


		//// Number of total inbites to reach reward
		public int destination;
	}
}
