namespace 돛
{
    /// <summary>The results of an evaluation, one per norm that applies to the driver.</summary>
    internal class EvaluationResults : List<EvaluationData>
    {
        /// <summary>Evaluates every norm assigned to the driver in the recorded span.</summary>
        public void 덷(global::돎.DriverEvaluation 체계)
        {
            Clear();
            foreach (Norm 규범 in 체계.bzx.GetEntities(체계))
            {
                if (규범 != null && !규범.뎙())
                {
                    EvaluationData 결과 = 규범.덷(체계);
                    if (결과 != null)
                    {
                        Add(결과);
                    }
                }
            }
        }
    }
}
