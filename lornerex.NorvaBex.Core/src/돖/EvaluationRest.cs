namespace 돖
{
    /// <summary>
    /// A rest period of an evaluation (the first commit's RestPeriod, from chn to cho) among the
    /// rests of its data (EvaluationData.돏()); cne marks it as assigned to a week.
    /// </summary>
    internal class EvaluationRest : RestPeriod
    {
        public bool cne;

        public EvaluationRest(DateTime 시작, DateTime 끝) : base(시작, 끝)
        {
        }

        public EvaluationRest(global::돎.Span 구간) : base(구간)
        {
        }

        public override global::돎.Span 덷() => new EvaluationRest(chn, cho);

        /// <summary>End of what precedes this rest (RestPeriod.GetPrecedingEnd).</summary>
        public DateTime 돛(global::돛.EvaluationData 자료) => GetPrecedingEnd(자료);

        /// <summary>The last rest of the data that starts before this one, or null.</summary>
        public EvaluationRest 돎(global::돛.EvaluationData 자료) => GetPrevious(자료) as EvaluationRest;

        /// <summary>The place entry of the rest (RestPeriod.FindMarker), or null.</summary>
        public global::돛.PlaceEntry 덷(global::돎.DriverEvaluation 체계, global::돛.EvaluationData 자료) => FindMarker(체계, 자료) as global::돛.PlaceEntry;
    }
}
