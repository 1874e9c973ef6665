/*
 * Immutable data about items collected in a dice round summary: the total points and a list of
 * items, each with an amount and a DiceItemType. DiceItemIconComponent renders one item, and
 * DiceProgressState passes the list on to the summary view.
 */
using System;
using System.Collections.Generic;
using BB.Features.Dice.Common;

namespace BB.Bingo.RoomModules.Dice.RoundSummary
{
	public class DiceItemsProgressModel
	{
		public readonly int TotalCollectedPoints;
		public readonly IReadOnlyList<DiceItemModel> Items;

		public DiceItemsProgressModel(int totalCollectedPoints, IReadOnlyList<DiceItemModel> items)
		{
			TotalCollectedPoints = totalCollectedPoints;
			Items = items;
		}
	}

	public class DiceItemModel
	{
		public readonly int Amount;
		public readonly DiceItemType Type;

		public DiceItemModel(int amount, DiceItemType type)
		{
			Amount = amount;
			Type = type;
		}
	}
}
