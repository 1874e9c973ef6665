namespace lornerex.NorvaBex.Core.Internal
{
    /// <summary>
    /// What the card service knows of one reader: whether the system lists it (present), whether
    /// it was reported connected, the kind of card in its slot and that card's chip and ICC data.
    /// </summary>
    internal class bbgCard
    {
        private readonly string readerName;
        private bool present;
        private bool connected;
        private global::돎.EquipmentKind cardChipSn = bbeDriverCardSlot.NotConnected;
        private cardchip_ths cardChip = new cardchip_ths();
        private cardinfo_ths cardInfo = new cardinfo_ths();

        public bbgCard(string readerName)
        {
            this.readerName = readerName;
        }

        public string GetReaderName() => this.readerName;

        public bool IsPresent() => this.present;

        public void SetPresent(bool value) => this.present = value;

        public bool IsConnected() => this.connected;

        public void SetConnected(bool value) => this.connected = value;

        /// <summary>The slot: no card, a card not identified yet, or the card's kind.</summary>
        public global::돎.EquipmentKind GetCardChipSn() => this.cardChipSn;

        public void SetCardChipSn(global::돎.EquipmentKind value) => this.cardChipSn = value;

        public cardchip_ths GetCardChip() => this.cardChip;

        public void SetCardChip(cardchip_ths value) => this.cardChip = value;

        public cardinfo_ths GetCardInfo() => this.cardInfo;

        public void SetCardInfo(cardinfo_ths value) => this.cardInfo = value;
    }

    /// <summary>
    /// Slot states of a reader under readable names. A card's kind is the equipment type the card
    /// reports (돎.EquipmentKind, as TachographCardDownloader.GetCardType maps it); the two states before a
    /// card is identified are kept apart from every kind.
    /// </summary>
    internal static class bbeDriverCardSlot
    {
        /// <summary>No card in the slot (the reserved equipment type 0).</summary>
        public const global::돎.EquipmentKind NotConnected = global::돎.EquipmentKind.덷;

        /// <summary>A card is in the slot but its kind is not read (yet).</summary>
        public const global::돎.EquipmentKind Connected = (global::돎.EquipmentKind)0xFF;

        public const global::돎.EquipmentKind DriverCard = global::돎.EquipmentKind.돎;

        public const global::돎.EquipmentKind CompanyCard = global::돎.EquipmentKind.돖;
    }
}
