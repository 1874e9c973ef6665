namespace BB.Features.Communication.Friends.Dto
{
	/// <summary>
	/// One contest period with its milestones.
	/// </summary>
	public class ContestsDto
	{
		/// <summary>
		///  unit timestamp
		/// </summary>
		public long startDate;

		/// <summary>
		/// unit timestamp
		/// </summary>
		public long endDate;
		
		/// <summary>
		/// active, complete, etc...
		/// </summary>
		public int status;

		public MilestonesDto[] milestones;
	}
}
