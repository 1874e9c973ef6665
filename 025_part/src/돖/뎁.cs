namespace 돖
{
    /// <summary>The rest periods of an evaluation.</summary>
    internal class 뎁 : RestPeriodList
    {
        /// <summary>The rests that start after the week's start and at or before its end.</summary>
        public List<덲> 덷(global::돛.덿 주) => GetStartingAfter(주).ConvertAll(휴식 => (덲)휴식);
    }

    /// <summary>The breaks an evaluation's break check counted.</summary>
    internal class 뎐 : global::돎.덮
    {
    }
}
