/*
 * Plain state holders for card readers: ReaderSlot tracks one named reader's card-present and
 * processed flags plus the identification data read from its card, while CardEntry carries the
 * same card data with a settable reader name.
 */
namespace 돎
{
	internal class ReaderSlot
	{
		public bool CardPresent { get; set; }

		public bool Processed { get; set; }

		public string ReaderName { get; }

		public EquipmentKind CardKind { get; set; }

		public CardIccIdentification Identification { get; set; } = new CardIccIdentification();

		public CardChipIdentification CardData { get; set; } = new CardChipIdentification();

		public ReaderSlot(string readerName)
		{
			ReaderName = readerName;
		}
	}

	internal class CardEntry
	{
		/// <summary>
		/// Compares only Identification.abl.zp and CardData.ace; reader name and kind are ignored,
		/// so the same card seen in another reader still counts as the same card.
		/// </summary>
		public bool IsSameCard(CardEntry other)
		{
			return Identification.abl.zp == other.Identification.abl.zp && CardData.ace == other.CardData.ace;
		}

		public string ReaderName { get; set; }

		public EquipmentKind CardKind { get; set; }

		public CardIccIdentification Identification { get; set; } = new CardIccIdentification();

		public CardChipIdentification CardData { get; set; } = new CardChipIdentification();
	}
}
