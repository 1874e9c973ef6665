namespace lornerex.NorvaBex.Reports.Data
{
    /// <summary>
    /// A reversed interval, with To before From, is allowed and counts as zero length instead of
    /// going negative.
    /// </summary>
    public readonly record struct TimeInterval(DateTime From, DateTime To)
    {
        /// <summary>Dĺžka intervalu; nulová pre prázdny interval, nikdy záporná.</summary>
        public TimeSpan Length => To > From ? To - From : TimeSpan.Zero;
    }


    /// <summary>Činnosť v časovom intervale.</summary>
    public readonly record struct ActivityInterval(
        DateTime From,
        DateTime To,
        WorkActivity Type,
        ActivitySource Source);
}
