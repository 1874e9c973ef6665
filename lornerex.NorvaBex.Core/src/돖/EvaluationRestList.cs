namespace 돖
{
    /// <summary>The rest periods of an evaluation.</summary>
    internal class EvaluationRestList : RestPeriodList
    {
        /// <summary>The rests that start after the week's start and at or before its end.</summary>
        public List<EvaluationRest> 덷(global::돛.EvaluationWeek 주) => GetStartingAfter(주).ConvertAll(휴식 => (EvaluationRest)휴식);
    }

    /// <summary>The breaks an evaluation's break check counted.</summary>
    internal class CountedBreaks : global::돎.SpanSet
    {
    }
}
