namespace lornerex.NorvaBex.Cards
{
    /// <summary>
    /// A driver card file under the name the evaluator's readable form uses: the driver card model 돇.DriverCard.
    /// </summary>
    internal class bbCardFileGen1 : lornerex.NorvaBex.Mishmash.bbCardFile
    {
        internal bbCardFileGen1(global::돇.DriverCard model) : base(model)
        {
        }

        internal global::돇.DriverCard Card => (global::돇.DriverCard)Model;

        /// <summary>The card's generation parts, shown in the file's tree (bbTreezualizerNode) as the card model shows them.</summary>
        [lornerex.NorvaBex.Tools.bbTreezNode("G1", false, " = ", null)]
        public global::돎.DriverCardStructureG1 G1 => Card.aoo;

        [lornerex.NorvaBex.Tools.bbTreezNode("G2", false, " = ", null)]
        public global::돎.DriverCardG2 G2 => Card.aop;

        public string GetName() => Card.돎();

        /// <summary>The card's last download (EF_Card_Download).</summary>
        public System.DateTime GetDownloadPeriod() => Card.덳();

        public lornerex.NorvaBex.API.Interface.TachoCardInfo GetInformations() => Card.돖();

        // The names the readable import worker (Core.ExportWorker) calls on its DriverCardFile.
        public lornerex.NorvaBex.API.Interface.TachoCardInfo GetCardInformations() => GetInformations();

        /// <summary>The card holder as a new driver (identity, name, birth date, driving licence).</summary>
        public lornerex.NorvaBex.API.Interface.Driver CreateDriver() => Card.뎜();
    }
}
