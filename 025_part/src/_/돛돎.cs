namespace 돛
{
    /// <summary>
    /// A day of an evaluation: a duty period from its first activity (덷()) to the start of the
    /// next one (cjb()), with the daily rest its norm found (뎽()) and whether it was driven by a
    /// crew (돖()).
    /// </summary>
    internal class 돎
    {
        private readonly 독 소유자;

        private readonly DateTime 시작시각;

        private DateTime 끝시각;

        private bool 다인승무;

        private bool 휴무;

        private global::돎.뎄 휴식;

        public 돎(독 자료, DateTime 시작)
        {
            소유자 = 자료;
            시작시각 = 시작;
            끝시각 = 시작;
        }

        /// <summary>Start of the duty period.</summary>
        public DateTime 덷() => 시작시각;

        /// <summary>End of the day: where the next duty period starts.</summary>
        public DateTime cjb() => 끝시각;

        public void cjb(DateTime 시각) => 끝시각 = 시각;

        /// <summary>Whether the day was driven with more than one driver.</summary>
        public bool 돖() => 다인승무;

        public void cjb(bool 값) => 다인승무 = 값;

        /// <summary>Whether the day is left out of the per-day checks.</summary>
        public bool 뎺() => 휴무;

        /// <summary>The daily rest runs the norm found for the day.</summary>
        public global::돎.뎄 뎽() => 휴식;

        public void 덷(global::돎.뎄 휴식값) => 휴식 = 휴식값;

        /// <summary>End of the duty: where the daily rest (its latest run) starts, or the day's end.</summary>
        public DateTime 돤()
        {
            global::돎.돋 마지막 = 휴식?.뎡();
            return 마지막 == null ? 끝시각 : 마지막.돛();
        }

        /// <summary>The daily rest: its latest run as far as the norm's search window reached.</summary>
        public global::돎.돗 델()
        {
            global::돎.돋 마지막 = 휴식?.뎡();
            return new global::돎.돗(돤(), 마지막 == null ? 0d : 마지막.덷());
        }

        /// <summary>The whole rest from the end of the duty to the next duty period.</summary>
        public global::돎.돗 돬() => new global::돎.돗(돤(), 끝시각);

        /// <summary>Whether the day runs to the end of the recorded activities.</summary>
        public bool 덿() => 끝시각 >= ((global::돎.덻)소유자.돎()).돎();
    }
}
