/*
 * Pairs a card id with its bar views keyed by int. The constructor stores the given dictionary as
 * it is, and holders get it through a read-only interface.
 */
using System.Collections.Generic;
using BB.Bingo.RoomModules.DaubAndFill.RoundFeatureBar.Views;

namespace BB.Bingo.RoomModules.DaubAndFill.Common.Models
{
	internal class DaubAndFillCardBarModel
	{
		public readonly int CardId;
		public readonly IReadOnlyDictionary<int, IDaubAndFillCardBarView> BarViews;

		public DaubAndFillCardBarModel(int cardId, IReadOnlyDictionary<int, IDaubAndFillCardBarView> barViews)
		{
			CardId = cardId;
			BarViews = barViews;
		}
	}
}
