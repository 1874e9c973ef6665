namespace 돎
{
    /// <summary>
    /// A break counted by a break check: from its start for the minutes counted, with the end of
    /// the activity entry it was taken in.
    /// </summary>
    internal class 돠 : 돗
    {
        private readonly DateTime 항목끝;

        public 돠(DateTime 시작, double 분, DateTime 항목끝값) : base(시작, 분)
        {
            항목끝 = 항목끝값;
        }

        /// <summary>End of the activity entry the break was taken in.</summary>
        public new DateTime 돎() => 항목끝;
    }
}
