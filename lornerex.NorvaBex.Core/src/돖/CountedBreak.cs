namespace 돖
{
    /// <summary>
    /// A break counted by a break check: from its start for the minutes counted, and whether the
    /// activity entry it was taken in is part of a daily rest.
    /// </summary>
    internal class CountedBreak : global::돎.Span
    {
        private readonly bool 일휴식;

        public CountedBreak(DateTime 시작, double 분, bool 일휴식값) : base(시작, 분)
        {
            일휴식 = 일휴식값;
        }

        /// <summary>Whether the break was taken in a daily rest entry.</summary>
        public new bool 돎() => 일휴식;
    }
}
