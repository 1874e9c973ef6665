/*
 * Round state as received: card count, power-up counts and cooldowns, current ball, waiting flag,
 * cards, and round and purchase ids. ToString turns it into one log description, appending each
 * card under its index.
 */
using BB.Utils;

namespace BB.Bingo.RoomBasis.BingoCards.Card.Common.Models
{
	public class BingoRoundDataModel
	{
		public int numCards;
		public int? daub_powerup_count;
		public int? powerup_cooldown_secs;
		public float supercharger_cooldown_mod;
		public int? daub_powerup_count_supercharger;
		public int? CURRENT_BALL;

		public bool waiting;

		public BingoCardDataModel[] cards;

		public string round_id;

		public string round_purchase_id;

		public override string ToString()
		{
			var builder = new ClassDescriptionBuilder()
				.WithKeyValue(nameof(numCards), numCards)
				.WithKeyValue(nameof(daub_powerup_count), daub_powerup_count)
				.WithKeyValue(nameof(powerup_cooldown_secs), powerup_cooldown_secs)
				.WithKeyValue(nameof(supercharger_cooldown_mod), supercharger_cooldown_mod)
				.WithKeyValue(nameof(daub_powerup_count_supercharger), daub_powerup_count_supercharger)
				.WithKeyValue(nameof(CURRENT_BALL), CURRENT_BALL)
				.WithKeyValue(nameof(waiting), waiting)
				.WithKeyValue(nameof(round_id), round_id)
				.WithKeyValue(nameof(round_purchase_id), round_purchase_id);

			// A null cards array is skipped rather than enumerated, so a round without cards still
			// prints. Cards are added under the keys "card 0", "card 1" and so on.
			if (cards != null)
			{
				for (var cardIndex = 0; cardIndex < cards.Length; cardIndex++)
				{
					builder.WithKeyValue($"card {cardIndex}", cards[cardIndex]);
				}
			}

			return builder.Build();
		}
	}
}
