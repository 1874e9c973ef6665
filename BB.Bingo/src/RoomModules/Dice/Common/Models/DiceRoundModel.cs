/*
 * Read-only pairing of a dice round's items on cards with its progress; the constructor stores the
 * given collection as ItemsOnCards.
 */
using System.Collections.Generic;
using BB.Bingo.Room.Modules.Common.Models;
using BB.Bingo.RoomModules.Dice.RoundSummary;

namespace BB.Bingo.RoomModules.Dice.Common.Models
{
	public class DiceRoundModel
	{
		public readonly IReadOnlyCollection<RoundItemsModel> ItemsOnCards;
		public readonly DiceProgressModel Progress;

		public DiceRoundModel(IReadOnlyCollection<RoundItemsModel> bundlesInfosModels, DiceProgressModel progress)
		{
			ItemsOnCards = bundlesInfosModels;
			Progress = progress;
		}
	}
}
