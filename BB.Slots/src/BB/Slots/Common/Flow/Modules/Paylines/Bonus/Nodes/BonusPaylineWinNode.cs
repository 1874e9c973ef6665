/*
 * Runs the inherited payline win handling, typed to BonusPaylineData, after new data arrives. It
 * runs only when that data passes Utils.IsPresentStrict for BonusPaylineData.
 */
namespace BB.Slots.Common.Flow.Modules.Paylines.Bonus.Nodes
{
	using Graph;
	using Regular.Data;
	using Common.Nodes;
	using Modules.Common.Nodes;
	using Data;
	using Reels;

	internal class BonusPaylineWinNode : PaylineWinNode<BonusPaylineData>
	{
		public static readonly FlowTaskSource<BonusPaylineWinNode, EmptyNodeResult> TaskSource = FlowTaskSource<BonusPaylineWinNode, EmptyNodeResult>
			.WithTask<GetNewDataNode, NewDataResult>(
				(s, a, p, t) => s.ExecuteAsync(a, p, t),
				PaylinesPresentPredicate);

		private static bool PaylinesPresentPredicate(NewDataResult newData)
		{
			return Utils.IsPresentStrict<BonusPaylineData>(newData.Data);
		}
	}
}
