namespace 돖
{
    /// <summary>
    /// A rest period of an evaluation (from chn to cho) among the rests of its data (독.돏());
    /// cne marks it as assigned to a week.
    /// </summary>
    internal class 덲 : global::돎.돗
    {
        public bool cne;

        public 덲(DateTime 시작, DateTime 끝) : base(시작, 끝)
        {
        }

        public 덲(global::돎.돗 구간) : base(구간.chn, 구간.cho)
        {
        }

        public override global::돎.돗 덷() => new 덲(chn, cho);

        /// <summary>
        /// End of what precedes this rest: the previous rest's end, else the start of the data, else
        /// this rest's start; never later than this rest's start.
        /// </summary>
        public DateTime 돛(global::돛.독 자료)
        {
            덲 이전 = 돎(자료);
            DateTime 끝 = chn;
            if (이전 != null)
            {
                끝 = 이전.cho;
            }
            else if (((global::돎.덻)자료.돎()).덷() != DateTime.MinValue)
            {
                끝 = ((global::돎.덻)자료.돎()).덷();
            }
            return 끝 >= chn ? chn : 끝;
        }

        /// <summary>The last rest of the data that starts before this one, or null.</summary>
        public 덲 돎(global::돛.독 자료)
        {
            덲 이전 = null;
            foreach (global::돎.돗 구간 in 자료.돏().덷())
            {
                if (구간.chn < chn && 구간 is 덲 휴식)
                {
                    이전 = 휴식;
                }
            }
            return 이전;
        }

        /// <summary>
        /// The place entry of the rest: the one within a day of the activity in force four hours
        /// into the rest, or null.
        /// </summary>
        public global::돛.뎔 덷(global::돎.뎅 체계, global::돛.독 자료)
        {
            뎶 기록 = 자료.돎().덷(chn.AddMinutes(240.0), true);
            if (기록 == null)
            {
                return null;
            }
            return 체계.뎜().FindNear(((global::돎.돐)기록).덷(), 1440) as global::돛.뎔;
        }
    }
}
