/*
 * Per-mode credit amounts for first, second, third and all other places.
 */
namespace BB.Bingo.Room.Common.Communication.Models
{
	public class ModeRewardDataModel
	{
		public int mode;
		public int credits_1st;
		public int credits_2nd;
		public int credits_3rd;
		public int credits_others;
	}
}
