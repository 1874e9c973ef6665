namespace 돛
{
    internal partial class EvaluationData
    {
        /// <summary>The evaluation data of the norm.</summary>
        public EvaluationData(Norm 규범값) : base(규범값)
        {
            RestPeriods = new global::돖.EvaluationRestList();
        }

        /// <summary>The norm the data is evaluated under.</summary>
        public Norm 덷() => Entity;
    }

    internal partial class EvaluationWeek
    {
        /// <summary>The weekly rest the week is assigned to, or null.</summary>
        public global::돖.EvaluationRest 뎜() => WeeklyRest as global::돖.EvaluationRest;

        public void 덷(global::돖.EvaluationRest 휴식) => WeeklyRest = 휴식;
    }
}
