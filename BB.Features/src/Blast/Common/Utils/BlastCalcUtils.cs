namespace BB.Features.Blast.Common.Utils
{
    internal static class BlastCalcUtils
    {
        /// <summary>
        /// Can be returned percentage, depending on totalRounds parameter. 0 - 0%, 1 - is 100%.
        /// </summary>
        public static float CalculateRoundPercentage(int currentRound, int totalRounds)
        {
            // Gives the fraction between 0 and 1, for example 3 of 4 rounds gives 0.75. If
            // totalRounds is 0, float division gives infinity or NaN instead of throwing.
            float progress = (float)currentRound / totalRounds;

            return progress;
        }
    }
}
