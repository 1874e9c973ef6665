namespace 돖
{
    /// <summary>The rest periods of an evaluation.</summary>
    internal class 뎁 : global::돎.덮
    {
        /// <summary>The rests that start after the week's start and at or before its end.</summary>
        public List<덲> 덷(global::돛.덿 주)
        {
            List<덲> 구한값 = new List<덲>();
            foreach (global::돎.돗 구간 in 덷())
            {
                if (구간 is 덲 휴식 && 휴식.chn > 주.덷() && 휴식.chn <= 주.돎())
                {
                    구한값.Add(휴식);
                }
            }
            return 구한값;
        }
    }

    /// <summary>The breaks an evaluation's break check counted.</summary>
    internal class 뎐 : global::돎.덮
    {
    }
}
