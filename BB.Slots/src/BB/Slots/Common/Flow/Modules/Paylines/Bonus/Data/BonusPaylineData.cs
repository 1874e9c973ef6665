/*
 * A separate type over RegularPaylineData that carries the same coins, paylines and scatter data,
 * so bonus wins are found by their own type.
 */
namespace BB.Slots.Common.Flow.Modules.Paylines.Bonus.Data
{
	using Regular.Data;
	using System.Collections.Generic;
	using Paylines.Common.Data;

	public class BonusPaylineData : RegularPaylineData
	{
		public BonusPaylineData(long coinsWon, IReadOnlyList<PaylineInfo> paylines,
		                        ScatterPaylineData scatterData)
			: base(coinsWon, paylines, scatterData) { }
	}
}
