/*
 * Holds the reader name, card kind and chip serial number of one card, fixed at construction by
 * code in the same assembly, and maps the internal kind to the public bbgCardType.
 */
using System;
using lornerex.App.SmartCard;
namespace lornerex.NorvaBex.Core.Services
{
	public class bbgCardReader
	{
		private readonly string readerName;
		private readonly 돎.EquipmentKind cardKind;

		public string ReaderName
		{
			get
			{
				return readerName;
			}
		}

		private 돎.EquipmentKind CardKind
		{
			get
			{
				return cardKind;
			}
		}

		public bbgCardType CardType
		{
			get
			{
				// Only the 돖 and 돎 kinds map to a specific card type; every other kind reports
				// Other.
				if (CardKind == 돎.EquipmentKind.돖) { return bbgCardType.Company; }
				if (CardKind == 돎.EquipmentKind.돎) { return bbgCardType.Driver; }
				return bbgCardType.Other;
			}
		}

		public string CardChipSerialNumber
		{
			get
			{
				return chipSerialNumber;
			}
		}

		private readonly string chipSerialNumber = String.Empty;

		internal bbgCardReader(string readerName, 돎.EquipmentKind cardContext, string cardChipSerialnumber)
		{
			this.readerName = readerName;
			this.cardKind = cardContext;
			this.chipSerialNumber = cardChipSerialnumber;
		}
	}
}
